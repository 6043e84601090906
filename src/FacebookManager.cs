/*
 * Runs Facebook SDK start-up, login and logout, the login button's label, photo posting and
 * hand-off of other shares to the Android activity, on an object kept across scenes. PlayerPrefs
 * key "FacebookLoged" holds the login state, and SetLoginButtonText turns it into the button
 * label. UserLogin then decides between login and logout by comparing that label with the
 * localized login string. AutoLogin waits for initialization through callLogin. When a share needs
 * a login first, the share flag makes LoginCallback upload once the login succeeds. ShowLogIn
 * polls the menus every frame and raises alert 0 after a 0.2-second stretch with no blocking menu.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class FacebookManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Awake from FB.IsLoggedIn; login and logout in this class do not update it.
    /// </summary>
    public static bool logedIn = false;
    private LanguageManager languageManagerSrpit;

    public string shareTo;
    public GameObject priceFacebook;

    bool isAlreadyCallGetPermisson;

    /// <summary>
    /// Set by SharePost when a login must happen before uploading; LoginCallback reads it and
    /// resets it to false on error, cancel and success alike.
    /// </summary>
    bool share;

    /// <summary>
    /// OnInitComplete sets isInit; an AutoLogin call made before that sets callLogin, and
    /// OnInitComplete then runs UserLogin.
    /// </summary>
    private bool isInit;
    private bool callLogin;

    private MenuMenager menuManagerScript;

    /// <summary>
    /// Loop flag for ShowLogIn; only SetStopDailyRewords clears it, through the delayed Invoke.
    /// </summary>
    bool stopDailyAwards = true;

    /// <summary>
    /// Does nothing when no "Canvas" object exists; it relies on languageManagerSrpit, which Start
    /// assigns just before calling it.
    /// </summary>
    public void SetLoginButtonText()
    {
		GameObject canvas = GameObject.Find ("Canvas");

        if (canvas != null)
        {

            // GetString returns an empty string for a missing key, so a player who has never
            // logged in gets the login label.
            if (PlayerPrefs.GetString("FacebookLoged") == "true")
            {
                languageManagerSrpit.logInLogOutObj.text = languageManagerSrpit.logOut;
                languageManagerSrpit.logInLogOut1Obj.text = languageManagerSrpit.logOut;
            }
            else
            {
                languageManagerSrpit.logInLogOutObj.text = languageManagerSrpit.logIn;
                languageManagerSrpit.logInLogOut1Obj.text = languageManagerSrpit.logIn;
            }
        }

    }

    void Awake()
    {
        // Keeps this object, and the LanguageManager read from it, alive across scene loads.
        DontDestroyOnLoad(gameObject);

        FB.Init(OnInitComplete, OnHideUnity);

        if (FB.IsLoggedIn)
        {
            logedIn = true;
        }
        else
        {
            logedIn = false;
        }

        Debug.Log("logedIn: " + logedIn);
    }

    void Start()
    {
        menuManagerScript = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();
        languageManagerSrpit = gameObject.GetComponent<LanguageManager>();
        SetLoginButtonText();


    }

    void OnInitComplete()
    {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

        isInit = true;
        if (callLogin)
        {
            UserLogin();
        }
    }


    private void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game showing? " + isGameShown);
    }

    /// <summary>
    /// Starts the named coroutine after the given delay in seconds.
    /// </summary>
    private IEnumerator WaitAndForSecends(float numOfSeconds, string nameOfCorutine)
    {
        yield return new WaitForSeconds(numOfSeconds);
        StartCoroutine(nameOfCorutine);
    }

    public void ShowFacebookLoginMessage()
    {
        stopDailyAwards = true;
        StartCoroutine("ShowLogIn");
    }

    private IEnumerator ShowLogIn()
    {
        // Every frame a blocking menu or queued texture work cancels any pending
        // SetStopDailyRewords; otherwise a call 0.2 seconds later is scheduled. Example: 0.1
        // seconds on another menu, then "Alert" cancels it; after 0.2 uninterrupted seconds the
        // flag clears and alert 0 is shown.
        while (stopDailyAwards)
        {
            Menu currentMenu = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().CurrentMenu;
            if (currentMenu.name == "GameSettings" || currentMenu.name == "Load" || currentMenu.name == "TextShare" || currentMenu.name == "Alert"
                || currentMenu.name == "SharePicture" || currentMenu.name == "MainMenu" || GameObject.Find("ScriptsHolder").GetComponent<MaterialMenager>().listForGenerateTextures.Count > 0)
            {
                stopDailyAwards = true;
                CancelInvoke("SetStopDailyRewords");
            }
            else
            {
                Invoke("SetStopDailyRewords", 0.2f);
            }
            yield return new WaitForEndOfFrame();
        }
        menuManagerScript.ShowAlert(0);
    }


    public void SetStopDailyRewords()
    {
        stopDailyAwards = false;
    }

    public void FacebookLogin()
    {
        // Asks for the publish_actions permission; the outcome goes to LoginCallback.
        FB.LogInWithPublishPermissions(new List<string>() { "publish_actions" }, LoginCallback);
    }

    public void AutoLogin()
    {
        if (isInit)
        {
            UserLogin();
        }
        else
        {
            callLogin = true;
        }

    }

    public void SetLogedIn()
    {
        SetLoginButtonText();
        GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().ShowMessageOnPopup(1);
    }

    public void UserLogin()
    {
        // The visible label picks the action: the login string means log in, anything else logs
        // out; a successful login refreshes the label again through SetLogedIn.
        if (languageManagerSrpit.logInLogOutObj.text == languageManagerSrpit.logIn)
        {
            FacebookLogin();
        }
        else
        {
            UserLogOut();
        }
        SetLoginButtonText();
    }

    public void UserLogOut()
    {
        FB.LogOut();
        // Logout stores "false" and resets the stored user to "guest".
        PlayerPrefs.SetString("FacebookLoged", "false");
        PlayerPrefs.SetString("user", "guest");
        SetLoginButtonText();
    }



    void LoginCallback(ILoginResult result)
    {
        Debug.Log("LoginCallback");
        // Error and cancellation both drop a pending share; only a successful login stores the
        // state, updates the button and popup, and may upload.
        if (result.Error != null)
        {
            Debug.Log("Login error: " + result.Error.ToString());
            share = false;
        }
        else if (!FB.IsLoggedIn)
        {
            Debug.Log("Login canceled by user");
            share = false;
        }
        else
        {
            PlayerPrefs.SetString("FacebookLoged", "true");

            if (PlayerPrefs.HasKey("FacebookLoged"))
            {
                priceFacebook.SetActive(false);
            }
            SetLogedIn();
            Debug.Log("Login results: " + result.ToString());
            if (share)
            {
                // Resumes the share that SharePost deferred until after login.
                UploadPhotoOnFacebook();
            }
            share = false;
        }
    }

    /// <summary>
    /// Encodes ModelMenager.texForShareFace to PNG and posts it to "me/photos" as a multipart form,
    /// with the TextShare input text as "message"; PhotoCallback shows popup 2 on success.
    /// </summary>
    public void UploadPhotoOnFacebook()
    {
        Debug.Log("UploadPhotoOnFacebook");
        Texture2D tex = GameObject.Find("ScriptsHolder").GetComponent<ModelMenager>().texForShareFace;

        byte[] screenshotBytes = tex.EncodeToPNG();

        if (tex == null)
        {
            Debug.Log("Textura je prazna");
        }
        else
        {
            Debug.Log("Textura je velika:" + screenshotBytes.Length);
        }

        var wwwForm = new WWWForm();
        wwwForm.AddBinaryData("photo", screenshotBytes, "screenshoot.png");

        string msg = GameObject.Find("Canvas").transform.Find("TextShare").Find("Holder").Find("InputField").Find("Text").GetComponent<Text>().text;
        wwwForm.AddField("message", msg);

        FB.API("me/photos", HttpMethod.POST, PhotoCallback, wwwForm);
    }

    public void PhotoCallback(IGraphResult result)
    {
        if (result.Error == null)
        {
            menuManagerScript.ShowMessageOnPopup(2);
        }
        else
        {
            Debug.Log("result.Error: " + result.Error.ToString());
        }
        Debug.Log("PhotoCallback : " + result.ToString());
    }

    public void ShareTo(string type)
    {
        shareTo = type;

        GameObject placeholder = GameObject.Find("Canvas").transform.Find("TextShare").Find("Holder").Find("InputField").Find("Placeholder").gameObject;

        // The Instagram target skips the message step and shares at once; other targets clear the
        // input field and put "..." in its placeholder.
        if (type == "ShareToInstagram")
        {
            SharePost();
        }
        else
        {
            placeholder.GetComponent<Text>().text = "...";
            placeholder.transform.parent.GetComponent<InputField>().text = string.Empty;
        }
    }

    public void SharePost()
    {
        // Leaves the share menu before the upload or native hand-off starts.
        menuManagerScript.BackToLastMenu();

        if (shareTo == "ShareToFacebook")
        {
            if (FB.IsLoggedIn)
            {
                UploadPhotoOnFacebook();
            }
            else
            {
                share = true;
                FacebookLogin();
            }
        }
        else
        {
            Debug.Log("ShareTo: " + shareTo);

            // Other targets call a Java method on the current Android activity whose name is the
            // shareTo string, passing a saved image path and the message; Instagram gets its own
            // file and an empty message.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    if (shareTo == "ShareToInstagram")
                    {
                        jo.Call(shareTo, Parser.GetDataPath(false) + "/SaveForShareInstagram.png", string.Empty);
                    }
                    else
                    {
                        string txt = GameObject.Find("Canvas").transform.Find("TextShare").Find("Holder").Find("InputField").Find("Text").GetComponent<Text>().text;
                        jo.Call(shareTo, Parser.GetDataPath(false) + "/SaveForShareFacebookTwiter.png", txt);
                    }
                }
            }
        }
    }
}
