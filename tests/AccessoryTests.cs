/*
 * Drives the game through scripted command strings and checks how ribbons and rhinestones are
 * placed on a design's dress parts, edited, copied, mirrored and removed. Each test builds a Game
 * in a using block and starts a new design through Start. Place then picks a card on the 3D strip
 * and taps the selected part at a screen point derived from its collider. Results are read from
 * GlobalVariables (current dress, current accessory, selected part and accessory type) and from
 * scene objects found by path. That state is shared and changes over frames, so each assertion
 * depends on the commands and frame waits just before it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccessoryTests
{
    /// <summary>
    /// Scene path prefix under which placed accessories appear, as
    /// DecorationsCreated/&lt;type&gt;/&lt;name&gt;_&lt;index&gt;.
    /// </summary>
    const string Holder = "3dScene/Model/RotationHolder/";

    // New design with a part chosen on the strip, its highlight over.
    static Game Start(string part = "DressTops")
    {
        Game game = new Game();
        // The selection is reset before the menu is shown, so each test begins from a fresh
        // design. The part name fills the strip with that list, and the tests expect Place to
        // target that part afterwards: with Start("DressBottoms") the accessory lands on the
        // bottom, with the default on the top.
        game.Run("send ScriptsHolder ResetSelection", "send ScriptsHolder ShowMenu @Canvas/SelectModels", "frames 30", "send 3DScroll/ScrollHolder RefreshScroll " + part);
        // 120 frames let the menu, strip and camera settle, so later taps hit cards and parts at
        // their resting place.
        game.Frames(120);
        return game;
    }

    static Vector3 Screen(Vector3 world)
    {
        // The result's x and y are screen pixels and z is depth, which the callers drop.
        return Game.Get<Camera>("3dScene/CameraHolder/3DCamera").WorldToScreenPoint(world);
    }

    // A press and release at the screen point of the part's centre moved dx, dy (world).
    static void TapPart(Game game, DressParts part, float dx = 0, float dy = 0)
    {
        // The collider's bounds centre is offset in world units before projection, so dx = -0.06
        // and dx = 0.06 aim 0.12 world units apart on the same part.
        Vector3 s = Screen(part.refToModel.GetComponent<Collider>().bounds.center + new Vector3(dx, dy, 0));
        // Start and end are the same truncated pixel with a last argument of 0, giving a press and
        // release in place; truncation can shift the point by up to one pixel.
        game.Run("drag " + (int)s.x + " " + (int)s.y + " " + (int)s.x + " " + (int)s.y + " 0");
    }

    // Takes the card for placing and taps the selected part.
    static Accessories Place(Game game, string type, int card, float dx = 0, float dy = 0)
    {
        // RefreshScroll with the accessory type and 5 frames make the strip show that type's cards
        // before the card slot is tapped.
        game.Run("send 3DScroll/ScrollHolder RefreshScroll " + type, "frames 5", "tap 3DScroll/ScrollHolder/DressPart_" + card);
        // The part tapped is the one named by GlobalVariables.typeOfDressPart, not the accessory
        // type just shown on the strip.
        TapPart(game, GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart), dx, dy);
        game.Frames(120);
        // The accessory the game made current after the tap is taken to be the new one.
        return GlobalVariables.currentAccessories;
    }

    static Transform Model(Accessories acc)
    {
        // The root of a placed accessory carries its position and facing, and its child named
        // Model carries the mesh, renderer, z rotation and scale set by the edit controls.
        return acc.refToModel.transform.Find("Model");
    }

    static void Send(Game game, string path, string method, object arg = null)
    {
        game.Run("send " + path + " " + method + (arg == null ? "" : " " + arg));
    }

    /// <summary>
    /// Path of the accessory edit sliders; the move control is reached one level up through ../.
    /// </summary>
    const string Edit = "Canvas/EditAccessories/Controls/EditAccessories/";

    [Theory]
    [InlineData("Ribbons", "RibbonRose")]
    [InlineData("Rhinestones", "StoneRound")]
    public void AddPlacesAnOwnCopyFacingOutOfTheTappedPart(string type, string prefix)
    {
        using (Game game = Start("DressBottoms"))
        {
            // A card taken, a tap that misses the dress, then another card: only the last is placed, where the part is tapped.
            game.Run("send 3DScroll/ScrollHolder RefreshScroll " + type, "frames 5", "tap 3DScroll/ScrollHolder/DressPart_1");
            // The card taken here is 1, while the later Place takes card 0, so a stray placement
            // would show up as a second dictionary entry.
            TapPart(game, GlobalVariables.dress.dressBottom, 0.7f);
            // The miss leaves no object behind, so it is only seen through the message the game
            // writes to EngineHost.log.
            Assert.Contains("MENA MESTAAAAA", EngineHost.log);
            Accessories acc = Place(game, type, 0);
            // The _0 suffix shows that no object of this type was made by the earlier card and
            // missed tap.
            GameObject placed = Game.Find(Holder + "DecorationsCreated/" + type + "/" + prefix + "_0");
            DressParts part = GlobalVariables.dress.dressBottom;
            Assert.Same(placed, acc.refToModel);
            // Exactly one entry, keyed by the object's name, proves the missed tap added nothing.
            Assert.Single(GlobalVariables.dress.dicOfAccessories);
            Assert.Equal("EditAccessories", Game.MenuName);
            Assert.Same(acc, GlobalVariables.dress.dicOfAccessories[placed.name]);
            Assert.Contains(acc, part.listOfAccessories);
            // A dot product of -1 (to 3 decimals) means the accessory's forward points opposite
            // the part's forward.
            Assert.Equal(-1f, Vector3.Dot(placed.transform.forward, part.refToModel.transform.forward), 3);
            Material mat = Model(acc).GetComponent<MeshRenderer>().sharedMaterial;
            // A material named after the placed object, not the template, shows the placed
            // accessory has its own material.
            Assert.Equal(placed.name, mat.name);
            // Rhinestones take their colour through _BaseColor from the first accessory colour;
            // ribbons use the main colour of their dress material and an occlusion map named
            // WhiteAO.
            if (acc.isRhinestone)
            {
                Assert.Equal(GlobalVariables.listOfColorsForAccessories[0].color, mat.GetColor("_BaseColor"));
            }
            else
            {
                Assert.Equal(acc.refToDressMat.color1.color, mat.color);
                Assert.Equal("WhiteAO", mat.GetTexture("_OcclusionMap").name);
            }
        }
    }

    [Fact]
    public void TappingAPlacedAccessorySelectsItAndNextPreviousCycle()
    {
        using (Game game = Start())
        {
            // Offsets of -0.06 and 0.06 put the two accessories on opposite sides of the top's
            // centre, so the second tap does not land on the first accessory.
            Accessories ribbon = Place(game, "Ribbons", 0, -0.06f);
            Accessories stone = Place(game, "Rhinestones", 0, 0.06f);
            // Going back to the SelectModels menu first shows that tapping the ribbon's Model
            // child reselects it and reopens the edit menu from outside it.
            game.Run("send ScriptsHolder ShowMenu @Canvas/SelectModels", "frames 30", "tap " + Holder + "DecorationsCreated/Ribbons/RibbonRose_0/Model");
            Assert.Same(ribbon, GlobalVariables.currentAccessories);
            Assert.Equal("EditAccessories", Game.MenuName);
            Assert.Equal("Ribbons", GlobalVariables.typeOfAccessories);
            // Next and previous walk the placed accessories and wrap: with two, next from the
            // ribbon gives the stone, next again the ribbon, previous the stone. The 60 frames let
            // each switch finish before the next command.
            game.Run("frames 60", "send ScriptsHolder NextAccessories");
            Assert.Same(stone, GlobalVariables.currentAccessories);
            game.Run("frames 60", "send ScriptsHolder NextAccessories");
            Assert.Same(ribbon, GlobalVariables.currentAccessories);
            game.Run("frames 60", "send ScriptsHolder PreviousAccessories");
            Assert.Same(stone, GlobalVariables.currentAccessories);
            // typeOfAccessories follows the current accessory's type.
            Assert.Equal("Rhinestones", GlobalVariables.typeOfAccessories);
        }
    }

    [Fact]
    public void MoveRotateAndScaleChangeTheCurrentAccessory()
    {
        using (Game game = Start())
        {
            Accessories acc = Place(game, "Ribbons", 0);
            Vector3 before = acc.refToModel.transform.position;
            // Move needs OnPointerDown on the move control before the drag and OnPointerUp after
            // it; the drag from x 360 to 420 must move the accessory more than 0.02 world units.
            game.Run("send ScriptsHolder SetTypeOfOperation Move", "send " + Edit + "../MoveControls/MoveControl OnPointerDown", "drag 360 640 420 640 10",
                "send " + Edit + "../MoveControls/MoveControl OnPointerUp", "frames 60");
            Assert.True(Vector3.Distance(before, acc.refToModel.transform.position) > 0.02f);
            // After moving, the accessory still faces opposite the top's forward.
            Assert.Equal(-1f, Vector3.Dot(acc.refToModel.transform.forward, GlobalVariables.dress.dressTop.refToModel.transform.forward), 3);
            // Rotation is set through the slider value between pointer down and up, with one frame
            // for the value to apply; 90 ends up both in the Model's local z angle and in
            // acc.rotationZ.
            game.Run("send ScriptsHolder SetTypeOfOperation Rotate", "send " + Edit + "MeasureRotate OnPointerDown", "send " + Edit + "MeasureRotate set_value 90", "frames 1",
                "send " + Edit + "MeasureRotate OnPointerUp");
            Assert.Equal(90f, Model(acc).localEulerAngles.z, 2);
            Assert.Equal(90f, acc.rotationZ, 2);
            // Scale applies without pointer events: slider value 4 gives a uniform local scale of
            // 4 on Model and is stored in acc.scale.
            game.Run("send ScriptsHolder SetTypeOfOperation Scale", "send " + Edit + "MeasureScale set_value 4");
            Assert.Equal(new Vector3(4, 4, 4), Model(acc).localScale);
            Assert.Equal(4f, acc.scale);
        }
    }

    [Fact]
    public void CopyPlacesACopyBesideOrShowsThePopupWhenThereIsNoRoom()
    {
        using (Game game = Start("DressBelts"))
        {
            // Start("DressBelts") puts every accessory of this test on the belt.
            Accessories first = Place(game, "Ribbons", 0);
            // Colour card 2 is picked while the ribbon is current, so the copy can be checked for
            // colour 2.
            game.Run("send 3DScroll/ScrollHolder RefreshScroll RedColor", "frames 5", "tap 3DScroll/ScrollHolder/DressPart_2", "frames 60");
            // The copy becomes current and takes the next index, so its name ends in _1.
            game.Run("send ScriptsHolder CopyCurrentAccessory", "frames 120");
            Accessories copy = GlobalVariables.currentAccessories;
            Assert.Equal("RibbonRose_1", copy.refToModel.name);
            Material source = Model(first).GetComponent<MeshRenderer>().sharedMaterial, copied = Model(copy).GetComponent<MeshRenderer>().sharedMaterial;
            Assert.Equal(GlobalVariables.listOfColors[2].color, copied.color);
            Assert.Equal("DetailSatin", copied.GetTexture("_DetailNormal").name);
            Assert.Equal(source.GetTextureScale("_DetailNormal"), copied.GetTextureScale("_DetailNormal"));
            // The copy lies 0.042 world units from the original, checked to 2 decimals.
            Assert.Equal(0.042f, Vector3.Distance(first.refToModel.transform.position, copy.refToModel.transform.position), 2);
            // A third ribbon goes 0.042 on the other side of the first: if the first's x is
            // greater than the copy's, the copy went left, so the third goes at +0.042, leaving no
            // free spot beside the first.
            Place(game, "Ribbons", 0, first.refToModel.transform.position.x > copy.refToModel.transform.position.x ? 0.042f : -0.042f);
            // With the third current, NextAccessories wraps to the first, which is then copied.
            game.Run("send ScriptsHolder NextAccessories", "frames 120", "send ScriptsHolder CopyCurrentAccessory");
            Assert.Same(first, GlobalVariables.currentAccessories);
            // The count stays at 3, so nothing was added, and the popup shows the language
            // manager's noSpaceAroundMess text, which must not be empty.
            Assert.Equal(3, GlobalVariables.dress.dicOfAccessories.Count);
            Assert.Equal(Game.Get<LanguageManager>("ScriptsHolder").noSpaceAroundMess, Game.Get<Text>("Canvas/Popup/Holder/Background/Image/Message").text);
            Assert.NotEmpty(Game.Get<Text>("Canvas/Popup/Holder/Background/Image/Message").text);
        }
    }

    [Fact]
    public void APartWithAPlacedRibbonsLookTakesItsTexturesAndDetail()
    {
        using (Game game = Start())
        {
            Accessories ribbon = Place(game, "Ribbons", 0);
            // Card 1 on the top strip swaps the top for TopB while the ribbon sits on the old top.
            game.Run("send 3DScroll/ScrollHolder RefreshScroll DressTops", "frames 5", "tap 3DScroll/ScrollHolder/DressPart_1", "frames 60");
            Material ribbonMat = Model(ribbon).GetComponent<MeshRenderer>().sharedMaterial, top = GlobalVariables.dress.dressTop.refToMaterial;
            Assert.Equal("TopB", GlobalVariables.dress.dressTop.name);
            // Assert.Same requires the very texture objects of the ribbon's material, not equal
            // copies.
            Assert.Same(ribbonMat.GetTexture("_BumpMap"), top.GetTexture("_BumpMap"));
            Assert.Same(ribbonMat.GetTexture("_DetailNormal"), top.GetTexture("_DetailNormal"));
            Assert.Equal(ribbonMat.GetTextureScale("_DetailNormal"), top.GetTextureScale("_DetailNormal"));
        }
    }

    [Fact]
    public void ChangeModelAndRecolourChangeOnlyThePlacedAccessoryNeverTheTemplate()
    {
        using (Game game = Start())
        {
            Rhinestone template = GlobalVariables.listOfRhinestones[0];
            // The template's material and colour are read before any edit, so the end of the test
            // can prove edits went only to the placed copy.
            Material templateMat = Model(template).GetComponent<MeshRenderer>().sharedMaterial;
            Color templateColor = templateMat.GetColor("_BaseColor");
            Accessories stone = Place(game, "Rhinestones", 0, -0.06f);
            // With ChangeMesh true, the card tap swaps the current stone's mesh instead of placing
            // a new one; ChangeMesh is set back to false before the next step.
            game.Run("send ScriptsHolder ChangeMesh true", "send 3DScroll/ScrollHolder RefreshScroll Rhinestones", "frames 5", "tap 3DScroll/ScrollHolder/DressPart_1",
                "send ScriptsHolder ChangeMesh false", "frames 5");
            // The mesh becomes StoneHeart but the object keeps its name and its dictionary key.
            Assert.Equal("StoneRound_0", stone.refToModel.name);
            Assert.Equal("StoneHeart", Model(stone).GetComponent<MeshFilter>().sharedMesh.name);
            Assert.Same(stone, GlobalVariables.dress.dicOfAccessories["StoneRound_0"]);
            // A rhinestone takes colour card 2 from listOfColorsForAccessories through _BaseColor,
            // while the ribbon below takes it from listOfColors as its material colour.
            game.Run("send 3DScroll/ScrollHolder RefreshScroll RedColor", "frames 5", "tap 3DScroll/ScrollHolder/DressPart_2", "frames 30");
            Assert.Equal(GlobalVariables.listOfColorsForAccessories[2].color, Model(stone).GetComponent<MeshRenderer>().sharedMaterial.GetColor("_BaseColor"));
            Ribbon ribbonTemplate = GlobalVariables.listOfRibbons[0];
            Accessories ribbon = Place(game, "Ribbons", 0, 0.06f);
            game.Run("send 3DScroll/ScrollHolder RefreshScroll RedColor", "frames 5", "tap 3DScroll/ScrollHolder/DressPart_2", "frames 60");
            Assert.Equal(GlobalVariables.listOfColors[2].color, Model(ribbon).GetComponent<MeshRenderer>().sharedMaterial.color);
            // Every template check below must still hold after both recolours: same object, name,
            // material and colour, and the ribbon template keeps its colour id and white material
            // colour.
            Assert.Same(template, GlobalVariables.listOfRhinestones[0]);
            Assert.Equal("StoneRound", template.refToModel.name);
            Assert.Same(templateMat, Model(template).GetComponent<MeshRenderer>().sharedMaterial);
            Assert.Equal(templateColor, templateMat.GetColor("_BaseColor"));
            Assert.Equal(GlobalVariables.listOfColorsForAccessories[0].id, template.refToDressMat.color1.id);
            Assert.NotEqual(GlobalVariables.listOfColors[2].id, ribbonTemplate.refToDressMat.color1.id);
            Assert.Equal(Color.white, ribbonTemplate.refToMaterial.color);
        }
    }

    [Fact]
    public void RemoveDestroysTheCurrentAndGoesToThePreviousThenBack()
    {
        using (Game game = Start())
        {
            Accessories first = Place(game, "Ribbons", 0, -0.06f);
            // Card 1 of Ribbons gives the RibbonBow1 model; placed last, it is the current
            // accessory.
            Accessories second = Place(game, "Ribbons", 1, 0.06f);
            // One frame lets the destroyed object leave the scene before it is looked up by path.
            game.Run("send ScriptsHolder RemoveCurrentAccessories", "frames 1");
            Assert.Null(Game.Find(Holder + "DecorationsCreated/Ribbons/RibbonBow1_0"));
            Assert.False(GlobalVariables.dress.dicOfAccessories.ContainsKey("RibbonBow1_0"));
            Assert.DoesNotContain(second, GlobalVariables.dress.lisOfAccessories);
            // Removing the current accessory makes the previous one current.
            Assert.Same(first, GlobalVariables.currentAccessories);
            // Removing the last accessory leaves no current one, sets typeOfAccessories to an
            // empty string and leaves the edit menu.
            game.Run("frames 60", "send ScriptsHolder RemoveCurrentAccessories", "frames 1");
            Assert.Null(GlobalVariables.currentAccessories);
            Assert.Empty(GlobalVariables.dress.lisOfAccessories);
            Assert.Equal("", GlobalVariables.typeOfAccessories);
            Assert.NotEqual("EditAccessories", Game.MenuName);
        }
    }

    [Fact]
    public void ScalingOntoAnotherMarksOnlyTheCurrentAndEasesBackOnRelease()
    {
        using (Game game = Start())
        {
            // Placed only 0.04 world units apart, so scaling one up makes it reach the other.
            Accessories other = Place(game, "Ribbons", 0, -0.02f);
            Accessories acc = Place(game, "Ribbons", 0, 0.02f);
            Assert.NotEqual(other.instantiateId, acc.instantiateId);
            // The Model's DescriptionForAccessories carries the same ID as its accessory.
            Assert.Equal(acc.instantiateId, Model(acc).GetComponent<DescriptionForAccessories>().ID);
            Material own = Model(acc).GetComponent<MeshRenderer>().sharedMaterial;
            // Scaling to 6 while the slider is pressed marks only the current accessory: stopMove
            // is set and its material is swapped for one whose name starts with WrongPosition.
            game.Run("send ScriptsHolder SetTypeOfOperation Scale", "send " + Edit + "MeasureScale OnPointerDown", "send " + Edit + "MeasureScale set_value 6", "frames 1");
            Assert.True(acc.stopMove);
            Assert.StartsWith("WrongPosition", Model(acc).GetComponent<MeshRenderer>().sharedMaterial.name);
            Assert.False(other.stopMove);
            Assert.Equal("RibbonRose_0", Model(other).GetComponent<MeshRenderer>().sharedMaterial.name);
            // After release and 120 frames the scale has eased back to 3, stopMove is cleared and
            // the very same material object is back on the renderer.
            game.Run("drag 360 100 360 100 0", "send " + Edit + "MeasureScale OnPointerUp", "frames 120");
            Assert.Equal(3f, Model(acc).localScale.x, 2);
            Assert.False(acc.stopMove);
            Assert.Same(own, Model(acc).GetComponent<MeshRenderer>().sharedMaterial);
        }
    }

    [Fact]
    public void MovingOntoAnotherMarksTheCurrentAndOnReleaseItEasesBackToItsLastFreePlace()
    {
        using (Game game = Start())
        {
            Accessories other = Place(game, "Ribbons", 0, -0.03f);
            Accessories acc = Place(game, "Ribbons", 0, 0.03f);
            // Screen points of both accessories, so the drag runs from the current one onto the
            // other.
            Vector3 from = Screen(acc.refToModel.transform.position), to = Screen(other.refToModel.transform.position);
            game.Run("send ScriptsHolder SetTypeOfOperation Move", "send Canvas/EditAccessories/Controls/MoveControls/MoveControl OnPointerDown",
                "drag " + (int)from.x + " " + (int)from.y + " " + (int)to.x + " " + (int)to.y + " 10");
            Assert.True(acc.stopMove);
            Assert.StartsWith("WrongPosition", Model(acc).GetComponent<MeshRenderer>().sharedMaterial.name);
            // acc.position read while the move is blocked is the last place without overlap; after
            // release the accessory must return exactly there, and its rotation to
            // rotationForLerping within 0.1 degrees.
            Vector3 free = acc.position;
            game.Run("send Canvas/EditAccessories/Controls/MoveControls/MoveControl OnPointerUp", "frames 120");
            Assert.False(acc.stopMove);
            Assert.Equal(free, acc.refToModel.transform.localPosition);
            Assert.True(Quaternion.Angle(acc.rotationForLerping, acc.refToModel.transform.rotation) < 0.1f);
        }
    }

    [Fact]
    public void CopyMenuPastesTheSourcePartsLookOntoAnotherPart()
    {
        using (Game game = Start())
        {
            string copy = Holder + "CopyMenuHolder/";
            Dress dress = GlobalVariables.dress;
            // Colour card 2 colours the top picked by Start; after zooming out, ShowMenuForCopy
            // true opens the copy menu, which shows every part's copy button, hides the settings
            // button and turns off model rotation.
            game.Run("send 3DScroll/ScrollHolder RefreshScroll RedColor", "frames 5", "tap 3DScroll/ScrollHolder/DressPart_2", "frames 60",
                "send ScriptsHolder MoveCameraOut", "frames 120", "send ScriptsHolder ShowMenu @Canvas/CopyMenu", "send ScriptsHolder ShowMenuForCopy true");
            Assert.True(Game.Find(copy + "DressLeftSleeves").activeInHierarchy);
            Assert.False(Game.Get<MenuMenager>("ScriptsHolder").settingBtn.activeSelf);
            Assert.True(Game.Get<RotationOfModel>("ScriptsHolder").disableBothRotations);
            // Tapping a part's CopyImage picks it as source; the line to DressBottoms must end at
            // its curve's point at t = 1 as position 14, so it holds at least 15 points.
            game.Run("tap " + copy + "DressTops/ImageHolder/CopyImage", "frames 20");
            LineRenderer line = Game.Get<LineRenderer>(copy + "DressTops/DressBottoms");
            Assert.Equal(Game.Get<BezierCurve>(copy + "DressTops/DressBottoms").GetPoint(1f), line.GetPosition(14));
            Assert.True(Game.Get<Animator>(copy + "DressBottoms/ImageHolder/PasteImage").GetBool("IsOpen"));
            // Tapping the target's CopyImage pastes: the bottom takes the top's colour id and
            // detail map id, and its dress material refers to its own renderer material.
            game.Run("tap " + copy + "DressBottoms/ImageHolder/CopyImage", "frames 60");
            Assert.Equal(GlobalVariables.listOfColors[2].id, dress.dressBottom.refToDressMat.color1.id);
            Assert.Equal(dress.dressTop.refToDressMat.detailMap.id, dress.dressBottom.refToDressMat.detailMap.id);
            Assert.Same(dress.dressBottom.refToMaterial, dress.dressBottom.refToDressMat.material);
            Assert.Equal(GlobalVariables.listOfColors[2].color, dress.dressBottom.refToMaterial.color);
            // Tapping the source again cancels: the line shrinks to one point and the paste button
            // closes.
            game.Run("tap " + copy + "DressTops/ImageHolder/CopyImage", "frames 20");
            Assert.Equal(1, line.positionCount);
            Assert.False(Game.Get<Animator>(copy + "DressBottoms/ImageHolder/PasteImage").GetBool("IsOpen"));
            // The holder is hidden only after its closing animation: still active after 30 frames,
            // inactive after 10 more.
            game.Run("send ScriptsHolder CloseCopyMenu", "frames 30");
            Assert.True(Game.Find(copy + "DressTops").transform.parent.gameObject.activeSelf);
            game.Run("frames 10");
            Assert.False(Game.Find(copy + "DressTops").transform.parent.gameObject.activeSelf);
            Assert.True(Game.Get<MenuMenager>("ScriptsHolder").settingBtn.activeSelf);
        }
    }

    [Fact]
    public void MatchOtherSleevePutsTheSameSleeveAndMirroredAccessoriesOnTheOtherSide()
    {
        using (Game game = Start("DressLeftSleeves"))
        {
            // Card 1 swaps the left sleeve before the accessory is placed on it, and the right
            // sleeve must later match as SleeveB_R.
            game.Run("tap 3DScroll/ScrollHolder/DressPart_1", "frames 60");
            // dy = 0.03 places the ribbon above the sleeve's centre.
            Accessories acc = Place(game, "Ribbons", 0, 0, 0.03f);
            // The ribbon is rotated to 30 before MatchOtherSleeve, so the mirrored angle can be
            // checked.
            game.Run("send ScriptsHolder SetTypeOfOperation Rotate", "send " + Edit + "MeasureRotate OnPointerDown", "send " + Edit + "MeasureRotate set_value 30", "frames 1",
                "send " + Edit + "MeasureRotate OnPointerUp", "send ScriptsHolder MatchOtherSleeve");
            Sleeve left = GlobalVariables.dress.sleeveLeft, right = GlobalVariables.dress.sleeveRight;
            Assert.Equal("SleeveB_R", right.name);
            Assert.True(right.refToModel.activeSelf);
            Assert.Equal(left.refToDressMat.color1.id, right.refToDressMat.color1.id);
            Accessories mirrored = Assert.Single(right.listOfAccessories);
            Assert.Equal("DressRightSleeves", mirrored.placedOnDressPart);
            Vector3 p = acc.refToModel.transform.localPosition;
            Quaternion r = acc.refToModel.transform.localRotation;
            // Mirroring negates the local x position and the y and z of the local rotation, so the
            // Model's z angle goes from 30 to 330, which is -30.
            Assert.Equal(new Vector3(-p.x, p.y, p.z), mirrored.refToModel.transform.localPosition);
            Assert.True(Quaternion.Angle(new Quaternion(r.x, -r.y, -r.z, r.w), mirrored.refToModel.transform.localRotation) < 0.1f);
            Assert.Equal(330f, Model(mirrored).localEulerAngles.z, 1);
            // The mirrored copy's stored position and lerp rotation match its transform, so a
            // later ease-back returns it where it was put.
            Assert.Equal(mirrored.refToModel.transform.localPosition, mirrored.position);
            Assert.True(Quaternion.Angle(mirrored.refToModel.transform.rotation, mirrored.rotationForLerping) < 0.1f);
            // The left sleeve's accessory stays current and the left sleeve stays the selected
            // part.
            Assert.Same(acc, GlobalVariables.currentAccessories);
            Assert.Equal("DressLeftSleeves", GlobalVariables.typeOfDressPart);
        }
    }

    [Fact]
    public void DesignCopyRebuildsTheAccessoriesAtTheirPlaceAndLooksAtTheBelt()
    {
        using (Game game = Start())
        {
            Accessories acc = Place(game, "Ribbons", 0, 0.05f);
            Dress copy = new Dress();
            // SetValues copies references: the copy's parts and accessories are the same objects
            // as the source dress.
            copy.SetValues(GlobalVariables.dress);
            Assert.Same(GlobalVariables.dress.dressTop, copy.dressTop);
            Assert.Same(GlobalVariables.dress.belt, copy.belt);
            Assert.Same(acc, copy.dicOfAccessories["RibbonRose_0"]);
            // SetDesign rebuilds the accessories as new objects with the next index, at the stored
            // position and lerp rotation, and points the camera at the belt collider's centre.
            copy.SetDesign();
            Accessories rebuilt = Assert.Single(copy.lisOfAccessories);
            Assert.Same(rebuilt, copy.dicOfAccessories["RibbonRose_1"]);
            Assert.Equal(acc.position, rebuilt.refToModel.transform.localPosition);
            Assert.True(Quaternion.Angle(acc.rotationForLerping, rebuilt.refToModel.transform.rotation) < 0.1f);
            Assert.Equal(copy.belt.refToModel.GetComponent<Collider>().bounds.center, Game.Get<CameraMenager>("ScriptsHolder").currentLookAt);
        }
    }
}
