/*
 * Checks the screen capture used for sharing, Facebook log-in and posting, handing pictures to the
 * Android activity, rating the app, in-app purchase and CMS messaging. Outcomes are read from
 * recorded state: FB keeps the last graph query, method and form, and EngineHost keeps native
 * calls and log lines. Capture must run before any share, because it writes the two share pictures
 * into the game folder that the share commands then pass on. RunUntil steps frames while waiting
 * for work that finishes outside the frame loop, such as the loopback HTTP exchange in the rating
 * test.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// Prefix of every call the game makes to the Android activity, as EngineHost records it.
    /// </summary>
    const string Activity = "Android: com.unity3d.player.UnityPlayer.currentActivity.";
    const string Capture = "send ScriptsHolder GetCurrentScreen";
    const string Field = "Canvas/TextShare/Holder/InputField";

    static string Say(string path)
    {
        return Game.Get<Text>(path).text;
    }

    /// <summary>
    /// LoadImage resizes the 2x2 texture to the image, so the returned size is the file's own width
    /// and height.
    /// </summary>
    static (int, int) Size(string file)
    {
        Texture2D t = new Texture2D(2, 2);
        t.LoadImage(File.ReadAllBytes(file));
        return (t.width, t.height);
    }

    /// <summary>
    /// Steps one frame and sleeps 10 ms per round, for at most 500 rounds, about five seconds of
    /// sleep. It does not fail on its own, so callers assert afterward.
    /// </summary>
    static void RunUntil(Game game, Func<bool> done)
    {
        for (int i = 0; i < 500 && !done(); i++)
        {
            game.Frames();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void SharingCapturesTheScreenWithTheWatermarkAndOpensTheSharePicture()
    {
        using (Game game = new Game())
        {
            game.Run(Capture);
            // On the capture frame the watermark is shown and the bottom bar hidden.
            Assert.True(Game.Find("Canvas/WaterMark").activeSelf);
            Assert.False(Game.Find("Canvas/OtherPartsOfMenu/BottomMenu").activeSelf);
            game.Frames();
            RectTransform paspartu = Game.Get<RectTransform>("Canvas/WaterMark/Paspartu");
            // One frame later the Paspartu anchors narrow the watermark's vertical range to
            // between 0.21875 and 0.78125.
            Assert.Equal(new Vector2(0, 0.21875f), paspartu.anchorMin);
            Assert.Equal(new Vector2(1, 0.78125f), paspartu.anchorMax);
            // Three frames later the anchors are back at zero, the watermark is hidden and
            // SharePicture is open. Two pictures have been saved: a 720 square and a 720 by 1280
            // one.
            game.Frames(3);
            Assert.Equal(Vector2.zero, paspartu.anchorMin);
            Assert.False(Game.Find("Canvas/WaterMark").activeSelf);
            Assert.Equal("SharePicture", Game.MenuName);
            Assert.Equal((720, 720), Size(Path.Combine(game.dir, "SaveForShareInstagram.png")));
            Assert.Equal((720, 1280), Size(Path.Combine(game.dir, "SaveForShareFacebookTwiter.png")));
            ModelMenager model = Game.Get<ModelMenager>("ScriptsHolder");
            // The share screen shows the same texture objects that ModelMenager holds, not copies
            // loaded from disk.
            Assert.Same(model.texForShareInstagram, Game.Get<Image>("Canvas/SharePicture/Holder/ImageForInstagram").sprite.texture);
            Assert.Same(model.texForShareFace, Game.Get<Image>("Canvas/SharePicture/Holder/ImageForFaceTwitter").sprite.texture);
        }
    }

    [Fact]
    public void FacebookShareLogsInFirstThenPostsThePictureWithTheMessage()
    {
        using (Game game = new Game())
        {
            // Clearing the last form ensures that the assertions below see only this test's post.
            FB.lastForm = null;
            game.Run(Capture, "frames 4", "send " + Field + " set_text old", "send ScriptsHolder ShareTo ShareToFacebook");
            // Choosing Facebook clears the text field and sets its placeholder to "...".
            Assert.Equal("", Game.Get<InputField>(Field).text);
            Assert.Equal("...", Say(Field + "/Placeholder"));
            // SharePost while logged out logs in first, then posts the tall picture to me/photos.
            // The field text goes in as the message and the saved file's bytes as the photo.
            game.Run("send ScriptsHolder ShowMenu @Canvas/TextShare", "send " + Field + " set_text My dress", "send ScriptsHolder SharePost");
            Assert.True(FB.IsLoggedIn);
            Assert.Equal("me/photos", FB.lastQuery);
            Assert.Equal(HttpMethod.POST, FB.lastMethod);
            Assert.Equal("My dress", FB.lastForm.fields["message"]);
            Assert.Equal(File.ReadAllBytes(Path.Combine(game.dir, "SaveForShareFacebookTwiter.png")), FB.lastForm.binaryData["photo"]);
            Assert.Equal("Your picture has been posted.", Say("Canvas/Popup/Holder/Background/Image/Message"));

            FB.LogOut();
            // Uploading directly while logged out is expected only to log the not-logged-in error.
            game.Run("send ScriptsHolder UploadPhotoOnFacebook");
            Assert.Contains("result.Error: Not logged in", EngineHost.log);

            // A share whose log-in is cancelled posts nothing at the next log-in.
            FB.lastForm = null;
            FB.cancelLogin = true;
            game.Run("send ScriptsHolder ShowMenu @Canvas/TextShare", "send ScriptsHolder SharePost");
            FB.cancelLogin = false;
            // After the cancelled share, a plain log-in must not send the post that was pending.
            game.Run("send ScriptsHolder FacebookLogin");
            Assert.True(FB.IsLoggedIn);
            Assert.Null(FB.lastForm);
        }
    }

    [Fact]
    public void InstagramAndOtherTargetsHandTheSavedPictureToTheAndroidActivity()
    {
        using (Game game = new Game())
        {
            game.Run(Capture, "frames 4", "send ScriptsHolder ShareTo ShareToInstagram");
            // Instagram gets the square picture with an empty text. Twitter gets the tall picture
            // with the field text. Both paths lie in the game folder.
            Assert.Contains(Activity + "ShareToInstagram(\"" + game.dir + "/SaveForShareInstagram.png\", \"\")", EngineHost.nativeCalls);
            game.Run("send ScriptsHolder ShareTo ShareToTwitter", "send ScriptsHolder ShowMenu @Canvas/TextShare", "send " + Field + " set_text Look",
                "send ScriptsHolder SharePost");
            Assert.Contains(Activity + "ShareToTwitter(\"" + game.dir + "/SaveForShareFacebookTwiter.png\", \"Look\")", EngineHost.nativeCalls);
        }
    }

    [Fact]
    public void LogInButtonLogsInAndOutOfFacebook()
    {
        using (Game game = new Game())
        {
            Assert.Equal("Log in", Say("Canvas/MainMenu/LogIn/Text"));
            // UserLogin toggles. The first press logs in, stores "true", hides the Facebook price,
            // switches both buttons to Log out and shows the popup.
            game.Run("send ScriptsHolder UserLogin");
            Assert.True(FB.IsLoggedIn);
            Assert.Equal("true", PlayerPrefs.GetString("FacebookLoged"));
            Assert.False(Game.Find("Canvas/MainMenu/LogIn/PriceFacebook").activeSelf);
            Assert.Equal("Log out", Say("Canvas/MainMenu/LogIn/Text"));
            Assert.Equal("Log out", Say("Canvas/GameSettings/SettingPanel/LogIn/Text"));
            Assert.Equal("You are logged in to Facebook.", Say("Canvas/Popup/Holder/Background/Image/Message"));

            // The second press logs out, stores "false" and sets the user back to guest.
            game.Run("send ScriptsHolder UserLogin");
            Assert.False(FB.IsLoggedIn);
            Assert.Equal("false", PlayerPrefs.GetString("FacebookLoged"));
            Assert.Equal("guest", PlayerPrefs.GetString("user"));
            Assert.Equal("Log in", Say("Canvas/MainMenu/LogIn/Text"));
            Assert.Equal("Log in", Say("Canvas/GameSettings/SettingPanel/LogIn/Text"));

            // AutoLogin logs in again without a press.
            game.Run("send ScriptsHolder AutoLogin");
            Assert.True(FB.IsLoggedIn);
            Assert.Equal("Log out", Say("Canvas/MainMenu/LogIn/Text"));
        }
    }

    [Fact]
    public void ALanguageChangeWhileLoggedInKeepsTheLogOutLabelSoTheNextPressLogsOut()
    {
        using (Game game = new Game())
        {
            game.Run("send ScriptsHolder UserLogin", "send ScriptsHolder ClickOnLanguage Russian");
            // While logged in, a language change shows that language's logOut text on both
            // buttons. The next press still logs out.
            string logOut = Game.Get<LanguageManager>("ScriptsHolder").logOut;
            Assert.NotEqual("Log out", logOut);
            Assert.Equal(logOut, Say("Canvas/MainMenu/LogIn/Text"));
            Assert.Equal(logOut, Say("Canvas/GameSettings/SettingPanel/LogIn/Text"));
            game.Run("send ScriptsHolder UserLogin");
            Assert.False(FB.IsLoggedIn);
        }
    }

    [Fact]
    public void FacebookLoginAlertWaitsForAPlainMenuAndItsOkLogsIn()
    {
        using (Game game = new Game())
        {
            // The log-in alert is expected to stay away while MainMenu is open. It appears once
            // SelectModels is shown.
            game.Run("send ScriptsHolder ShowFacebookLoginMessage", "frames 30");
            Assert.Equal("MainMenu", Game.MenuName);
            game.Run("send ScriptsHolder ShowMenu @Canvas/SelectModels", "frames 30");
            Assert.Equal("Alert", Game.MenuName);
            Assert.True(Game.Find("Canvas/Alert/Panel/FacebookImage").activeSelf);
            Assert.Equal("Log in to Facebook to share your design.", Say("Canvas/Alert/Panel/Image/Message"));
            // OK with True logs in, updates the main menu button and returns to SelectModels.
            game.Run("send ScriptsHolder AlertClickOk True");
            Assert.True(FB.IsLoggedIn);
            Assert.Equal("Log out", Say("Canvas/MainMenu/LogIn/Text"));
            Assert.Equal("SelectModels", Game.MenuName);
        }
    }

    [Fact]
    public void RateAppOpensTheStorePageWhenItAnswersAndOnlyLogsTheErrorWhenNot()
    {
        // The configured store URL is saved here and restored in finally, since it is a static
        // that later tests read.
        string setting = GlobalVariables.rateUrlANDROID;
        // Port 0 lets the system pick a free loopback port, which then goes into the URL.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/store";
        // Accepts a single connection, reads at least one byte of the request, and answers 200
        // with the 4-byte body "rate" that Content-Length declares.
        Task.Run(() =>
        {
            using (TcpClient client = server.AcceptTcpClient())
            using (NetworkStream s = client.GetStream())
            {
                s.ReadAtLeast(new byte[4096], 1);
                byte[] page = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 4\r\nConnection: close\r\n\r\nrate");
                s.Write(page, 0, page.Length);
            }
        });
        try
        {
            using (Game game = new Game())
            {
                GlobalVariables.rateUrlANDROID = url;
                game.Run("send ScriptsHolder RateApp");
                // The game is expected to open the URL only once the page has answered.
                RunUntil(game, () => EngineHost.nativeCalls.Contains("Application.OpenURL " + url));
                Assert.Contains("Application.OpenURL " + url, EngineHost.nativeCalls);

                // With the listener stopped, the next request cannot connect. Native calls are
                // cleared first, so Empty checks only the second attempt, which must log a "WWW
                // Error: " line and open nothing.
                server.Stop();
                EngineHost.nativeCalls.Clear();
                game.Run("send ScriptsHolder RateApp");
                RunUntil(game, () => EngineHost.log.Exists(l => l.StartsWith("WWW Error: ")));
                Assert.Contains(EngineHost.log, l => l.StartsWith("WWW Error: "));
                Assert.Empty(EngineHost.nativeCalls);
            }
        }
        finally
        {
            server.Stop();
            GlobalVariables.rateUrlANDROID = setting;
        }
    }

    [Fact]
    public void UnlockAllAsksTheStoreWhichAnswersUnpaid()
    {
        using (Game game = new Game())
        {
            // Clearing the last message ensures that the check below sees only this request.
            ZenvirixInAppBinding.lastMessage = null;
            game.Run("send ScriptsHolder ShowAlert 4");
            // OK on alert 4 sends "unlockAll" to the store binding. No purchase is reported back,
            // so the UnlockAll pref stays unset and the game returns to MainMenu.
            game.Run("send ScriptsHolder AlertClickOk True", "frames 60");
            Assert.Equal("unlockAll", ZenvirixInAppBinding.lastMessage);
            Assert.False(PlayerPrefs.HasKey("UnlockAll"));
            Assert.Equal("MainMenu", Game.MenuName);
        }
    }

    [Fact]
    public void ASaleReportedByTheStoreUnlocksAllAndItsPriceIsShown()
    {
        using (Game game = new Game())
        {
            GlobalVariables.unlockAll = false;
            // the test acts as a store that sold
            Game.Get<ZenvirixCMS>("ZenvirixCMS").InAppPurchased("unlockAll");
            Assert.Equal("true", PlayerPrefs.GetString("UnlockAll"));
            Assert.True(GlobalVariables.unlockAll);
            // The message is split at '#': "unlockAll#2.99$" gives the price "2.99$". That price
            // is kept on the component and shown on the bottom bar.
            game.Run("send ZenvirixCMS PriceInApp unlockAll#2.99$");
            Assert.Equal("2.99$", Game.Get<ZenvirixCMS>("ZenvirixCMS").price);
            Assert.Equal("2.99$", Say("Canvas/OtherPartsOfMenu/BottomMenu/UnlockAllIOS/Price/Text"));
        }
    }

    [Fact]
    public void CmsCallsReachTheAndroidActivity()
    {
        using (Game game = new Game())
        {
            // ShowAdd with Exit reaches the activity as startAction("Exit").
            game.Run("send ScriptsHolder ShowAdd Exit", "send ZenvirixCMS ShowBanner Banner", "send ZenvirixCMS HideBanner",
                "send ZenvirixCMS GetCurrentTimeFromServer", "send ZenvirixCMS IsActionLoaded Exit");
            Game.Get<ZenvirixCMS>("ZenvirixCMS").GetValueFromServer("Rewards", "dailyReward");
#pragma warning disable CS0612
            // The two ints arrive at the activity as the quoted strings "3" and "4".
            Game.Get<ZenvirixCMS>("ZenvirixCMS").GetValueFromServerWithValues(3, 4);
#pragma warning restore CS0612
            foreach (string call in new[] { "getNativeId()", "startAction(\"Exit\")", "showBanner(\"Banner\")", "hideBanner()", "getCurrentTimeFromServer()",
                "isActionLoaded(\"Exit\")", "getValue(\"Rewards\", \"dailyReward\")", "getValueFromServer(\"3\", \"4\")" })
            {
                Assert.Contains(Activity + call, EngineHost.nativeCalls);
            }
        }
    }

    [Fact]
    public void AndroidMessagesAreTakenAndLogged()
    {
        using (Game game = new Game())
        {
            // Both flags are cleared first, so true afterward proves the messages set them.
            ZenvirixCMS.cmsReady = ZenvirixCMS.bannerReady = false;
            // Multi-part messages are split at '#'. The time string is read day first, as the
            // expected DateTime shows.
            game.Run("send ZenvirixCMS onCMSReady true", "send ZenvirixCMS BannerAlert Ready", "send ZenvirixCMS ValueFromServer Rewards#dailyReward#5",
                "send ZenvirixCMS CurrentTime 01.02.2020 10:30:00", "send ZenvirixCMS isActionLoadedResult NotReady#Exit", "send ZenvirixCMS RewardFinished 10");
            Assert.True(ZenvirixCMS.cmsReady);
            Assert.True(ZenvirixCMS.bannerReady);
            foreach (string line in new[] { "CMS je inicijalizovan :)", "Banner ready!", "Procitana vrednost za option:Rewards i field:dailyReward sa servera je: 5",
                "Trenutno vreme na serveru je: " + new DateTime(2020, 2, 1, 10, 30, 0), "Action sa imenom: Exit nije dostupan", "Reward finnished Nagrade : 10" })
            {
                Assert.Contains(line, EngineHost.log);
            }
            // A false onCMSReady clears the ready flag again.
            game.Run("send ZenvirixCMS onCMSReady false");
            Assert.False(ZenvirixCMS.cmsReady);
        }
    }

    [Fact]
    public void WhileTheCmsHasTurnedInteractionOffTapsAndKeysAreIgnored()
    {
        using (Game game = new Game())
        {
            string exit = Activity + "startAction(\"Exit\")";
            string tap = "tap 3dScene/Model/RotationHolder/Dress/DressBottoms/BottomA";
            ScrollMenager scroll = Game.Get<ScrollMenager>("3DScroll/ScrollHolder");
            // While interaction is off, Escape on MainMenu does not ask for the Exit action. Once
            // it is back on, it does.
            game.Run("send ZenvirixCMS TurnOffUserInteraction", "key Escape");
            Assert.DoesNotContain(exit, EngineHost.nativeCalls);
            game.Run("send ZenvirixCMS TurnOnUserInteraction", "key Escape");
            Assert.Contains(exit, EngineHost.nativeCalls);

            // A tap on the bottom while interaction is off leaves the scroll closed. The same tap
            // after turning it on opens it.
            game.Run("send ScriptsHolder ResetSelection", "send ScriptsHolder ShowMenu @Canvas/SelectModels", "frames 60", "send ZenvirixCMS TurnOffUserInteraction", tap, "frames 30");
            Assert.False(scroll.scrollOpen);
            game.Run("send ZenvirixCMS TurnOnUserInteraction", tap, "frames 30");
            Assert.True(scroll.scrollOpen);
        }
    }
}
