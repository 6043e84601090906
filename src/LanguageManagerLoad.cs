/*
 * Localizes the single loading label on the loading screen. Start reads the saved button name from
 * PlayerPrefs, defaulting to "UnitedKingdom", and ClickOnLanguage maps it through dicDugmeJezik to
 * a code and loads the matching XML resource. The fourteenth xml element becomes the text, which
 * is reshaped for Arabic and applied with a font chosen by code. The dictionaries and font rules
 * mirror LanguageManager, so both must stay in step with the same resource files.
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
public class LanguageManagerLoad : MonoBehaviour {

    public string chosenLanguage = "_eng";

    public Font regularFont;
    public Font fallBackFont;
    public Font koreanFont;

    /// <summary>
    /// Same substring list as LanguageManager; codes found here use fallBackFont.
    /// </summary>
    string badLanguages = "_sau_rus_zh_szh_jp_gre_pol_tur_srb";
    string badLanguages2 = "_kor";

    /// <summary>
    /// Keys are flag button names and values are codes, as in LanguageManager; the reverse map
    /// below requires unique codes.
    /// </summary>
    public Dictionary<string, string> dicDugmeJezik;
    public Dictionary<string, string> dicJezikDugme;

    public Text loadingObj;

    /// <summary>
    /// English default, kept when the resource is missing or has fewer than fourteen xml elements.
    /// </summary>
    string loading = "Loading";

    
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
        


        dicJezikDugme = new Dictionary<string, string>();
        foreach (string s in dicDugmeJezik.Keys)
        {
            dicJezikDugme.Add(dicDugmeJezik[s], s);
        }
    }


    void Start()
    {

        if (PlayerPrefs.HasKey("choosenLanguage"))
        {
            chosenLanguage = PlayerPrefs.GetString("choosenLanguage");
        }
        else
        {
            chosenLanguage = "UnitedKingdom";
        }

        ClickOnLanguage(chosenLanguage);
    }

 


    public void ClickOnLanguage(string lan)
    {
         PlayerPrefs.SetString("choosenLanguage",lan);


         // An unknown button name throws KeyNotFoundException here, after the name has already
         // been saved to PlayerPrefs.
         TextAsset mytxtData = (TextAsset)Resources.Load("XML/Language/Language"+dicDugmeJezik[lan]);

        if(mytxtData==null)
            return;

        XElement root = XElement.Parse(mytxtData.ToString());

        IEnumerable<XElement> itemList = root.Elements("xml");

        try
        {

            // Index 13 is the slot LanguageManager skips; a shorter file throws here and the
            // default text stays.
            loading = itemList.ElementAt(13).Value;
                 
        }
        catch
        {
            Debug.Log("Error XML parssing....");
        }

        // Arabic is reshaped even when reading failed, applied to whatever loading holds.
        if (dicDugmeJezik[lan] == "_sau")
        {
            {

                loading = ArabicFixer.Fix(loading, false, false);            
            }
        }

        Font font = GetFont(dicDugmeJezik[lan]);

        SetStringToText(loading, loadingObj, font);
         
        
    }


    public void SetStringToText(string s, UnityEngine.UI.Text txt, Font f)
    {
        txt.text = s;
        txt.font = f;
    }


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
