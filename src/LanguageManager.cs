/*
 * Localizes the main menu. The chosen language is a button name such as "Russian": it is saved in
 * PlayerPrefs, mapped through dicDugmeJezik to a code such as "_rus", and that code picks an XML
 * resource whose xml elements are read by position into the label strings and the popup message
 * list. Awake must build the dictionaries and the message list before Start restores the saved
 * language and calls ClickOnLanguage. ClickOnLanguage then reshapes Arabic text, picks a font by
 * code, writes every label Text, and refreshes the settings panel and load menu, which find their
 * objects by fixed hierarchy paths under "Canvas".
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ArabicSupport;

#region Action
public class LanguageManager : MonoBehaviour {

    /// <summary>
    /// After Start this holds a button name, not a code; the initial value is replaced before any
    /// use.
    /// </summary>
    public string chosenLanguage = "_eng";

  
    public Sprite enabledSound;
    public Sprite disabledSound;
    public Sprite enabledMusic;
    public Sprite disabledMusic;

    public Font regularFont;
    public Font fallBackFont;
    public Font koreanFont;


    // Globalno
    //UI element za popup poruke
    public List<string> listOfMessages;
    public Text messagePopupObj;

    //Main menu
    public Text loadObj;
    public Text logInLogOutObj;
    public Text logInLogOut1Obj;
    public Text loadDressDesignObj;
    public Text shareObj;
    public Text rateAppObj;
    public Text settingsObj;
    public Text restoreObj;
    public Text removeAdsObj;
    public Text okObj;
    public Text unlockAllObj;

    /// <summary>
    /// Codes found in this string get fallBackFont; GetFont matches by substring, so any code
    /// contained anywhere in it counts.
    /// </summary>
    string badLanguages = "_sau_rus_zh_szh_jp_gre_pol_tur_srb";
    /// <summary>
    /// Codes contained here get koreanFont, but only after the badLanguages check has failed.
    /// </summary>
    string badLanguages2 = "_kor";

    /// <summary>
    /// Maps flag button names to the codes used as resource suffixes and font keys; the keys also
    /// serve as child names of the flag objects looked up in RefreshOptionsMenu.
    /// </summary>
    public Dictionary<string, string> dicDugmeJezik;
    /// <summary>
    /// Reverse map from code to button name; Add throws on a duplicate key, so every code in
    /// dicDugmeJezik must be unique.
    /// </summary>
    public Dictionary<string, string> dicJezikDugme;

    //Language menu
    string load = "LOAD";
    /// <summary>
    /// English defaults, kept when a language has no XML resource or when reading fails before a
    /// field's assignment.
    /// </summary>
    public string logIn = "LOG IN";
    public string logOut = "LOG OUT";
    string loadDressDesign = "Load Dress Design";
    string share = "SHARE";
    string rateApp = "RATE APP";
    string settings = "SETTINGS";
    string restore = "RESTORE";
    string removeAds = "REMOVE ADS";
    string ok = "OK";
    string unlockAll = "UNLOCK ALL";

    //Globalno
    public string logInToFaceMess = "Log in to Facebook?";
    public string logInSuccessfulMess = "LOGIN SUCCESSFUL";
    public string imagePostedMess = "IMAGE POSTED";
    public string noSpaceAroundMess = "NO SPACE AROUND SELECTED ACCESSORY";
    public string unlockAllMess = "DO YOU WONT YO UNLCOK ALL?";
    public string savedDesignMess = "SAVED DESIGN";

    private void Awake()
    {
        dicDugmeJezik = new Dictionary<string, string>();
        dicDugmeJezik.Add("Russian", "_rus");
        dicDugmeJezik.Add("Turkey", "_tur");
        dicDugmeJezik.Add("Serbia", "_srb");
        dicDugmeJezik.Add("Germany", "_ger");
        dicDugmeJezik.Add("China", "_zh");
        dicDugmeJezik.Add("Spain", "_spa");
        dicDugmeJezik.Add("Greece", "_gre");
        dicDugmeJezik.Add("SaudiArabia", "_sau");
        dicDugmeJezik.Add("UnitedKingdom", "_uk");
        dicDugmeJezik.Add("Sweden", "_swe");
        dicDugmeJezik.Add("Japan", "_jp");
        dicDugmeJezik.Add("Poland", "_pol");
        dicDugmeJezik.Add("France", "_fr");
        dicDugmeJezik.Add("SouthKorea", "_kor");
        dicDugmeJezik.Add("Portugal", "_por");
        dicDugmeJezik.Add("America", "_usa");
        dicDugmeJezik.Add("Italy", "_ita");




        // Built by inverting dicDugmeJezik, e.g. "_rus" maps back to "Russian".
        dicJezikDugme = new Dictionary<string, string>();
        foreach (string s in dicDugmeJezik.Keys)
        {
            dicJezikDugme.Add(dicDugmeJezik[s], s);
        }

        // This order is the index layout of listOfMessages: 0 Facebook prompt, 1 login success, 2
        // image posted, 3 no space, 4 unlock all, 5 saved design. ClickOnLanguage rebuilds the
        // list in the same order.
        listOfMessages = new List<string>();
        listOfMessages.Add(logInToFaceMess);
        listOfMessages.Add(logInSuccessfulMess);
        listOfMessages.Add(imagePostedMess);
        listOfMessages.Add(noSpaceAroundMess);
        listOfMessages.Add(unlockAllMess);
        listOfMessages.Add(savedDesignMess);
    }


    void Start()
    {
        // The key spelled "choosenLanguage" is shared with ClickOnLanguage and RefreshOptionsMenu,
        // and all of them must match.
        if (PlayerPrefs.HasKey("choosenLanguage"))
        {
            chosenLanguage = PlayerPrefs.GetString("choosenLanguage");
        }
        else
        {
            // This is a button name rather than a code, because ClickOnLanguage looks it up in
            // dicDugmeJezik.
            chosenLanguage = "UnitedKingdom";
        }

        ClickOnLanguage(chosenLanguage);
    }

    public void RefreshOptionsMenu()
	{
		// The saved button name is used as the child name of the flag to copy; if no such child
		// exists, Find returns null and the GetComponent call throws.
		string language = PlayerPrefs.GetString("choosenLanguage");


		Sprite flag = GameObject.Find("Canvas").transform.Find("GameSettings").Find("SettingPanel").Find("LanguagePanel").Find("Mask").Find("ScrollRect").Find("Languanges").Find(language).GetComponent<UnityEngine.UI.Image>().sprite;
		GameObject.Find("Canvas").transform.Find("GameSettings").Find("SettingPanel").Find("LangBox").Find("Language").Find("Image").GetComponent<UnityEngine.UI.Image>().sprite = flag;

		bool sound = false;

		// A missing key means off, and a stored value that is not a boolean string makes
		// bool.Parse throw.
		if(PlayerPrefs.HasKey("sound"))
		{
			sound = bool.Parse(PlayerPrefs.GetString("sound"));
		}

		GameObject soundObj =  GameObject.Find("Canvas").transform.Find("GameSettings").Find("SettingPanel").Find("SoundBtn").Find("Sound").gameObject;
		if(sound)
		{
			soundObj.GetComponent<UnityEngine.UI.Image>().sprite = enabledSound;
		}
		else
		{
			soundObj.GetComponent<UnityEngine.UI.Image>().sprite = disabledSound;
		}

		bool music = false;
		if(PlayerPrefs.HasKey("music"))
		{
			music = bool.Parse(PlayerPrefs.GetString("music"));
		}
		
		GameObject musicObj =  GameObject.Find("Canvas").transform.Find("GameSettings").Find("SettingPanel").Find("MusicBtn").Find("Sound").gameObject;
		if(music)
		{
			musicObj.GetComponent<UnityEngine.UI.Image>().sprite = enabledMusic;
		}
		else
		{
			musicObj.GetComponent<UnityEngine.UI.Image>().sprite = disabledMusic;
		}
	}

	public void EnableSound()
	{
		// Toggle: a stored "true" becomes "false", while a missing key or "false" becomes "true",
		// so the first press turns sound on.
		if(PlayerPrefs.HasKey("sound") && bool.Parse(PlayerPrefs.GetString("sound")))
		{
			PlayerPrefs.SetString("sound","false");
		}
		else
		{
			PlayerPrefs.SetString("sound","true");
		}
		// The refresh comes after saving so the icon shows the new value.
		RefreshOptionsMenu();
	}

	public void EnableMusic()
	{
		// Same toggle rule as EnableSound, applied to the "music" key.
		if(PlayerPrefs.HasKey("music") && bool.Parse(PlayerPrefs.GetString("music")))
		{
			PlayerPrefs.SetString("music","false");
		}
		else
		{
			PlayerPrefs.SetString("music","true");
		}
		RefreshOptionsMenu();
	}


    /// <summary>
    /// Takes a dicDugmeJezik key. An unknown name throws KeyNotFoundException on the lookup below,
    /// after the name has already been saved to PlayerPrefs.
    /// </summary>
    public void ClickOnLanguage(string lan)
    {
        PlayerPrefs.SetString("choosenLanguage",lan);

        // For example, "Germany" loads the Resources path "XML/Language/Language_ger".
        TextAsset mytxtData = (TextAsset)Resources.Load("XML/Language/Language"+dicDugmeJezik[lan]);

        // With no resource nothing changes: labels, fonts and menus stay as they were, though the
        // choice remains saved.
        if(mytxtData==null)
            return;

        XElement root = XElement.Parse(mytxtData.ToString());

        // Only direct children named xml count, and their position alone decides which string each
        // one sets.
        IEnumerable<XElement> itemList = root.Elements("xml"); 

        // Positions map to fields: 0 load, 1 rate app, 2 log in, 3 log out, 4 share, 5 restore, 6
        // remove ads, 7 to 10 messages, 11 ok, 12 settings, 14 load design, 15 to 17 the rest; 13
        // is read by LanguageManagerLoad for its loading label. A file with too few elements
        // throws partway through, so earlier fields are updated, later ones keep their old values
        // and listOfMessages is not rebuilt.
        try
        {
            
            load = itemList.ElementAt(0).Value;
            
            rateApp = itemList.ElementAt(1).Value;
           
            logIn = itemList.ElementAt(2).Value;
           
            logOut = itemList.ElementAt(3).Value;
            
            share = itemList.ElementAt(4).Value;
            
            restore = itemList.ElementAt(5).Value;
            
            removeAds =itemList.ElementAt(6).Value;
            
            logInSuccessfulMess = itemList.ElementAt(7).Value;
            
            imagePostedMess = itemList.ElementAt(8).Value;
            
            noSpaceAroundMess = itemList.ElementAt(9).Value;

            unlockAllMess = itemList.ElementAt(10).Value;

            ok = itemList.ElementAt(11).Value;
            
            settings = itemList.ElementAt(12).Value;
          
            loadDressDesign = itemList.ElementAt(14).Value;
           
            logInToFaceMess = itemList.ElementAt(15).Value;

            unlockAll = itemList.ElementAt(16).Value;
            
            savedDesignMess = itemList.ElementAt(17).Value;

           
            // Rebuilt in the Awake order so message indexes keep their meaning.
            listOfMessages.Clear();
            listOfMessages.Add(logInToFaceMess);
            listOfMessages.Add(logInSuccessfulMess);
            listOfMessages.Add(imagePostedMess);
            listOfMessages.Add(noSpaceAroundMess);
            listOfMessages.Add(unlockAllMess);
            listOfMessages.Add(savedDesignMess);
        }
        catch
        {
            Debug.Log("Error XML parssing....");
        }

        // Arabic strings are reshaped by ArabicFixer before display. This also runs when XML
        // reading failed, on whatever the fields hold at that point.
        if (dicDugmeJezik[lan] == "_sau")
        {
            {
                load = ArabicFixer.Fix(load, false, false);

                logIn = ArabicFixer.Fix(logIn, false, false);
                logOut = ArabicFixer.Fix(logOut, false, false);
                loadDressDesign = ArabicFixer.Fix(loadDressDesign, false, false);





                share = ArabicFixer.Fix(share, false, false);
                rateApp = ArabicFixer.Fix(rateApp, false, false);
                settings = ArabicFixer.Fix(settings, false, false);
                restore = ArabicFixer.Fix(restore, false, false);
                removeAds = ArabicFixer.Fix(removeAds, false, false);
                ok = ArabicFixer.Fix(ok, false, false);
                unlockAll = ArabicFixer.Fix(unlockAll, false, false);

                int i = 0;
                // Iterates over a copy because assigning listOfMessages[i] during a foreach over
                // the list itself would invalidate the enumerator; i tracks each entry's index.
                foreach (string s in listOfMessages.ToList())
                {
                    string s1 = ArabicFixer.Fix(s, false, false);
                    listOfMessages[i] = s1;
                    i++;
                }
            }
        }

        // Font chosen by code: "_kor" gives koreanFont, "_rus" gives fallBackFont and "_fr" gives
        // regularFont.
        Font font = GetFont(dicDugmeJezik[lan]);

        SetStringToText(load, loadObj, font);
        // Both login labels read the "FacebookLoged" key, and only the exact string "true" shows
        // the logout text.
        SetStringToText(PlayerPrefs.GetString("FacebookLoged") == "true" ? logOut : logIn, logInLogOutObj, font);
        SetStringToText(PlayerPrefs.GetString("FacebookLoged") == "true" ? logOut : logIn, logInLogOut1Obj, font);
        SetStringToText(loadDressDesign, loadDressDesignObj, font);
        SetStringToText(share, shareObj, font);
        SetStringToText(rateApp, rateAppObj, font);
        SetStringToText(settings, settingsObj, font);
        SetStringToText(restore, restoreObj, font);
        SetStringToText(removeAds, removeAdsObj, font);
        SetStringToText(ok, okObj, font);
        SetStringToText(unlockAll, unlockAllObj, font);

        // Runs after the labels are set so the settings flag and the load buttons' text follow the
        // new language.
        RefreshOptionsMenu();
        RefreshLoadMenu();

    }

    /// <summary>
    /// Puts a newline between characters but not after the last one, so "ABC" becomes "A\nB\nC". An
    /// empty string returns empty, and null throws.
    /// </summary>
    public string CreateVerticalText(string txt)
    {
        char[] charArray = txt.ToCharArray();
        string newTxt = string.Empty;

        int i = 0;
        foreach (char c in charArray)
        {

            newTxt += c;
            if (i < charArray.Length - 1)
            {
                newTxt += '\n';
            }
            i++;
        }

        return newTxt;
    }

    public void RefreshLoadMenu()
    {
        // Each direct child of Content is one save entry, and its load button label is set to the
        // current load string.
        GameObject saves =  GameObject.Find("Canvas").transform.Find("Load").Find("Panel").Find("Holder").Find("ScrollRect").Find("Content").gameObject;
        
        //Internal saves
        foreach(Transform tr in saves.transform)
        {
            tr.Find("Holder").Find("Buttons").Find("Load").Find("Text").GetComponent<Text>().text = load;
        }
    }


    /// <summary>
    /// Sets both text and font, so a language change can switch fonts as well as strings; a null
    /// txt throws.
    /// </summary>
    public void SetStringToText(string s,Text txt, Font f)
    {
        txt.text = s;
        txt.font = f;
    }


    /// <summary>
    /// Matches by substring of the joined code strings: "_zh" gives fallBackFont, "_kor" gives
    /// koreanFont because it is absent from the first string, and anything else, such as "_uk",
    /// gives regularFont.
    /// </summary>
    public Font GetFont(string lan)
    {
        Font f = regularFont;

        if (badLanguages.Contains(lan))
        {
            f = fallBackFont;
        }
        else if (badLanguages2.Contains(lan))
        {
            f = koreanFont;
        }

        return f;
            
    }



    
}
#endregion
