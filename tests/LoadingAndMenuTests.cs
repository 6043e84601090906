/*
 * Drives menus, alerts, popups, languages and settings through the Game harness and checks the
 * scene after each step. Most steps send named messages to ScriptsHolder. Each fact starts a fresh
 * game in its own folder and reads results from several places: Animator IsOpen flags,
 * activeInHierarchy, Text contents and fonts, PlayerPrefs, and the native calls that EngineHost
 * records. Open and Active read those flags by path. Bottom and Arrows name the bottom bar and the
 * model's rotation arrows, which several menus toggle. The language checks read the shipped XML
 * files straight from the data folder and compare the game's labels against them.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingAndMenuTests
{
    [Fact]
    public void LoadingScreenShowsTheLanguageOfTheLastRunAndBringsUpTheMainScene()
    {
        using (Game game = new Game())
        {
            // Choosing Russian is stored in the game folder. Resetting the engine and starting
            // again in the same folder, with a single frame, leaves the loading screen up before
            // the main scene arrives.
            game.Run("send ScriptsHolder ClickOnLanguage Russian");
            EngineHost.Reset();
            Player.Start(game.dir);
            Player.Frame();
            Text loading = Game.Get<Text>("Canvas/Loading/Text");
            Assert.Equal("Загрузка...", loading.text);
            // The loading screen is expected to use the fallBackFont of its own
            // LanguageManagerLoad for this language.
            Assert.Equal(Game.Get<LanguageManagerLoad>("LoadLevel").fallBackFont, loading.font);
            Image bar = Game.Get<LoadLevelMenager>("LoadLevel").progressBar;
            // The second start is allowed only ten frames to reach the main scene, against 600 in
            // the Game constructor. The bar is then expected to read 0.01.
            for (int i = 0; i < 10 && Application.loadedLevelName != "Main scene"; i++)
            {
                Player.Frame();
            }
            Assert.Equal("Main scene", Application.loadedLevelName);
            Assert.Equal(0.01f, bar.fillAmount);
            Assert.Equal("MainMenu", Game.MenuName);

            game.Run("send ScriptsHolder ClickOnLanguage SaudiArabia");
            EngineHost.Reset();
            Player.Start(game.dir);
            Player.Frame();
            // The expected text goes through ArabicFixer.Fix with both flags false. The same
            // shaping is applied to the Arabic file entries further down, because the game shows
            // Arabic in shaped form.
            Assert.Equal(ArabicFixer.Fix("جارٍ التحميل...", false, false), Game.Get<Text>("Canvas/Loading/Text").text);
        }
    }

    /// <summary>
    /// Menus are judged by the IsOpen parameter of the Animator on Canvas/&lt;menu&gt;, not by
    /// whether the object is active.
    /// </summary>
    static bool Open(string menu)
    {
        return Game.Get<Animator>("Canvas/" + menu).GetBool("IsOpen");
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object also counts as hidden when any of its parents is
    /// inactive.
    /// </summary>
    static bool Active(string path)
    {
        return Game.Find(path).activeInHierarchy;
    }

    const string Bottom = "Canvas/OtherPartsOfMenu/BottomMenu";
    const string Arrows = "3dScene/Model/ArrowsForRotate";

    [Fact]
    public void ShowMenuSwitchesMenusAndEscapeGoesBackThenAsksForExit()
    {
        using (Game game = new Game())
        {
            Assert.True(Open("MainMenu"));
            Assert.False(Active(Bottom + "/BackBtn/Back"));
            // Opening Load closes MainMenu, and the Settings button on the bottom bar is expected
            // to be hidden there.
            game.Run("send ScriptsHolder ShowMenu @Canvas/Load");
            Assert.False(Open("MainMenu"));
            Assert.True(Open("Load"));
            Assert.False(Active(Bottom + "/Settings"));
            game.Run("send ScriptsHolder ShowMenu @Canvas/SelectModels");
            Assert.False(Open("Load"));
            Assert.True(Open("SelectModels"));
            Assert.True(Active(Bottom + "/Settings"));
            Assert.True(Active(Bottom + "/BackBtn/Back"));
            Assert.True(Active(Arrows));
            // Escape from SelectModels returns to MainMenu and hides the rotation arrows again. A
            // second Escape on MainMenu is expected to ask the Android activity for the Exit
            // action.
            game.Run("key Escape");
            Assert.Equal("MainMenu", Game.MenuName);
            Assert.True(Open("MainMenu"));
            Assert.False(Open("SelectModels"));
            Assert.False(Active(Arrows));
            game.Run("key Escape");
            Assert.Contains("Android: com.unity3d.player.UnityPlayer.currentActivity.startAction(\"Exit\")", EngineHost.nativeCalls);
        }
    }

    [Fact]
    public void BackMovesTheCameraOutBeforeLeavingAndReturnsFromSettingsToTheLastMenu()
    {
        using (Game game = new Game())
        {
            CameraMenager cam = Game.Get<CameraMenager>("ScriptsHolder");
            // Refresh3DSrolls with DressTops moves the camera in and hides the arrows. The first
            // BackToLastMenu only moves the camera out and stays on SelectModels, which brings the
            // arrows back.
            game.Run("send ScriptsHolder ResetSelection", "send ScriptsHolder ShowMenu @Canvas/SelectModels", "send ScriptsHolder Refresh3DSrolls DressTops");
            Assert.True(cam.moveIn);
            Assert.False(Active(Arrows));
            game.Run("send ScriptsHolder BackToLastMenu");
            Assert.True(cam.moveOut);
            Assert.Equal("SelectModels", Game.MenuName);
            Assert.True(Active(Arrows));
            // GameSettings opens over SelectModels, which keeps its IsOpen flag. Going back from
            // settings closes them and returns to SelectModels.
            game.Run("send ScriptsHolder ShowMenu @Canvas/GameSettings");
            Assert.True(Open("SelectModels"));
            game.Run("send ScriptsHolder BackToLastMenu");
            Assert.Equal("SelectModels", Game.MenuName);
            Assert.False(Open("GameSettings"));
        }
    }

    [Fact]
    public void TheFirstMaterialMenuShowsTheTutorialOnceThenItself()
    {
        using (Game game = new Game())
        {
            // In a fresh folder the first request for EditMaterialDress shows TutorialPattern
            // instead. SetBackMenuForTutorial closes the tutorial and opens the material menu, and
            // the second request goes straight to that menu.
            game.Run("send ScriptsHolder ResetSelection", "send ScriptsHolder ShowMenu @Canvas/SelectModels", "send ScriptsHolder ShowMenu @Canvas/EditMaterialDress");
            Assert.Equal("TutorialPattern", Game.MenuName);
            game.Run("send ScriptsHolder SetBackMenuForTutorial");
            Assert.False(Open("TutorialPattern"));
            Assert.True(Open("EditMaterialDress"));
            game.Run("send ScriptsHolder BackToLastMenu", "send ScriptsHolder ShowMenu @Canvas/EditMaterialDress");
            Assert.Equal("EditMaterialDress", Game.MenuName);
        }
    }

    [Fact]
    public void AlertShowsTheMessageWithTheFacebookLogoOnlyForLogInAndOkFalseGoesBack()
    {
        using (Game game = new Game())
        {
            Text message = Game.Get<Text>("Canvas/Alert/Panel/Image/Message");
            // ShowAlert takes the message index. Index 0 is the Facebook log-in text, shown with
            // the logo and with the bottom bar hidden. Answering OK with False closes the alert
            // and shows MainMenu and the bottom bar again.
            game.Run("send ScriptsHolder ShowAlert 0");
            Assert.True(Open("Alert"));
            Assert.Equal("Log in to Facebook to share your design.", message.text);
            Assert.True(Active("Canvas/Alert/Panel/FacebookImage"));
            Assert.False(Active(Bottom));
            game.Run("send ScriptsHolder AlertClickOk False");
            Assert.False(Open("Alert"));
            Assert.True(Open("MainMenu"));
            Assert.True(Active(Bottom));
            // Index 4 is the unlock-all question, which comes without the Facebook logo.
            game.Run("send ScriptsHolder ShowAlert 4");
            Assert.Equal("Unlock all dress parts and decorations?", message.text);
            Assert.False(Active("Canvas/Alert/Panel/FacebookImage"));
        }
    }

    [Fact]
    public void PopupShowsItsMessageAndClosesAfterThreeSeconds()
    {
        using (Game game = new Game())
        {
            game.Run("send ScriptsHolder ShowMessageOnPopup 5");
            Assert.Equal("Your design has been saved.", Game.Get<Text>("Canvas/Popup/Holder/Background/Image/Message").text);
            // At the 60 fps clock the FPS test expects, 170 frames is about 2.83 s and 190 frames
            // about 3.17 s. The popup is therefore open just before three seconds and closed just
            // after.
            game.Frames(170);
            Assert.True(Open("Popup"));
            game.Frames(20);
            Assert.False(Open("Popup"));
        }
    }

    [Fact]
    public void RussianLocalizesTheMenusAndEnglishComesBack()
    {
        using (Game game = new Game())
        {
            LanguageManager lang = Game.Get<LanguageManager>("ScriptsHolder");
            Text load = Game.Get<Text>("Canvas/MainMenu/LoadBtn/Text");
            Image flag = Game.Get<Image>("Canvas/GameSettings/SettingPanel/LangBox/Language/Image");
            // Russian labels are drawn with fallBackFont, and the message list is replaced too.
            // Index 5 is the save confirmation.
            game.Run("send ScriptsHolder ClickOnLanguage Russian");
            Assert.Equal("Загрузить", load.text);
            Assert.Equal(lang.fallBackFont, load.font);
            Assert.Equal("Войти", Game.Get<Text>("Canvas/MainMenu/LogIn/Text").text);
            Assert.Equal("FlagRussian", flag.sprite.name);
            Assert.Equal("Ваш дизайн сохранён.", lang.listOfMessages[5]);
            game.Run("send ScriptsHolder ClickOnLanguage UnitedKingdom");
            Assert.Equal("Load", load.text);
            // Returning to UnitedKingdom brings back regularFont as well as the English text and
            // flag.
            Assert.Equal(lang.regularFont, load.font);
            Assert.Equal("FlagUnitedKingdom", flag.sprite.name);
        }
    }

    [Fact]
    public void EveryFlagInTheSettingsLoadsItsLanguageFile()
    {
        using (Game game = new Game())
        {
            LanguageManager lang = Game.Get<LanguageManager>("ScriptsHolder");
            // dicDugmeJezik maps each flag name to the suffix of its Language<suffix>.xml file.
            // Entries follow the order of the file's xml elements: index 0 is the Load button, 12
            // the settings title and 17 message 5.
            foreach (string flag in lang.dicDugmeJezik.Keys)
            {
                string[] entries = XElement.Load(Path.Combine(Application.dataPath, "Resources/XML/Language/Language" + lang.dicDugmeJezik[flag] + ".xml")).Elements("xml")
                    .Select(e => flag == "SaudiArabia" ? ArabicFixer.Fix(e.Value, false, false) : e.Value).ToArray();
                game.Run("send ScriptsHolder ClickOnLanguage " + flag);
                Assert.Equal(entries[0], Game.Get<Text>("Canvas/MainMenu/LoadBtn/Text").text);
                Assert.Equal(entries[12], Game.Get<Text>("Canvas/GameSettings/SettingPanel/Title").text);
                Assert.Equal(entries[17], lang.listOfMessages[5]);
                Assert.Equal("Flag" + flag, Game.Get<Image>("Canvas/GameSettings/SettingPanel/LangBox/Language/Image").sprite.name);
            }
        }
    }

    [Fact]
    public void EnableSoundAndMusicFlipTheirPrefsAndSprites()
    {
        using (Game game = new Game())
        {
            Image sound = Game.Get<Image>("Canvas/GameSettings/SettingPanel/SoundBtn/Sound");
            Assert.Equal("SoundOff", sound.sprite.name);
            // Both settings start off. Each EnableSound call flips the sound pref and sprite, so
            // one call gives "true" and SoundOn, and a second gives "false" and SoundOff. The
            // single EnableMusic call gives "true" and MusicOn.
            game.Run("send ScriptsHolder EnableSound");
            Assert.Equal("true", PlayerPrefs.GetString("sound"));
            Assert.Equal("SoundOn", sound.sprite.name);
            game.Run("send ScriptsHolder EnableSound", "send ScriptsHolder EnableMusic");
            Assert.Equal("false", PlayerPrefs.GetString("sound"));
            Assert.Equal("SoundOff", sound.sprite.name);
            Assert.Equal("true", PlayerPrefs.GetString("music"));
            Assert.Equal("MusicOn", Game.Get<Image>("Canvas/GameSettings/SettingPanel/MusicBtn/Sound").sprite.name);
        }
    }

    [Fact]
    public void FpsTextShowsTheClocksRateInGreenEveryHalfSecondAndDebugModeShowsTheIds()
    {
        using (Game game = new Game())
        {
            Text fps = Game.Get<Text>("Canvas/FPS");
            // Nothing is written after 25 frames. At 60 fps a half-second update falls at frame
            // 30, so by frame 35 the text reads the rate in green while the FPS object stays
            // inactive.
            game.Frames(25);
            Assert.Equal("", fps.text);
            game.Frames(10);
            Assert.Equal("60.00 ", fps.text);
            Assert.Equal(Color.green, fps.color);
            Assert.False(Active("Canvas/FPS"));
            MenuMenager menus = Game.Get<MenuMenager>("ScriptsHolder");
            // DEBUG_MODE is set on the component directly, not through a command. One frame later
            // the FPS text and the ID labels on the scroll items show, and clearing the flag hides
            // the labels after another frame.
            menus.DEBUG_MODE = true;
            game.Frames();
            Assert.True(Active("Canvas/FPS"));
            Assert.True(Active("3DScroll/ScrollHolder/DressPart_0/ID"));
            menus.DEBUG_MODE = false;
            game.Frames();
            Assert.False(Active("3DScroll/ScrollHolder/DressPart_0/ID"));
        }
    }

    [Fact]
    public void CameraGetsADepthTextureAndMenusHideOrRemoveThemselves()
    {
        using (Game game = new Game())
        {
            Assert.Equal(DepthTextureMode.Depth, Game.Get<Camera>("3dScene/CameraHolder/3DCamera").depthTextureMode);
            // ResetObject hides TextShare at once. CopyMenu is checked for only after a frame,
            // because Unity destroys objects at the end of the frame.
            game.Run("send Canvas/TextShare ResetObject", "send Canvas/CopyMenu Destroy");
            Assert.False(Active("Canvas/TextShare"));
            game.Frames();
            Assert.Null(Game.Find("Canvas/CopyMenu"));
        }
    }
}
