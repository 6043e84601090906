/*
 * Bridges the Unity game and its Android activity for banners, actions, server values, server time
 * and in-app purchases. Each outgoing method logs a status line, looks up the current activity
 * through com.unity3d.player.UnityPlayer and calls a Java method on it by name; if anything
 * throws, it logs a fixed error. The string-taking handlers parse replies, mostly fields split on
 * '#', into statusText and a few static flags. Instance finds and caches a scene object of this
 * type. Awake names that object after the class and can keep it alive across scene loads, and
 * Start asks the activity for its native id.
 */
using UnityEngine;
using System;

/// <summary>
/// Makes Unity keep an Input component on the same object.
/// </summary>
[RequireComponent(typeof(Input))]
public class ZenvirixCMS : MonoBehaviour
{
    /// <summary>
    /// Holds the result of the scene search in Instance, and stays null until Instance is read
    /// while such an object exists.
    /// </summary>
    private static ZenvirixCMS instance = null;
    public static ZenvirixCMS Instance
    {
        get
        {
            // The scene is searched only while nothing is cached. Instance returns null if the
            // scene holds no object of this type.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ZenvirixCMS)) as ZenvirixCMS;
            }
            return instance;
        }
    }

    /// <summary>
    /// Read once in Awake, so changing it later has no effect on this object.
    /// </summary>
    public bool transferObjectsBetweenScenes = true;

    /// <summary>
    /// Last status message; each handler and call overwrites it and then logs it.
    /// </summary>
    string statusText;

    /// <summary>
    /// Price shown for the unlockAll purchase until PriceInApp replaces it.
    /// </summary>
    public string price = "4.99$";

    private void Awake()
    {
        // Renames the object to its class name, whatever it was called in the scene.
        gameObject.name = GetType().Name;

        if (transferObjectsBetweenScenes)
        {
            // Keeps the object, and this component with it, when later scenes load.
            DontDestroyOnLoad(this.gameObject);
        }
    }

    /// <summary>
    /// Set only by the obsolete SetOptionID and SetFieldID, and read by the parameterless
    /// GetValueFromServer.
    /// </summary>
    private string optionID;
    private string fieldID;
    /// <summary>
    /// Static, so these flags outlive this instance and can be read without going through Instance.
    /// </summary>
    public static bool cmsReady = false;
    public static bool bannerReady = false;

    // Use this for initialization
    void Start()
    {
        // The request goes out on the first frame, and any failure is only logged.
        GetNativeID();
    }

    private void Logger(string text)
    {
        // Every status line reaches the Unity console through this method.
        Debug.Log(text);
    }

    private void onCMSReady(string msg)
    {
        // Only the exact strings "true" and "false" change cmsReady. Any other message leaves it
        // as it is and logs the previous status text again.
        switch (msg)
        {
            case "true":
                cmsReady = true;
                statusText = "CMS je inicijalizovan :)";
                break;
            case "false":
                statusText = "Doslo je do greske, CMS jos uvek nije inicijalizovan!";
                cmsReady = false;
                break;
        }
        Logger(statusText);
    }

    public void InAppPurchased(string message)
    {
        // Only "unlockAll" changes state; every other message passes through without effect.
        if (message == "RemoveAds")
        {
        }
        else if (message == "unlockAll")
        {
            Debug.Log("UNLOCK ALL");
            // Saves the unlock in PlayerPrefs under "UnlockAll", and sets the in-memory
            // GlobalVariables flag for the running session.
            PlayerPrefs.SetString("UnlockAll", "true");
            GlobalVariables.unlockAll = true;
        }
    }

    public void TurnOffUserInteraction()
    {
        Logger("TurnOffUserInteraction");
        // The log line is written before the Input call, so it appears even if that call throws.
        Input.TurnOffUserInteraction();
    }

    public void TurnOnUserInteraction()
    {
        Logger("TurnOnUserInteraction");
        Input.TurnOnUserInteraction();
    }

    private void ValueFromServer(string msg)
    {
        // Expects option#field#value, so "10#83#5" gives option 10, field 83 and value 5. Fewer
        // than three parts throws IndexOutOfRangeException, and extra parts are ignored.
        string[] array = msg.Split(new char[] { '#' });
        string option = array[0];
        string field = array[1];
        string value = array[2];
        statusText = "Procitana vrednost za option:" + option + " i field:" + field + " sa servera je: " + value;
        switch (field)
        {
            case "dailyReward":
                break;
            case "facebookPostReward":
                break;
            default:
                break;
        }
        Logger(statusText);
    }

    private void BannerAlert(string message)
    {
        // "Ready" sets the static bannerReady, and nothing in this class sets it back to false.
        // "Unavailable" only logs, and any other message logs the previous status text.
        switch (message)
        {
            case "Ready":
                statusText = "Banner ready!";
                ZenvirixCMS.bannerReady = true;
                break;
            case "Unavailable":
                statusText = "Banner unavailable!";
                break;
        }
        Logger(statusText);
    }

    private void RewardFinished(string amount)
    {
        string rewardText = string.Empty;
        // An empty amount logs the bare reward line with no amount part.
        if (amount != string.Empty)
        {
            rewardText = "Nagrade : " + amount;
        }
        statusText = "Reward finnished " + rewardText;
        Logger(statusText);
    }

    private void NativeAdsResults(string id)
    {
    }

    private void isActionLoadedResult(string fullMessage)
    {
        // Expects status#actionName, such as "Ready#menu"; a message without '#' throws when
        // array[1] is read. Unknown statuses log the previous statusText.
        string[] array = fullMessage.Split(new char[] { '#' });
        string status = array[0];
        string actionName = array[1];
        switch (status)
        {
            case "Ready":
                statusText = "Action sa imenom: " + actionName + " je dostupan";
                break;
            case "NotReady":
                statusText = "Action sa imenom: " + actionName + " nije dostupan";
                break;
        }
        Logger(statusText);
    }

    private void CurrentTime(string date)
    {
        // Accepts only day.month.year hour:minute:second, with two-digit fields, a four-digit year
        // and 24-hour time. Any other form throws FormatException, which nothing here catches. The
        // parsed value is then printed in the device's current culture.
        DateTime dateTime = DateTime.ParseExact(date, "dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        statusText = "Trenutno vreme na serveru je: " + dateTime.ToString();
        Logger(statusText);
    }

    public void ShowBanner(string actionName)
    {
        statusText = "Kliknut je ShowBanner";
        Logger(statusText);
        try
        {
            // Every outgoing call follows this pattern: get the UnityPlayer Java class, read its
            // static currentActivity and call a method on it by name. The using blocks free both
            // Java references afterwards, and the call returns nothing to the caller.
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    androidJavaObject.Call("showBanner", new object[]
					{
						actionName
					});
                }
            }
        }
        catch
        {
            // Any exception is swallowed after one log line, so callers never learn that the call
            // failed.
            Logger("Error Contacting Android!");
        }
    }

    public void HideBanner()
    {
        statusText = "Kliknut je HideBanner";
        Logger(statusText);
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Calls hideBanner with no arguments.
                    androidJavaObject.Call("hideBanner", new object[0]);
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    public void GetCurrentTimeFromServer()
    {
        statusText = "Kliknuto je GetCurrentTimeFromServer";
        Logger(statusText);
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Only sends the request; nothing in this method receives the time.
                    androidJavaObject.Call("getCurrentTimeFromServer", new object[0]);
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    public void StartCMSAction(string actionName)
    {
        statusText = "Kliknut je StartCMSAction za " + actionName;
        Logger(statusText);
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Passes the action name as the only argument to the Java method startAction.
                    androidJavaObject.Call("startAction", new object[]
					{
						actionName
					});
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    public void GetNativeID()
    {
        Logger("GetNativeID");
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Calls getNativeId with no arguments; Start runs this once per instance.
                    androidJavaObject.Call("getNativeId", new object[0]);
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    public void IsActionLoaded(string actionName)
    {
        // A null actionName throws NullReferenceException here, before the try block, so the
        // exception reaches the caller.
        statusText = "Kliknut je isActionLoaded za ID " + actionName.ToString();
        Logger(statusText);
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    androidJavaObject.Call("isActionLoaded", new object[]
					{
						actionName.ToString()
					});
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    public void GetValueFromServer(string optionName, string valueName)
    {
        // Both names must be non-null, because ToString on null throws outside the try block.
        statusText = "Kliknut je GetValueFromServer sa optionName-om: : " + optionName.ToString() + " valueName-om: " + valueName.ToString();
        Logger(statusText);
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // The Java method here is getValue, not the getValueFromServer used by the
                    // obsolete overloads.
                    androidJavaObject.Call("getValue", new object[]
					{
						optionName,
						valueName
					});
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    public void RemoveADs()
    {
    }

    [Obsolete]
    private void VideoADAlert(string message)
    {
        switch (message)
        {
            case "Ready":
                statusText = "VIDEO IS READY";
                break;
            case "NotReady":
                statusText = "VIDEO IS NOT READY";
                // The second assignment overwrites the first, so "NotReady" logs only the second
                // text.
                statusText = "Video nije dostupan";
                break;
            case "Started":
                statusText = "VIDEO AD STARTED";
                break;
            case "Ended":
                statusText = "VIDEO AD ENDED";
                break;
            case "Reward":
                statusText = "Dobio si nagradu od XXX coin-a";
                break;
        }
        Logger(statusText);
    }

    [Obsolete]
    private void InterstitialStatus(string fullMessage)
    {
        // Expects status#id; a message without '#' throws when array[1] is read.
        string[] array = fullMessage.Split(new char[] { '#' });
        string status = array[0];
        string id = array[1];
        switch (status)
        {
            case "Ready":
                statusText = "Interstitial sa ID-jem: " + id + " je dostupan";
                break;
            case "NotReady":
                statusText = "Interstitial sa ID-jem: " + id + " nije dostupan";
                break;
        }
        Logger(statusText);
    }

    [Obsolete]
    private void ReturnedValueFromServer(string msg)
    {
        // The field order here is value#option#field, unlike ValueFromServer's option#field#value.
        // For example, "7#10#83" selects the first inner case below.
        string[] array = msg.Split(new char[] { '#' });
        string value = array[0];
        string option = array[1];
        string field = array[2];
        // Only option 10 with field 83 or 102, and option 12 with field 100, set statusText;
        // nothing is logged in any case.
        switch (option)
        {
            case "10":
                switch (field)
                {
                    case "83":
                        statusText = "Procitana vrednost 1 sa servera je: " + value + " , za optionID: " + option + " , za fieldID: " + field;
                        break;
                    case "102":
                        statusText = "Procitana vrednost 2 sa servera je: " + value + " , za optionID: " + option + " , za fieldID: " + field;
                        break;
                }
                break;
            case "12":
                switch (field)
                {
                    case "100":
                        statusText = value + " , optionID: " + option + " , fieldID: " + field;
                        break;
                }
                break;
        }
    }

    [Obsolete]
    public void ShowBanner(int ID)
    {
        statusText = "Kliknut je ShowBanner";
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Unlike the string overload, ID is ignored and showBanner gets no arguments.
                    // The status text is set but not logged, as in the other obsolete calls.
                    androidJavaObject.Call("showBanner", new object[0]);
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    [Obsolete]
    public void SetOptionID(int option_ID)
    {
        // Stored as text for the parameterless GetValueFromServer.
        optionID = option_ID.ToString();
    }

    [Obsolete]
    public void SetFieldID(int field_ID)
    {
        fieldID = field_ID.ToString();
    }

    [Obsolete]
    public void ShowVideoAd(int ID)
    {
    }

    [Obsolete]
    public void IsVideoReady(int ID)
    {
        statusText = "Kliknut je isVideoReady za ID " + ID.ToString();
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    androidJavaObject.Call("isVideoReady", new object[]
					{
						ID.ToString()
					});
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    [Obsolete]
    public void IsInterstitialReady(int ID)
    {
        statusText = "Kliknut je IsInterstitialReady za ID " + ID.ToString();
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    androidJavaObject.Call("IsInterstitialReady", new object[]
					{
						ID.ToString()
					});
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    [Obsolete]
    public void GetValueFromServerWithValues(int option_ID, int field_ID)
    {
        statusText = "Kliknut je GetValueFromServer sa optionID-jem: " + option_ID.ToString() + " , i fieldID-jem: " + field_ID.ToString();
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Both ids are sent as decimal strings, so 10 and 83 become "10" and "83".
                    androidJavaObject.Call("getValueFromServer", new object[]
					{
						option_ID.ToString(),
						field_ID.ToString()
					});
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    [Obsolete]
    public void GetValueFromServer()
    {
        // SetOptionID and SetFieldID must both run first, because while either field is null this
        // line throws before the try block.
        statusText = "Kliknut je GetValueFromServer sa optionID-jem: " + optionID.ToString() + " , i fieldID-jem: " + fieldID.ToString();
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    androidJavaObject.Call("getValueFromServer", new object[]
					{
						optionID.ToString(),
						fieldID.ToString()
					});
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    [Obsolete]
    public void ShowZenvirixCMSInterstial(int ID)
    {
        statusText = "Kliknut je ShowInterstial/VideoAd sa ID-jem: " + ID.ToString();
        try
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    androidJavaObject.Call("ShowZenvirixCMSInterstitial", new object[]
					{
						ID.ToString()
					});
                }
            }
        }
        catch
        {
            Logger("Error Contacting Android!");
        }
    }

    public void PriceInApp(string message)
    {
        // Splitting on the string "#" with no options keeps empty parts, so "unlockAll#2.99$"
        // gives "unlockAll" and "2.99$".
        string[] array = message.Split(new string[]
		{
			"#"
		}, StringSplitOptions.None);
        // Length is never zero after Split, so the real test is the first part. A message of just
        // "unlockAll" has no array[1] and throws below.
        if (array.Length > 0 && array[0] == "unlockAll")
        {
            price = array[1];
            // The label is updated only when the loaded scene is "Main scene"; in any other scene
            // only price changes. A missing object anywhere on the path throws.
            if (Application.loadedLevelName == "Main scene")
            {
                GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("UnlockAllIOS").Find("Price").Find("Text").GetComponent<UnityEngine.UI.Text>().text = array[1];
            }
        }
    }
}
