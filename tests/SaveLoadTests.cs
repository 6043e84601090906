/*
 * Checks that designs are saved to the game folder, listed and paged in the Load menu, put back on
 * the dress, and deleted, and checks the language clean-up writer. The string arrays are reusable
 * command sequences. NewDesign resets the selection and opens SelectModels. Save saves and waits
 * five frames. OpenLoad refreshes the load list and opens the Load menu. Saved files sit under
 * SAVED_DESIGNS as guest_<id>.xml, a PNG under thumbnails, and StartSave.xml as the index of
 * saves. Snapshot turns the dress into text, so a save and load can be compared in one assertion.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveLoadTests
{
    const string List = "Canvas/Load/Panel/Holder/ScrollRect";
    const string Content = List + "/Content/";
    static readonly string[] NewDesign = { "send ScriptsHolder ResetSelection", "send ScriptsHolder ShowMenu @Canvas/SelectModels", "frames 30" };
    static readonly string[] Save = { "send ScriptsHolder SaveCurrentDesign", "frames 5" };
    static readonly string[] OpenLoad = { "send 3DScroll/ScrollHolder RefreshLoad", "send ScriptsHolder ShowMenu @Canvas/Load", "frames 2" };

    /// <summary>
    /// Path of a file under SAVED_DESIGNS in this game's folder.
    /// </summary>
    static string Saved(Game game, string file)
    {
        return Path.Combine(game.dir, "SAVED_DESIGNS", file);
    }

    /// <summary>
    /// Sprite of a load button's thumbnail Image. It is null while no thumbnail has been placed
    /// there.
    /// </summary>
    static Sprite Thumb(string button)
    {
        return Game.Get<Image>(Content + button + "/Holder/Images/Image").sprite;
    }

    [Fact]
    public void SaveWritesTheDesignAThumbnailAndTheSaveListShowsThePopupAndTheNextSaveTakesTheNextId()
    {
        using (Game game = new Game())
        {
            game.Run(NewDesign);
            game.Run(Save);
            XElement design = XElement.Load(Saved(game, "guest_1.xml"));
            // The design file lists the five dress parts in this order, and the new top's first
            // colour is expected to have id 30.
            Assert.Equal(new[] { "DressTop", "DressBottom", "Belt", "LeftSleeve", "RightSleeve" }, design.Element("DressParts").Elements().Select(e => e.Name.LocalName));
            Assert.Equal("30", design.Element("DressParts").Element("DressTop").Element("Material").Element("Color1").Attribute("id").Value);
            Texture2D thumb = new Texture2D(2, 2);
            // LoadImage replaces the 2x2 placeholder size with the PNG's own size, so the
            // thumbnail is read as 128 by 256.
            thumb.LoadImage(File.ReadAllBytes(Saved(game, "thumbnails/guest_1.png")));
            Assert.Equal((128, 256), (thumb.width, thumb.height));
            Assert.Equal("Your design has been saved.", Game.Get<Text>("Canvas/Popup/Holder/Background/Image/Message").text);
            Assert.True(Game.Get<Animator>("Canvas/Popup").GetBool("IsOpen"));
            Assert.Equal("MainMenu", Game.MenuName);
            // After saving, the game returns to MainMenu with the save popup open and
            // OtherPartsOfMenu active.
            Assert.True(Game.Find("Canvas/OtherPartsOfMenu").activeSelf);

            // The next save takes id 2. StartSave.xml keeps both saves in order by their indexName
            // attribute.
            game.Run(Save);
            Assert.True(File.Exists(Saved(game, "guest_2.xml")));
            Assert.Equal(new[] { "1", "2" }, XElement.Load(Saved(game, "StartSave.xml")).Elements("saveItem").Select(e => e.Attribute("indexName").Value));

            // An afternoon save is listed in the afternoon at the next start.
            Parser.SaveSaveItems(new SaveItem(3, "guest", new System.DateTime(2026, 12, 18, 15, 30, 0)));
            // The in-memory list is cleared first, so the last item checked comes from parsing the
            // file and not from the earlier save.
            GlobalVariables.listSaveItem.Clear();
            Parser.ParseSaveItem(XElement.Load(Saved(game, "StartSave.xml")));
            Assert.Equal(15, GlobalVariables.listSaveItem.Last().date.Hour);
        }
    }

    // Content is 1800 high, the view 900: three buttons of 600, the last listed at the top of the content.
    [Fact]
    public void LoadMenuOpensWithTheButtonsInViewHoldingTheirThumbnailsAndAScrollLoadsTheOthers()
    {
        using (Game game = new Game())
        {
            game.Run(NewDesign);
            game.Run(Save);
            game.Run(Save);
            // Removing guest_1's thumbnail makes its button go without an image.
            File.Delete(Saved(game, "thumbnails/guest_1.png"));
            game.Run(OpenLoad);
            // Children in order: the empty placeholder, the built-in design -1, then saves 1 and
            // 2. The last listed sits at the top of the content.
            Assert.Equal(new[] { "LoadButtonEmpty", "Button_-1", "Button_1", "Button_2" }, Game.Find(List + "/Content").transform.Cast<Transform>().Select(t => t.name));
            Assert.Equal("Load", Game.Get<Text>(Content + "Button_1/Holder/Buttons/Load/Text").text);
            Assert.True(Game.Get<Image>(Content + "Button_-1/Holder/Buttons/Load").enabled);
            // The built-in design's thumbnail comes from Resources, not from the game folder.
            Assert.Same(Resources.Load("SAVED_DESIGNS/thumbnails/guest_-1"), Thumb("Button_-1").texture);
            Assert.Null(Thumb("Button_1"));
            // A missing thumbnail file leaves the sprite null and writes a log line starting with
            // "---" that names the file.
            Assert.Contains(EngineHost.log, l => l.StartsWith("---") && l.Contains("guest_1.png"));
            // Button_2 lies outside the view, so its Load image stays disabled.
            Assert.False(Game.Get<Image>(Content + "Button_2/Holder/Buttons/Load").enabled);

            // Normalized position 0 scrolls to the bottom. Button_2 comes into view and gets its
            // thumbnail, while Button_-1 leaves the view and loses its sprite.
            game.Run("send " + List + " set_verticalNormalizedPosition 0", "frames 3");
            Assert.NotNull(Thumb("Button_2"));
            Assert.Null(Thumb("Button_-1"));
        }
    }

    [Fact]
    public void LoadPutsTheBuiltInDesignOnTheDress()
    {
        using (Game game = new Game())
        {
            game.Run(NewDesign);
            // The drag turns the model away from 180 degrees. The assertion rounds to whole
            // degrees.
            game.Run("drag 200 1000 600 1000 10");
            Assert.NotEqual(180, Game.Find("3dScene/Model/RotationHolder").transform.localEulerAngles.y, 0);
            game.Run(OpenLoad);
            // Button_-1 is the built-in design.
            game.Run("send " + Content + "Button_-1 OnLoadClick", "frames 5");
            Dress dress = GlobalVariables.dress;
            Assert.True(Game.Find("3dScene/Model/RotationHolder/Dress/DressBottoms/BottomB").activeSelf);
            Assert.False(Game.Find("3dScene/Model/RotationHolder/Dress/DressBottoms/BottomA").activeSelf);
            Pattern top = dress.dressTop.refToDressMat;
            // The built-in top is expected to carry pattern 1 with two colours, colour 2 with id
            // 32, and tile 2. Its belt has detail map 1, and its accessories sit on the top and
            // the belt.
            Assert.Equal((1, 2, "32", 2), (top.id, top.numOfColors, top.color2.id.ToString(), top.currentTile));
            Assert.Equal(1, dress.belt.refToDressMat.detailMap.id);
            Assert.Equal(new[] { "DressTops", "DressBelts" }, dress.lisOfAccessories.Select(a => a.placedOnDressPart));
            Transform ribbon = dress.lisOfAccessories[0].refToModel.transform;
            Assert.Equal("Ribbons", ribbon.parent.name);
            Assert.Equal(new Vector3(-8.742277E-09f, 0.15524954f, 0.1015f), ribbon.localPosition);
            // The first accessory is parented under Ribbons, and its stored position equals the
            // model's local position.
            Assert.Equal(ribbon.localPosition, dress.lisOfAccessories[0].position);
            Assert.Equal(3, ribbon.Find("Model").localScale.x);
            // Loading turns the model back to 180 degrees, checked to two decimals.
            Assert.Equal(180, Game.Find("3dScene/Model/RotationHolder").transform.localEulerAngles.y, 2);
        }
    }

    [Fact]
    public void DeleteRemovesASavedDesignsFilesAndHidesTheBuiltInOneFromTheNextStart()
    {
        using (Game game = new Game())
        {
            game.Run(NewDesign);
            game.Run(Save);
            game.Run(Save);
            // With guest_2's thumbnail gone, deleting that save is expected to log the line
            // checked below, which starts with the given text and names the file.
            File.Delete(Saved(game, "thumbnails/guest_2.png"));
            game.Run(OpenLoad);
            game.Run("send " + Content + "Button_1 RemoveSavedDesign", "send " + Content + "Button_2 RemoveSavedDesign",
                "send " + Content + "Button_-1 RemoveSavedDesign", "frames 1");
            Assert.False(File.Exists(Saved(game, "guest_1.xml")) || File.Exists(Saved(game, "thumbnails/guest_1.png")) || File.Exists(Saved(game, "guest_2.xml")));
            Assert.Contains(EngineHost.log, l => l.StartsWith("Ne postoji putanja do thumbnaila") && l.Contains("guest_2.png"));
            // StartSave.xml is left with no entries, and the list keeps only its placeholder.
            Assert.Empty(XElement.Load(Saved(game, "StartSave.xml")).Elements());
            Assert.Equal(new[] { "LoadButtonEmpty" }, Game.Find(List + "/Content").transform.Cast<Transform>().Select(t => t.name));

            // A second game in the same folder shows that the deletions persist: no saves are
            // listed at the next start. Its Dispose removes the folder, and the outer Dispose
            // checks that the folder exists before deleting.
            using (new Game(game.dir))
            {
                Assert.Empty(GlobalVariables.listSaveItem);
            }
        }
    }

    [Fact]
    public void LanguageCleanUpWritesEveryLanguageWithOnlyItsEnglishEntries()
    {
        using (Game game = new Game())
        {
            Parser.FixTranlations();
            string[] written = Directory.GetFiles(game.dir, "Language_*");
            // The writer puts 20 Language_* files into the game folder.
            Assert.Equal(20, written.Length);
            foreach (string file in written)
            {
                List<string> shipped = XElement.Load(Path.Combine(Application.dataPath, "Resources/XML/Language", Path.GetFileName(file) + ".xml")).Elements("xml").Select(e => e.Value).ToList();
                // Each written file is expected to hold entries 1, 5, 6, 7 and 12 of the shipped
                // file with the same name, in that order.
                Assert.Equal(new[] { shipped[1], shipped[5], shipped[6], shipped[7], shipped[12] }, XElement.Load(file).Elements().Select(e => e.Value));
            }
        }
    }

    static string V(Vector3 v)
    {
        // Each component is rounded to three places, then 0.0 is added so that a negative zero
        // prints like zero. For example, -0.0004 rounds to -0 and becomes 0.
        return string.Join(" ", new[] { v.x, v.y, v.z }.Select(f => (System.Math.Round(f, 3) + 0.0).ToString()));
    }

    static string Snapshot()
    {
        Dress d = GlobalVariables.dress;
        // Records the model's turn, then each dress part's visibility, pattern, tile, detail map
        // and colour ids. When a part has no second or third colour, the null-conditional leaves
        // that field empty.
        string s = "turn " + Mathf.Round(Game.Find("3dScene/Model/RotationHolder").transform.localEulerAngles.y);
        foreach (DressParts p in new DressParts[] { d.dressTop, d.dressBottom, d.belt, d.sleeveLeft, d.sleeveRight })
        {
            Pattern m = p.refToDressMat;
            s += "\n" + p.name + " " + p.refToModel.activeSelf + " pattern " + m.id + " tile " + m.currentTile + " detail " + m.detailMap.id + " colours " + m.color1.id + "," + m.color2?.id + "," + m.color3?.id;
        }
        foreach (Accessories a in d.lisOfAccessories)
        {
            Transform t = a.refToModel.transform, model = t.Find("Model");
            // For each accessory it records the parent's position and rotation, and the inner
            // Model's z turn to one decimal, x scale and first colour.
            s += "\n" + a.name + " on " + a.placedOnDressPart + " at " + V(t.localPosition) + " " + V(t.localEulerAngles) + " turn " + model.localEulerAngles.z.ToString("F1") + " scale " + model.localScale.x + " colour " + a.refToDressMat.color1.id;
        }
        return s;
    }

    [Fact]
    public void ADesignSavedAndLoadedAgainComesBackTheSame()
    {
        using (Game game = new Game())
        {
            string edit = "send Canvas/EditAccessories/Controls/EditAccessories/";
            game.Run(NewDesign);
            // Each frames step lets the previous selection or scroll refresh finish. The edits
            // change the top's pattern, tile, colour and detail, then add a ribbon and
            // rhinestones. Each accessory gets its own rotation and colour, and the ribbon also
            // gets a scale.
            game.Run("tap 3dScene/Model/RotationHolder/Dress/DressTops/TopA", "frames 40",
                "send 3DScroll/ScrollHolder RefreshScroll Pattern", "frames 40", "tap 3DScroll/ScrollHolder/DressPart_1", "frames 40",
                "send Canvas/EditMaterialDress/Holder/Slider set_value 3", "frames 40",
                "send 3DScroll/ScrollHolder RefreshScroll GreenColor", "frames 40", "tap 3DScroll/ScrollHolder/DressPart_3", "frames 40",
                "send 3DScroll/ScrollHolder RefreshScroll Detail", "frames 40", "tap 3DScroll/ScrollHolder/DressPart_1", "frames 40",
                "send 3DScroll/ScrollHolder RefreshScroll Ribbons", "frames 40", "tap 3DScroll/ScrollHolder/DressPart_1", "frames 10",
                "tap 3dScene/Model/RotationHolder/Dress/DressTops/TopA", "frames 40",
                edit + "MeasureRotate set_value 30", "send ScriptsHolder RotateCurrentAccess", edit + "MeasureScale set_value 4",
                "send 3DScroll/ScrollHolder RefreshScroll RedColor", "frames 40", "tap 3DScroll/ScrollHolder/DressPart_1", "frames 40",
                "send 3DScroll/ScrollHolder RefreshScroll Rhinestones", "frames 40", "tap 3DScroll/ScrollHolder/DressPart_1", "frames 10",
                "drag 540 640 540 640 0", "frames 40",
                edit + "MeasureRotate set_value 60", "send ScriptsHolder RotateCurrentAccess",
                "send 3DScroll/ScrollHolder RefreshScroll RedColor", "frames 40", "tap 3DScroll/ScrollHolder/DressPart_1", "frames 40");
            string before = Snapshot();
            // Confirms that the edits reached an accessory before the full comparison.
            Assert.Contains("turn 60.0 scale 3 colour 1", before);
            game.Run(Save);
            game.Run(NewDesign);
            game.Run(OpenLoad);
            // Button_1 is the design saved above. Reloading it after NewDesign must reproduce the
            // snapshot exactly.
            game.Run("send " + Content + "Button_1 OnLoadClick", "frames 40");
            Assert.Equal(before, Snapshot());
        }
    }
}
