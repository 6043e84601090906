/*
 * Drives the game through scripted command strings to check how a new design's dress parts are
 * chosen, swapped, coloured and patterned, and how the card strip, camera and model rotation
 * respond. Each test starts a Game with NewDesign, which resets the selection and shows the
 * SelectModels menu. Pick fills the strip from a named list, taps a card slot and waits 60 frames.
 * Results are read from GlobalVariables (the current dress, colours keyed by id string, the
 * selected part) and from scene objects found by path under the constants at the top. That state
 * is shared and changes over frames, so each assertion depends on the commands and frame waits
 * just before it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DressPartTests
{
    /// <summary>
    /// Path prefixes for the dress models, the card strip, the material edit buttons and the dress
    /// map buttons.
    /// </summary>
    const string D = "3dScene/Model/RotationHolder/Dress/";
    const string S = "3DScroll/ScrollHolder/";
    const string B = "Canvas/EditMaterialDress/Holder/ButtonsHolder/";
    const string Map = "Canvas/SelectModels/DressMap/Holder/";

    // New design from the main menu, as its button does.
    static Game NewDesign()
    {
        Game game = new Game();
        // Only 8 frames are waited here, so tests that need the camera or strip settled wait
        // longer themselves.
        game.Run("send ScriptsHolder ResetSelection", "send ScriptsHolder ShowMenu @Canvas/SelectModels", "frames 8");
        return game;
    }

    static void Pick(Game game, string list, int card)
    {
        // The card index is a strip slot, not an item id: after RefreshScroll RedColor, slots 0 to
        // 4 show ids 30 to 34.
        game.Run("send 3DScroll/ScrollHolder RefreshScroll " + list, "frames 3", "tap " + S + "DressPart_" + card, "frames 60");
    }

    static ScrollItem Card(int n)
    {
        // Slots are reused while scrolling; MyCurrentCardNum tells which list entry a slot shows
        // at the moment.
        return Game.Get<ScrollItem>(S + "DressPart_" + n);
    }

    static Material Mat(string part)
    {
        return Game.Get<MeshRenderer>(D + part).sharedMaterial;
    }

    static Color ColorOf(int id)
    {
        // Colours are keyed by their id as a string.
        return GlobalVariables.dicOfColors[id.ToString()].color;
    }

    [Fact]
    public void NewDesignPutsTheFirstPartsOnTheDressInTheStartLook()
    {
        using (Game game = NewDesign())
        {
            // RedColor slot 2 is colour id 32, and it lands on BeltA because a new design's
            // selected part is DressBelts.
            Pick(game, "RedColor", 2);
            Assert.Equal(ColorOf(32), Mat("DressBelts/BeltA").color);
            Pick(game, "DressTops", 1);
            // A ribbon is placed on TopB after swapping the top, so the reset below can be checked
            // to undo both.
            game.Run("send 3DScroll/ScrollHolder RefreshScroll Ribbons", "frames 3", "tap " + S + "DressPart_0", "tap " + D + "DressTops/TopB", "frames 60");
            Assert.True(Game.Find(D + "DressTops/TopB").activeSelf);
            Assert.Single(GlobalVariables.dress.lisOfAccessories);
            // ResetSelection removes placed accessories, leaves no children under
            // DecorationsCreated/Ribbons after 10 frames and returns every part to its A model.
            game.Run("send ScriptsHolder ResetSelection", "frames 10");
            Assert.Empty(GlobalVariables.dress.lisOfAccessories);
            Assert.Equal(0, Game.Find("3dScene/Model/RotationHolder/DecorationsCreated/Ribbons").transform.childCount);
            string[] parts = { "DressTops/TopA", "DressBottoms/BottomA", "DressBelts/BeltA", "DressSleeves/DressLeftSleeves/SleeveA_L", "DressSleeves/DressRightSleeves/SleeveA_R" };
            string[] keys = { "DressTops", "DressBottoms", "DressBelts", "DressLeftSleeves", "DressRightSleeves" };
            for (int i = 0; i < parts.Length; i++)
            {
                DressParts part = GlobalVariables.dress.GetPartOfDress(keys[i]);
                Assert.Same(Game.Find(D + parts[i]), part.refToModel);
                Assert.True(part.show && part.refToModel.activeSelf);
                // Each part's colour id, material id and detail map id are back to 30, 0 and 0,
                // and the renderer shows colour 30.
                Assert.Equal(new[] { 30, 0, 0 }, new[] { part.refToDressMat.color1.id, part.refToDressMat.id, part.refToDressMat.detailMap.id });
                Assert.Equal(ColorOf(30), Mat(parts[i]).color);
                // Replacing A with B gives the alternate model's path, for example DressTops/TopA
                // becomes DressTops/TopB, and that model must be hidden.
                Assert.False(Game.Find(D + parts[i].Replace("A", "B")).activeSelf);
            }
            // The texture generation queue is empty after the reset.
            Assert.Empty(Game.Get<MaterialMenager>("ScriptsHolder").listForGenerateTextures);
            Assert.Equal("DressBelts", GlobalVariables.typeOfDressPart);
        }
    }

    [Fact]
    public void TappingAPartOpensItsStripAndACardPutsThatItemOnTheDress()
    {
        using (Game game = NewDesign())
        {
            // Tapping a part opens its strip and sets partToRefresh; the top list fills two slots,
            // so slot 2 has no background and tapping it leaves TopA in place.
            game.Run("tap " + D + "DressTops/TopA", "frames 60");
            Assert.True(Game.Get<ScrollMenager>("3DScroll/ScrollHolder").scrollOpen);
            Assert.Equal("DressTops", GlobalVariables.partToRefresh);
            Assert.Equal("0", Game.Get<TextMesh>(S + "DressPart_0/ID").text);
            Assert.Equal("1", Game.Get<TextMesh>(S + "DressPart_1/ID").text);
            // The slot of the part's current item has the Selected background colour, the others
            // Deselected.
            Assert.Equal(GlobalVariables.materials["Selected"].color, Game.Get<MeshRenderer>(S + "DressPart_0/Background").sharedMaterials[0].color);
            Assert.Equal(GlobalVariables.materials["Deselected"].color, Game.Get<MeshRenderer>(S + "DressPart_1/Background").sharedMaterials[0].color);
            Assert.False(Game.Find(S + "DressPart_2/Background").activeSelf);
            game.Run("tap " + S + "DressPart_2", "frames 3");
            Assert.True(Game.Find(D + "DressTops/TopA").activeSelf);
            Assert.Empty(Game.Get<MaterialMenager>("ScriptsHolder").listForGenerateTextures);

            // TopB hides both A sleeves and disables their map buttons; going back to TopA shows
            // them and re-enables the map button.
            game.Run("tap " + S + "DressPart_1", "frames 3");
            Assert.True(Game.Find(D + "DressTops/TopB").activeSelf);
            Assert.False(Game.Find(D + "DressTops/TopA").activeSelf);
            Assert.False(Game.Find(D + "DressSleeves/DressLeftSleeves/SleeveA_L").activeSelf);
            Assert.False(Game.Find(D + "DressSleeves/DressRightSleeves/SleeveA_R").activeSelf);
            Assert.False(Game.Get<Image>(Map + "DressLeftSleeves").enabled);
            Assert.False(Game.Get<Image>(Map + "DressRightSleeves").enabled);

            game.Run("tap " + S + "DressPart_0", "frames 3");
            Assert.True(Game.Find(D + "DressTops/TopA").activeSelf);
            Assert.True(Game.Find(D + "DressSleeves/DressLeftSleeves/SleeveA_L").activeSelf);
            Assert.True(Game.Find(D + "DressSleeves/DressRightSleeves/SleeveA_R").activeSelf);
            Assert.True(Game.Get<Image>(Map + "DressRightSleeves").enabled);
        }
    }

    [Fact]
    public void StripCardsRenumberAsTheyWrapAndStopAtTheListsEnds()
    {
        using (Game game = NewDesign())
        {
            ScrollMenager strip = Game.Get<ScrollMenager>("3DScroll/ScrollHolder");
            game.Run("send 3DScroll/ScrollHolder RefreshScroll RedColor", "frames 3");
            for (int i = 0; i < 5; i++)
            {
                Assert.Equal((30 + i).ToString(), Game.Get<TextMesh>(S + "DressPart_" + i + "/ID").text);
            }
            float x = Card(1).transform.localPosition.x;
            // A drag from x 360 to 100 scrolls the cards left.
            game.Run("drag 360 160 100 160 10", "frames 40");
            Assert.True(Card(1).transform.localPosition.x < x);
            // After the second drag, slot 0 has wrapped round to list entry 5, shows no
            // background, and the strip's endStop is set.
            game.Run("drag 360 160 100 160 10", "frames 40");
            Assert.Equal(5, Card(0).MyCurrentCardNum);
            Assert.False(Game.Find(S + "DressPart_0/Background").activeSelf);
            Assert.True(strip.endStop);
            x = Card(1).transform.localPosition.x;
            // A further drag at the end stop leaves the cards where they are.
            game.Run("drag 360 160 100 160 10", "frames 40");
            Assert.Equal(x, Card(1).transform.localPosition.x);

            // Two drags back to the right return slot 0 to entry 0 with id 30, while slot 4 wraps
            // to entry -1 with no background and startStop is set.
            game.Run("drag 100 160 360 160 10", "frames 40", "drag 100 160 360 160 10", "frames 40");
            Assert.Equal(0, Card(0).MyCurrentCardNum);
            Assert.True(Game.Find(S + "DressPart_0/Background").activeSelf);
            Assert.Equal("30", Game.Get<TextMesh>(S + "DressPart_0/ID").text);
            Assert.Equal(-1, Card(4).MyCurrentCardNum);
            Assert.False(Game.Find(S + "DressPart_4/Background").activeSelf);
            Assert.True(strip.startStop);
            x = Card(1).transform.localPosition.x;
            game.Run("drag 100 160 360 160 10", "frames 40");
            Assert.Equal(x, Card(1).transform.localPosition.x);
        }
    }

    [Fact]
    public void ASwappedPartTakesOverTheMaterialOfThePartItReplaces()
    {
        using (Game game = NewDesign())
        {
            game.Run("tap " + D + "DressTops/TopA", "frames 60");
            // The top is coloured 32 first, then swapped for TopB, so the new part must take over
            // the old part's dress material: colour 32, aoIntensity 0.8, type DressTops and its
            // own renderer material.
            Pick(game, "RedColor", 2);
            Pick(game, "DressTops", 1);
            DressTop top = GlobalVariables.dress.dressTop;
            Assert.Equal("TopB", top.name);
            Assert.Equal(32, top.refToDressMat.color1.id);
            Assert.Same(top.refToMaterial, top.refToDressMat.material);
            Assert.Equal(0.8f, top.refToDressMat.aoIntensity);
            Assert.Equal("DressTops", top.refToDressMat.typeOfDress);
            Assert.Equal(ColorOf(32), Mat("DressTops/TopB").color);
        }
    }

    [Fact]
    public void RightSleeveCardsShowTheSleevesMapsAndPutItOnTheDress()
    {
        using (Game game = NewDesign())
        {
            game.Run("send 3DScroll/ScrollHolder RefreshScroll DressRightSleeves", "frames 3");
            // The thumbnail in slot 1 shows the sleeve's maps: WhiteAO as main texture and
            // FlatNormal as bump map.
            Material thumb = Game.Get<MeshRenderer>(S + "DressPart_1/ModelHolder/Model").sharedMaterial;
            Assert.Equal("WhiteAO", thumb.mainTexture.name);
            Assert.Equal("FlatNormal", thumb.GetTexture("_BumpMap").name);
            game.Run("tap " + S + "DressPart_1", "frames 3");
            Assert.Equal("SleeveB_R", GlobalVariables.dress.sleeveRight.name);
            Assert.True(Game.Find(D + "DressSleeves/DressRightSleeves/SleeveB_R").activeSelf);
            Assert.False(Game.Find(D + "DressSleeves/DressRightSleeves/SleeveA_R").activeSelf);
        }
    }

    [Fact]
    public void AButtonPressedWhileTheStripScrollsTakesNoClickUntilReleased()
    {
        using (Game game = NewDesign())
        {
            // The last drag scrolls the open strip just before the map button is pressed.
            game.Run("tap " + D + "DressTops/TopA", "frames 60", "drag 360 160 600 160 5");
            // Pressed right after the scroll, the button is not interactable after 15 frames and
            // becomes interactable one frame after release.
            game.Run("send " + Map + "DressBottoms OnPointerDown", "frames 15");
            Assert.False(Game.Get<Button>(Map + "DressBottoms").interactable);
            game.Run("send " + Map + "DressBottoms OnPointerUp", "frames 1");
            Assert.True(Game.Get<Button>(Map + "DressBottoms").interactable);
        }
    }

    [Fact]
    public void EditingAPartsPatternShowsOnItsButtonsAndItsMaterial()
    {
        using (Game game = NewDesign())
        {
            MaterialMenager materials = Game.Get<MaterialMenager>("ScriptsHolder");
            // Tapping a part starts a material animation, running after one frame and over by 60,
            // which leaves the emission colour black.
            game.Run("tap " + D + "DressTops/TopA", "frames 1");
            Assert.True(materials.animateMaterial);
            game.Run("frames 60");
            Assert.False(materials.animateMaterial);
            Assert.Equal(Color.black, Mat("DressTops/TopA").GetColor("_EmissionColor"));

            // The pattern strip shows each pattern's preview on the second material of a slot's
            // background, the Pattern button is marked selected and Color2 is hidden.
            game.Run("send ScriptsHolder ShowMenu @Canvas/EditMaterialDress", "send ScriptsHolder SetBackMenuForTutorial",
                "send 3DScroll/ScrollHolder RefreshScroll Pattern", "send 3DScroll/ScrollHolder RefreshPictursOnThumbs", "frames 3");
            Assert.True(Game.Get<Image>(B + "Pattern/Select").enabled);
            Assert.Equal("ChannelStripes_Preview", Game.Get<MeshRenderer>(S + "DressPart_1/Background").sharedMaterials[1].mainTexture.name);
            Assert.False(Game.Find(B + "Color2").activeSelf);

            // Pattern 1 uses two colours: Color2 appears showing colour 32, Color3 stays hidden,
            // the tile slider is set to 2 and the panel animates left.
            game.Run("tap " + S + "DressPart_1", "frames 5");
            Assert.True(Game.Get<Animator>("Canvas/EditMaterialDress").GetBool("MoveLeft"));
            Assert.Equal(2, Game.Get<Slider>("Canvas/EditMaterialDress/Holder/Slider").value);
            Assert.True(Game.Find(B + "Color2").activeSelf);
            Assert.False(Game.Find(B + "Color3").activeSelf);
            Assert.Equal("32", Game.Get<Text>(B + "Color2/ImageMask/ID").text);
            Assert.Equal(ColorOf(32), Game.Get<Image>(B + "Color2/ImageMask/Image").color);
            Assert.Equal("1", Game.Get<Text>(B + "Pattern/ImageMask/ID").text);
            Assert.Empty(materials.listForGenerateTextures);
            Assert.NotNull(Mat("DressTops/TopA").mainTexture);
            Assert.Equal(GlobalVariables.dress.dressTop.aoIntensity, Mat("DressTops/TopA").GetFloat("_OcclusionStrength"));

            // The slider value is set directly; within 5 frames the part's currentTile and the
            // PatternRGBWin generator's Tile float both become 4.
            Game.Get<Slider>("Canvas/EditMaterialDress/Holder/Slider").value = 4;
            game.Frames(5);
            Assert.Equal(4, GlobalVariables.dress.dressTop.refToDressMat.currentTile);
            Assert.Equal(4f, ((ProceduralMaterial)GlobalVariables.materials["PatternRGBWin"]).GetProceduralFloat("Tile"));
        }
    }

    [Fact]
    public void TheTextureQueueGivesEachKindOfPatternItsMaterialProperties()
    {
        using (Game game = NewDesign())
        {
            Material belt = Mat("DressBelts/BeltA");
            // A copy taken from the holder leaves the game's materials in place for the lookups below.
            Assert.Equal("Selected (Instance)", Game.Get<MaterialMenager>("ScriptsHolder").IntantiateMaterial("Selected").name);
            ProceduralMaterial generator = (ProceduralMaterial)GlobalVariables.materials["PatternRGBWin"];
            // Pattern card 2 gives the belt a generated main texture with a white material colour,
            // and colour 33 ends in the generator's Color3.
            Pick(game, "Pattern", 2);
            Assert.NotNull(belt.GetTexture("_MainTex"));
            Assert.Equal(Color.white, belt.color);
            Assert.Equal(ColorOf(33), generator.GetProceduralColor("Color3"));

            // Detail card 1 is lace: its normal map goes to _DetailNormal, its smoothness to
            // _Glossiness and its specular colour to _SpecColor.
            Pick(game, "Detail", 1);
            DressMaterial lace = GlobalVariables.dicOfDetailMaps["1"];
            Assert.Equal("DetailLace", belt.GetTexture("_DetailNormal").name);
            Assert.Equal(lace.smoothness, belt.GetFloat("_Glossiness"));
            Assert.Equal(lace.specularColor, belt.GetColor("_SpecColor"));

            // Pattern 0 drops the main texture, so the colour card then sets the plain material
            // colour: RedColor slot 3 is id 33.
            Pick(game, "Pattern", 0);
            Pick(game, "RedColor", 3);
            Assert.True(belt.GetTexture("_MainTex") == null);
            Assert.Equal(ColorOf(33), belt.color);
            Assert.Empty(Game.Get<MaterialMenager>("ScriptsHolder").listForGenerateTextures);
        }
    }

    [Fact]
    public void TheCameraMovesInToTheChosenPartAndBackOut()
    {
        using (Game game = NewDesign())
        {
            Transform cam = Game.Find("3dScene/CameraHolder/3DCamera").transform;
            // 120 frames bring the camera within 0.02 of dressTopPosition, swap ZoomIn for ZoomOut
            // and aim it within 1 degree of LookAtTop.
            game.Run("tap " + D + "DressTops/TopA", "frames 120");
            Assert.True(Vector3.Distance(GlobalVariables.dressTopPosition, cam.localPosition) < 0.02f);
            Assert.True(Game.Find("Canvas/SelectModels/ZoomPanel/ZoomOut").activeSelf);
            Assert.False(Game.Find("Canvas/SelectModels/ZoomPanel/ZoomIn").activeSelf);
            Vector3 top = Game.Find("3dScene/LookAtHolder/LookAtTop").transform.position;
            Assert.True(Vector3.Angle(cam.forward, top - cam.position) < 1f);

            // MoveCameraOut reverses this, resets the selected part to DressBelts, closes the
            // strip and aims at LookAtBelt.
            game.Run("send ScriptsHolder MoveCameraOut", "frames 120");
            Assert.True(Vector3.Distance(GlobalVariables.startPosition, cam.localPosition) < 0.02f);
            Assert.Equal("DressBelts", GlobalVariables.typeOfDressPart);
            Assert.True(Game.Find("Canvas/SelectModels/ZoomPanel/ZoomIn").activeSelf);
            Assert.False(Game.Get<ScrollMenager>("3DScroll/ScrollHolder").scrollOpen);
            Vector3 belt = Game.Find("3dScene/LookAtHolder/LookAtBelt").transform.position;
            Assert.True(Vector3.Angle(cam.forward, belt - cam.position) < 1f);
        }
    }

    [Fact]
    public void DraggingTurnsTheModelAndTiltsTheCameraButNotOverAControl()
    {
        using (Game game = NewDesign())
        {
            Transform model = Game.Find("3dScene/Model/RotationHolder").transform;
            Transform holder = Game.Find("3dScene/CameraHolder").transform;
            float y = model.localEulerAngles.y;
            // A 500-pixel horizontal drag low on the screen turns the model by more than 10
            // degrees.
            game.Run("drag 100 1100 600 1100 10");
            Assert.True(Mathf.Abs(Mathf.DeltaAngle(y, model.localEulerAngles.y)) > 10f);

            // A turn that stops over the top is no tap on it.
            game.Run("drag 100 800 360 800 10", "frames 30");
            Assert.Equal("DressBelts", GlobalVariables.typeOfDressPart);

            // Turned past 0 and back to the front by a new design, the model is free to turn again.
            game.Run("drag 10 1100 110 1100 1");
            Assert.True(model.localRotation.y < 0f);
            game.Run("send ScriptsHolder ResetSelection", "frames 120", "drag 100 1100 300 1100 10", "frames 60");
            // After the reset, a 200-pixel drag must turn the model more than 10 degrees away from
            // 180.
            Assert.True(Mathf.Abs(Mathf.DeltaAngle(180f, model.localEulerAngles.y)) > 10f);

            // Vertical drags near the right edge tilt the camera holder: two upward drags put its
            // x angle between 20 and 40, and two downward drags bring it to at least 6 and at
            // least 10 below that.
            game.Run("drag 650 1200 650 100 20", "drag 650 1200 650 100 20");
            float down = holder.eulerAngles.x;
            Assert.InRange(down, 20f, 40f);
            game.Run("drag 650 100 650 1200 20", "drag 650 100 650 1200 20");
            Assert.InRange(holder.eulerAngles.x, 6f, down - 10f);

            y = model.localEulerAngles.y;
            // With a pointer held down on an edit slider, the same drag leaves the model's
            // rotation unchanged.
            game.Run("send Canvas/EditAccessories/Controls/EditAccessories/MeasureRotate OnPointerDown", "drag 100 1100 600 1100 10");
            Assert.Equal(y, model.localEulerAngles.y);
        }
    }
}
