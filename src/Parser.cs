/*
 * Builds the dress designer's catalog from XML files and moves saved designs between XML files and
 * the scene. ParseXMLS first replaces every shared list and dictionary on GlobalVariables. It then
 * runs the parsers in a fixed order, because later parsers look up entries made by earlier ones:
 * free-item counts, then models, colors, detail materials before patterns, and accessories after
 * their colors. Each catalog parser reads a Resources XML file through GetRootXElementFromFile and
 * finds the scene object of the same name under the "3dScene" hierarchy. It fills a plain list, an
 * id-keyed dictionary and a list with "NATIVE" placeholders. SaveCurrentDesign writes the current
 * dress and a StartSave index to persistentDataPath; ParseSaveItems reads that index back, and
 * GetCurrentDesign with ParseSavedDesign turns a design file into scene state again.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Linq;
using System;
using System.IO;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Every member is static and the class keeps no state of its own; all results land in
/// GlobalVariables fields or on scene objects, so every caller shares one catalog and one current
/// dress.
/// </summary>
public static class Parser
{
    /// <summary>
    /// Method <c>GetDataPath</c>
    /// Parametars
    /// <param name="fromResources"></param> If true then the Resources folder path is returned, else persistentDataPath
    /// </summary>
    public static string GetDataPath(bool fromResources)
    {
        // The Resources branch is Application.dataPath plus a Resources folder; the other branch
        // is persistentDataPath, which every file write in this class goes through.
        string path = string.Empty;
        if (fromResources)
        {
            path = Path.Combine(Application.dataPath, "Resources");
        }
        else
        {
            path = Application.persistentDataPath;
        }
        return path;
    }
    /// <summary>
    /// Method <c>GetRootXElementFromFile</c> returns XElement for specified file name.
    /// Parametars
    /// <param name="nameOfFIle"></param> is name of the file without extension.
    /// <param name="fromResources"></param> If true then data is read from Resources, else from persistentDataPath.
    /// </summary>
    public static XElement GetRootXElementFromFile(string nameOfFIle, bool fromResources)
    {
        XElement rootxml;
        // Resources mode takes a path relative to a Resources folder with no extension, such as
        // "XML/Models". Resources.Load returns null for a missing asset, and the ToString call
        // then throws NullReferenceException.
        if (fromResources)
        {
            TextAsset xmlText = (TextAsset)Resources.Load(nameOfFIle);
            rootxml = XElement.Parse(xmlText.ToString());
        }
        else
        {
            // Persistent mode appends ".xml" itself, so callers pass the same extensionless name
            // in both modes; a missing file makes StreamReader throw FileNotFoundException.
            string path = Path.Combine(GetDataPath(false), nameOfFIle + ".xml");
            string data;
            // The using block closes the file before parsing starts, so a malformed document does
            // not leave the file open.
            using (StreamReader reader = new StreamReader(path))
            {
                data = reader.ReadToEnd();
            }
            rootxml = XElement.Parse(data);
        }
        return rootxml;
    }
    /// <summary>
    /// Method <c> ColorToVec4 <c> converts Unity class Color to Vector4
    /// Parametars
    /// <param name="col"> Color that want to convert.
    /// </summary>
    public static Vector4 ColorToVec4(Color col)
    {
        // Channels are copied in r, g, b, a order into x, y, z, w; Vec4ToColor below does the
        // reverse, so a round trip gives back the same four values.
        Vector4 v;
        v.x = col.r;
        v.y = col.g;
        v.z = col.b;
        v.w = col.a;
        return v;
    }
    /// <summary>
    /// Method <c> Vec4ToColor <c> converts Vector4 to Unity class Color
    /// Parametars
    /// <param name="vec"> Vector4 that want to convert.
    /// </summary>
    public static Color Vec4ToColor(Vector4 vec)
    {
        Color c;
        c.r = vec.x;
        c.g = vec.y;
        c.b = vec.z;
        c.a = vec.w;
        return c;
    }
    /// <summary>
    /// Method <c> QuaternionToVector4 <c> converts Unity class Quaternion to Vector4
    /// Parametars
    /// <param name="q"> Unity class Quaternion that want to convert.
    /// </summary>
    public static Vector4 QuaternionToVector4(Quaternion q)
    {
        // Raw components are copied with no normalization, and w keeps the quaternion's scalar
        // part as it is.
        Vector4 vec;
        vec.x = q.x;
        vec.y = q.y;
        vec.z = q.z;
        vec.w = q.w;
        return vec;
    }
    /// <summary>
    /// Method <c> Angle360 <c> calculate angle beetwen two unity class Vector3.
    /// Parametars
    /// <param name="v1"> Vector 1.
    /// <param name="v2"> Vector 2.
    /// <param name="n" > Unity class Vector.
    /// </summary>
    public static float Angle360(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // Vector3.Angle is unsigned and lies between 0 and 180 degrees, so the next line has to
        // decide which side of v1 the vector v2 lies on, judged against the normal n.
        float angle = Vector3.Angle(v1, v2);
        // Mathf.Sign returns 1 for zero, so parallel vectors, or a cross product perpendicular to
        // n, count as the positive side.
        float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(v1, v2)));
        float signed_angle = angle * sign;
        // Negative angles wrap by adding 360, so -90 becomes 270. A zero angle also takes this
        // branch, so identical directions give 360 rather than 0, and results lie in (0, 360].
        return (signed_angle <= 0) ? 360 + signed_angle : signed_angle;
    }


    /// <summary>
    /// Method <c> ParseXMLS <c> 
    /// This method parse all necessary XML files and creates necessary objects for application from these files.
    /// </summary>
    public static void ParseXMLS()
    {
        // Collections are replaced rather than cleared, so a second call starts an empty catalog
        // while any object still holding an old list keeps its old contents.
        GlobalVariables.listOfColors = new List<MaterialColor>();
        GlobalVariables.dicOfColors = new Dictionary<string, MaterialColor>();

        GlobalVariables.listOfColorsForAccessories = new List<MaterialColor>();
        GlobalVariables.dicOfColorsForAccessories = new Dictionary<string, MaterialColor>();

        GlobalVariables.listOfPatterns = new List<Pattern>();
        GlobalVariables.dicOfPatterns = new Dictionary<string, Pattern>();

        GlobalVariables.listOfDressTops = new List<DressTop>();
        GlobalVariables.dicOfDressTops = new Dictionary<string, DressTop>();
        GlobalVariables.dicOfDressTopsNameToId = new Dictionary<string, int>();

        GlobalVariables.listOfDressBelts = new List<Belt>();
        GlobalVariables.dicOfDressBelts = new Dictionary<string, Belt>();

        GlobalVariables.listOfDressBottoms = new List<DressBottom>();
        GlobalVariables.dicOfDressBottoms = new Dictionary<string, DressBottom>();

        GlobalVariables.listOfDressLeftSleeves = new List<Sleeve>();
        GlobalVariables.dicOfDressLeftSleeves = new Dictionary<string, Sleeve>();

        GlobalVariables.listOfDressRightSleeves = new List<Sleeve>();
        GlobalVariables.dicOfDressRightSleeves = new Dictionary<string, Sleeve>();

        GlobalVariables.listOfRhinestones = new List<Rhinestone>();
        GlobalVariables.dicOfRhinestones = new Dictionary<string, Rhinestone>();

        GlobalVariables.listOfRibbons = new List<Ribbon>();
        GlobalVariables.dicOfRibbons = new Dictionary<string, Ribbon>();

        GlobalVariables.listOfDetailMaps = new List<DressMaterial>();
        GlobalVariables.dicOfDetailMaps = new Dictionary<string, DressMaterial>();

        // The WithNative lists hold the same items as the plain lists plus "NATIVE" placeholders
        // after every stepForFBNative items. Positions in the two lists therefore differ after the
        // first placeholder.
        GlobalVariables.listOfColorsWithNative = new List<MaterialColor>();
        GlobalVariables.listOfColorsForAccessoriesWithNative = new List<MaterialColor>();
        GlobalVariables.listOfPatternsWithNative = new List<Pattern>();
        GlobalVariables.listOfDressTopsWithNative = new List<DressTop>();
        GlobalVariables.listOfDressBeltsWithNative = new List<Belt>();
        GlobalVariables.listOfDressBottomsWithNative = new List<DressBottom>();
        GlobalVariables.listOfDressLeftSleevesWithNative = new List<Sleeve>();
        GlobalVariables.listOfDressRightSleevesWithNative = new List<Sleeve>();
        GlobalVariables.listOfRhinestonesWithNative = new List<Rhinestone>();
        GlobalVariables.listOfRibbonsWithNative = new List<Ribbon>();
        GlobalVariables.listOfDetailMapsWithNative = new List<DressMaterial>();

        GlobalVariables.listSaveItem = new List<SaveItem>();

        // Must run first: every parser below compares the count already added with a numOfFree
        // value set here to decide which items start unlocked.
        ParseNumberOfFreeElements("XML/NumberOfFreeElements");
        // Models must come before RemoveSleevesFromDressTop, which maps top names to ids through
        // the dicOfDressTopsNameToId filled here.
        ParseModels("XML/Models");

        // Dress colors must come before ParsePatterns, which resolves color ids in dicOfColors.
        // Accessory colors must come before ParseAccesories, which gives each rhinestone a default
        // color from dicOfColorsForAccessories.
        ParseColorsForDressPart("XML/ColorsForDressPart");
        ParseColorsForAccessories("XML/ColorsForAccesories");

        RemoveSleevesFromDressTop("XML/DressTops");

        // Materials must come before patterns because every pattern copies listOfDetailMaps[0] as
        // its detail material.
        ParseMaterials("XML/Materials");
        ParsePatterns("XML/Patterns");

        ParseAccesories("XML/Accessories");
        // Save items load last; they read only the save index files and fill listSaveItem, which
        // none of the catalog parsers above use.
        ParseSaveItems();
    }
    /// <summary>
    /// Copies each language file found in Resources into persistentDataPath, keeping only the
    /// &lt;xml&gt; entries whose position is not listed in idsThatAreNotInEnglish. Languages with
    /// no asset are skipped.
    /// </summary>
    public static void FixTranlations()
    {
        // Ids are offset by two from the zero-based element index. Id 2 matches the first element
        // and id 4 the third, so the second element is kept because 3 is absent.
        int[] idsThatAreNotInEnglish = {
        2,
        4,5,6,10,11,12,13,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,32,35,36,37,40,41,42,44,45,47,48,49,50,51,52,53,54,55,56,57
        };
        // Only the dictionary's values are read, as file-name suffixes; the keys act as labels in
        // this method.
        Dictionary<string, string> DicLanguage = new Dictionary<string, string>();
        DicLanguage.Add("Russian", "_rus");
        DicLanguage.Add("Turkey", "_tur");
        DicLanguage.Add("Serbia", "_srb");
        DicLanguage.Add("Germany", "_ger");
        DicLanguage.Add("China", "_zh");
        DicLanguage.Add("SimplifiedChinese", "_szh");
        DicLanguage.Add("Spain", "_spa");
        DicLanguage.Add("Greece", "_gre");
        DicLanguage.Add("SaudiArabia", "_sau");
        DicLanguage.Add("UnitedKingdom", "_uk");
        DicLanguage.Add("Sweden", "_swe");
        DicLanguage.Add("Japan", "_jp");
        DicLanguage.Add("Poland", "_pol");
        DicLanguage.Add("Indonesia", "_id");
        DicLanguage.Add("France", "_fr");
        DicLanguage.Add("SouthKorea", "_kor");
        DicLanguage.Add("Portugal", "_por");
        DicLanguage.Add("America", "_usa");
        DicLanguage.Add("Italy", "_ita");
        DicLanguage.Add("Malesia", "_ms");

        foreach (string language in DicLanguage.Values)
        {
            // The asset path is "XML/Language/Language" plus the suffix, such as
            // "XML/Language/Language_rus"; a null result means no such asset, and that language is
            // skipped.
            TextAsset xmlLanguage = (TextAsset)Resources.Load("XML/Language/Language" + language);
            if (xmlLanguage == null)
            {
                continue;
            }
            XElement rootxmlLanguage = XElement.Parse(xmlLanguage.ToString());
            // Only direct <xml> children of the root count toward the index checked against the id
            // list.
            IEnumerable<XElement> languageElementsListLocalElement = rootxmlLanguage.Elements("xml");
            // Entries are rebuilt as new <xml> elements holding only the text value, so attributes
            // are dropped and any child markup is flattened to its text.
            XElement readyToSavexmlLanguage = new XElement("xml");
            try
            {
                int index = 0;
                foreach (XElement element in languageElementsListLocalElement)
                {
                    bool isNotInEnglish = false;
                    // The whole array is scanned for each element; once a match sets the flag,
                    // later ids cannot clear it.
                    foreach (int id in idsThatAreNotInEnglish)
                    {
                        if (id - 2 == index)
                        {
                            isNotInEnglish = true;
                        }
                    }
                    if (isNotInEnglish == false)
                    {
                        XElement newElement = new XElement("xml");
                        newElement.SetValue(element.Value);
                        readyToSavexmlLanguage.Add(newElement);
                    }
                    index++;
                }
            }
            catch
            {
                // An exception only logs here: the loop stops, and the elements added so far are
                // still saved below.
                Debug.Log("Error XML parssing....");
            }
            // Writes to persistentDataPath as "Language" plus the suffix with no extension, and
            // Save overwrites any earlier file of that name.
            string path = Path.Combine(GetDataPath(false), "Language" + language);
            readyToSavexmlLanguage.Save(path);
        }
    }

    /// <summary>
    /// Reads the DressTops file from Resources and applies RemoveSleeves to each direct
    /// &lt;dressTops&gt; child of its root. Must run after ParseModels so the top names and per-top
    /// sleeve lists exist.
    /// </summary>
    public static void RemoveSleevesFromDressTop(string nameOfFIle)
    {
        XElement rootxmldescription = GetRootXElementFromFile(nameOfFIle, true);
        IEnumerable<XElement> xmlListDress = rootxmldescription.Elements("dressTops");
        foreach (XElement root in xmlListDress)
        {
            RemoveSleeves(root);
        }
    }
    /// <summary>
    /// Looks up the top's id by its name. For each side whose has...Sleeves attribute is false, it
    /// empties that top's own sleeve list, placeholder list and dictionary; the global sleeve lists
    /// stay as they are.
    /// </summary>
    public static void RemoveSleeves(XElement root)
    {
        string dressNameString = root.Attribute("name").Value;
        // A name that was not in Models throws KeyNotFoundException; the id is turned back into
        // text because dicOfDressTops is keyed by id strings.
        string dressIdString = GlobalVariables.dicOfDressTopsNameToId[dressNameString].ToString();
        // bool.Parse accepts "true" or "false" in any letter case and throws on other text; a
        // missing attribute fails earlier, on .Value.
        bool hasLeftSleeves = bool.Parse(root.Attribute("hasLeftSleeves").Value);
        bool hasRightSleeves = bool.Parse(root.Attribute("hasRightSleeves").Value);
        if (hasLeftSleeves == false)
        {
            GlobalVariables.dicOfDressTops[dressIdString].listLeftSleeves.Clear();
            GlobalVariables.dicOfDressTops[dressIdString].listLeftSleevesWithNative.Clear();
            GlobalVariables.dicOfDressTops[dressIdString].dicLeftSleeves.Clear();
        }
        if (hasRightSleeves == false)
        {

            GlobalVariables.dicOfDressTops[dressIdString].listRightSleeves.Clear();
            GlobalVariables.dicOfDressTops[dressIdString].listRightSleevesWithNative.Clear();
            GlobalVariables.dicOfDressTops[dressIdString].dicRightSleeves.Clear();
        }
    }
    /// <summary>
    /// Returns the last material whose name is exactly one of the five dress part names, or null
    /// when none match; a later match replaces an earlier one.
    /// </summary>
    public static Material FindMaterial(Material[] listOfMaterials)
    {
        Material material = null;
        foreach (Material m in listOfMaterials)
        {
            if (m.name == "Belt" || m.name == "Bottom" || m.name == "LeftSleeve" || m.name == "RightSleeve" || m.name == "Top")
            {
                material = m;
            }
        }
        return material;
    }

    /// <summary>
    /// Builds catalog entries for bottoms, belts, left sleeves, right sleeves and tops, in that
    /// order. Each &lt;model&gt; entry is paired with the scene object of the same name under Dress
    /// and its thumbnail under ThumbDress. Tops come last because each top copies the sleeve lists
    /// already built. A name with no matching scene child makes Find return null, and .gameObject
    /// then throws.
    /// </summary>
    public static void ParseModels(string nameOfFIle)
    {
        XElement rootxmldescription = GetRootXElementFromFile(nameOfFIle, true);
        // Fixed path under the 3dScene root: Dress holds the editable parts and ThumbDress the
        // thumbnail copies, each grouped by part type.
        GameObject dress = GameObject.Find("3dScene").transform.Find("Model").Find("RotationHolder").Find("Dress").gameObject;
        GameObject thumbmodel = GameObject.Find("3dScene").transform.Find("Model").Find("ThumbDress").gameObject;

        // forStep counts entries within one part type and is reset before each type, so
        // placeholder spacing restarts for every list.
        int forStep = 0;

        // Each section element must exist; if Element returns null, the Elements call throws.
        IEnumerable<XElement> xmlListDressBottom = rootxmldescription.Element("dressBottoms").Elements("model");
        foreach (XElement model in xmlListDressBottom)
        {
            string name = model.Attribute("name").Value;
            GameObject dressPart = dress.transform.Find("DressBottoms").Find(name).gameObject;
            GameObject thumbDressPart = thumbmodel.transform.Find("DressBottoms").Find(name).gameObject;
            // The constructor gets the material named after a dress part, which is null if the
            // renderer has no such material.
            Material matOfPart = FindMaterial(dressPart.GetComponent<Renderer>().sharedMaterials);
            DressBottom dressBottom = new DressBottom(int.Parse(model.Attribute("id").Value), name, dressPart, thumbDressPart, matOfPart);
            dressBottom.nameOfNormalMap = model.Attribute("NormalMap").Value;
            dressBottom.nameOfAmbientOcclusionMap = model.Attribute("AOMap").Value;
            // Invariant culture makes "0.75" parse the same way on systems whose decimal separator
            // is a comma.
            dressBottom.aoIntensity = float.Parse(model.Attribute("AOIntensity").Value, CultureInfo.InvariantCulture);
            // sharedMaterial is the renderer's first material, which can differ from matOfPart,
            // the one picked by name.
            dressBottom.refToMaterial = dressPart.GetComponent<Renderer>().sharedMaterial;
            // Count is read before this item is added, so with numOfFreeDressBottoms = 2 the first
            // two bottoms are unlocked and the rest locked.
            if (GlobalVariables.listOfDressBottoms.Count < GlobalVariables.numOfFreeDressBottoms)
            {
                dressBottom.unlocked = true;
            }
            else
            {
                dressBottom.unlocked = false;
            }
            GlobalVariables.listOfDressBottoms.Add(dressBottom);
            // Keys are the id as text; a duplicate id makes Dictionary.Add throw
            // ArgumentException, which stops the whole parse.
            GlobalVariables.dicOfDressBottoms.Add(dressBottom.id.ToString(), dressBottom);
            GlobalVariables.listOfDressBottomsWithNative.Add(dressBottom);
            // A placeholder follows every item whose zero-based position is a positive multiple of
            // stepForFBNative. With a step of 3 the list reads items 0 to 3, NATIVE, items 4 to 6,
            // NATIVE. A step of 0 makes the modulo throw DivideByZeroException.
            if (forStep > 0 && forStep % GlobalVariables.stepForFBNative == 0)
            {
                // Placeholders are default-constructed objects marked only by the name "NATIVE",
                // and they go only into the WithNative list.
                DressBottom nativeDressBottom = new DressBottom();
                nativeDressBottom.name = "NATIVE";
                GlobalVariables.listOfDressBottomsWithNative.Add(nativeDressBottom);
            }
            forStep++;
        }
        forStep = 0;
        IEnumerable<XElement> xmlListDressBelt = rootxmldescription.Element("dressBelts").Elements("model");
        foreach (XElement model in xmlListDressBelt)
        {
            string name = model.Attribute("name").Value;
            GameObject dressPart = dress.transform.Find("DressBelts").Find(name).gameObject;
            GameObject thumbDressPart = thumbmodel.transform.Find("DressBelts").Find(name).gameObject;
            Material matOfPart = FindMaterial(dressPart.GetComponent<Renderer>().sharedMaterials);
            Belt dressBelt = new Belt(int.Parse(model.Attribute("id").Value), name, dressPart, thumbDressPart, matOfPart);
            dressBelt.nameOfNormalMap = model.Attribute("NormalMap").Value;
            dressBelt.nameOfAmbientOcclusionMap = model.Attribute("AOMap").Value;
            dressBelt.aoIntensity = float.Parse(model.Attribute("AOIntensity").Value, CultureInfo.InvariantCulture);
            if (GlobalVariables.listOfDressBelts.Count < GlobalVariables.numOfFreeDressBelts)
            {
                dressBelt.unlocked = true;
            }
            else
            {
                dressBelt.unlocked = false;
            }
            GlobalVariables.listOfDressBelts.Add(dressBelt);
            GlobalVariables.dicOfDressBelts.Add(dressBelt.id.ToString(), dressBelt);
            GlobalVariables.listOfDressBeltsWithNative.Add(dressBelt);
            if (forStep > 0 && forStep % GlobalVariables.stepForFBNative == 0)
            {
                Belt nativeDressBelt = new Belt();
                nativeDressBelt.name = "NATIVE";
                GlobalVariables.listOfDressBeltsWithNative.Add(nativeDressBelt);
            }
            forStep++;

        }
        forStep = 0;
        IEnumerable<XElement> xmlListDressLeftSleeve = rootxmldescription.Element("dressLeftSleeves").Elements("model");
        foreach (XElement model in xmlListDressLeftSleeve)
        {
            string name = model.Attribute("name").Value;
            // Left and right sleeves sit in separate groups under DressSleeves, but their
            // thumbnails share one DressSleeves group.
            GameObject dressPart = dress.transform.Find("DressSleeves").Find("DressLeftSleeves").Find(name).gameObject;
            // The thumbnail name is the text before the first underscore. A sleeve named "Puff_L"
            // uses the thumbnail "Puff", which a right sleeve with the same prefix also uses; a
            // name without an underscore is used whole.
            GameObject thumbDressPart = thumbmodel.transform.Find("DressSleeves").Find(name.Split('_')[0]).gameObject;
            Material matOfPart = FindMaterial(dressPart.GetComponent<Renderer>().sharedMaterials);

            Sleeve dressLeftSleeve = new Sleeve(int.Parse(model.Attribute("id").Value), name, dressPart, thumbDressPart, matOfPart);
            dressLeftSleeve.refToMaterial = dressPart.GetComponent<Renderer>().sharedMaterial;
            dressLeftSleeve.nameOfNormalMap = model.Attribute("NormalMap").Value;
            dressLeftSleeve.nameOfAmbientOcclusionMap = model.Attribute("AOMap").Value;
            dressLeftSleeve.aoIntensity = float.Parse(model.Attribute("AOIntensity").Value, CultureInfo.InvariantCulture);
            if (GlobalVariables.listOfDressLeftSleeves.Count < GlobalVariables.numOfFreeDressLeftSleeves)
            {
                dressLeftSleeve.unlocked = true;
            }
            else
            {
                dressLeftSleeve.unlocked = false;
            }
            GlobalVariables.listOfDressLeftSleeves.Add(dressLeftSleeve);
            GlobalVariables.dicOfDressLeftSleeves.Add(dressLeftSleeve.id.ToString(), dressLeftSleeve);
            GlobalVariables.listOfDressLeftSleevesWithNative.Add(dressLeftSleeve);

            if (forStep > 0 && forStep % GlobalVariables.stepForFBNative == 0)
            {
                Sleeve nativeSleeve = new Sleeve();
                nativeSleeve.name = "NATIVE";
                GlobalVariables.listOfDressLeftSleevesWithNative.Add(nativeSleeve);
            }
            forStep++;
        }
        forStep = 0;
        IEnumerable<XElement> xmlListDressRightSleeve = rootxmldescription.Element("dressRightSleeves").Elements("model");
        foreach (XElement model in xmlListDressRightSleeve)
        {
            string name = model.Attribute("name").Value;
            GameObject dressPart = dress.transform.Find("DressSleeves").Find("DressRightSleeves").Find(name).gameObject;
            GameObject thumbDressPart = thumbmodel.transform.Find("DressSleeves").Find(name.Split('_')[0]).gameObject;
            Material matOfPart = FindMaterial(dressPart.GetComponent<Renderer>().sharedMaterials);

            Sleeve dressRightSleeve = new Sleeve(int.Parse(model.Attribute("id").Value), name, dressPart, thumbDressPart, matOfPart);
            dressRightSleeve.refToMaterial = dressPart.GetComponent<Renderer>().sharedMaterial;
            dressRightSleeve.nameOfNormalMap = model.Attribute("NormalMap").Value;
            dressRightSleeve.nameOfAmbientOcclusionMap = model.Attribute("AOMap").Value;
            dressRightSleeve.aoIntensity = float.Parse(model.Attribute("AOIntensity").Value, CultureInfo.InvariantCulture);
            if (GlobalVariables.listOfDressRightSleeves.Count < GlobalVariables.numOfFreeDressRightSleeves)
            {
                dressRightSleeve.unlocked = true;
            }
            else
            {
                dressRightSleeve.unlocked = false;
            }
            GlobalVariables.listOfDressRightSleeves.Add(dressRightSleeve);
            GlobalVariables.dicOfDressRightSleeves.Add(dressRightSleeve.id.ToString(), dressRightSleeve);
            GlobalVariables.listOfDressRightSleevesWithNative.Add(dressRightSleeve);

            if (forStep > 0 && forStep % GlobalVariables.stepForFBNative == 0)
            {
                Sleeve nativeSleeve = new Sleeve();
                nativeSleeve.name = "NATIVE";
                GlobalVariables.listOfDressRightSleevesWithNative.Add(nativeSleeve);
            }
            forStep++;
        }

        forStep = 0;
        IEnumerable<XElement> xmlListDressTop = rootxmldescription.Element("dressTops").Elements("model");
        foreach (XElement model in xmlListDressTop)
        {
            string name = model.Attribute("name").Value;
            GameObject dressPart = dress.transform.Find("DressTops").Find(name).gameObject;
            GameObject thumbDressPart = thumbmodel.transform.Find("DressTops").Find(name).gameObject;
            Material matOfPart = FindMaterial(dressPart.GetComponent<Renderer>().sharedMaterials);
            DressTop dressTop = new DressTop(int.Parse(model.Attribute("id").Value), name, dressPart, thumbDressPart, matOfPart);
            dressTop.refToMaterial = dressPart.GetComponent<Renderer>().sharedMaterial;
            dressTop.nameOfNormalMap = model.Attribute("NormalMap").Value;
            dressTop.nameOfAmbientOcclusionMap = model.Attribute("AOMap").Value;
            dressTop.aoIntensity = float.Parse(model.Attribute("AOIntensity").Value, CultureInfo.InvariantCulture);

            // Registered before the sleeve lists are filled, because RemoveSleeves later relies on
            // this name-to-id map; a repeated top name throws ArgumentException here.
            GlobalVariables.dicOfDressTopsNameToId.Add(dressTop.name, dressTop.id);

            // Every top starts with all left and right sleeves, holding the same Sleeve objects as
            // the global lists. Each top gets its own placeholders by the same step rule, and
            // RemoveSleeves later empties these for tops that have no sleeves.
            int index = 0;
            foreach (Sleeve leftSleeve in GlobalVariables.listOfDressLeftSleeves)
            {
                dressTop.dicLeftSleeves.Add(leftSleeve.id.ToString(), leftSleeve);
                dressTop.listLeftSleeves.Add(leftSleeve);
                dressTop.listLeftSleevesWithNative.Add(leftSleeve);
                if (index > 0 && index % GlobalVariables.stepForFBNative == 0)
                {
                    Sleeve nativeSleeve = new Sleeve();
                    nativeSleeve.name = "NATIVE";
                    dressTop.listLeftSleevesWithNative.Add(nativeSleeve);
                }
                index++;
            }
            index = 0;
            foreach (Sleeve rightSleeve in GlobalVariables.listOfDressRightSleeves)
            {
                dressTop.dicRightSleeves.Add(rightSleeve.id.ToString(), rightSleeve);
                dressTop.listRightSleeves.Add(rightSleeve);
                dressTop.listRightSleevesWithNative.Add(rightSleeve);
                if (index > 0 && index % GlobalVariables.stepForFBNative == 0)
                {
                    Sleeve nativeSleeve = new Sleeve();
                    nativeSleeve.name = "NATIVE";
                    dressTop.listRightSleevesWithNative.Add(nativeSleeve);
                }
                index++;
            }
            if (GlobalVariables.listOfDressTops.Count < GlobalVariables.numOfFreeDressTops)
            {
                dressTop.unlocked = true;
            }
            else
            {
                dressTop.unlocked = false;
            }
            GlobalVariables.listOfDressTops.Add(dressTop);
            GlobalVariables.dicOfDressTops.Add(dressTop.id.ToString(), dressTop);
            GlobalVariables.listOfDressTopsWithNative.Add(dressTop);
            if (forStep > 0 && forStep % GlobalVariables.stepForFBNative == 0)
            {
                DressTop nativeDressTop = new DressTop();
                nativeDressTop.name = "NATIVE";
                GlobalVariables.listOfDressTopsWithNative.Add(nativeDressTop);
            }
            forStep++;
        }
    }
    /// <summary>
    /// Reads &lt;color&gt; entries whose r, g, b and a are on a 0 to 255 scale and fills the
    /// accessory color list, dictionary and placeholder list; the unlock count comes from
    /// numOfFreeRhinestoneColors.
    /// </summary>
    public static void ParseColorsForAccessories(string nameOfFIle)
    {
        int forStep = 0;

        XElement rootxmldescription = GetRootXElementFromFile(nameOfFIle, true);
        IEnumerable<XElement> xmlListColor = rootxmldescription.Elements("color");
        foreach (XElement model in xmlListColor)
        {
            float r = float.Parse(model.Attribute("r").Value, CultureInfo.InvariantCulture);
            float g = float.Parse(model.Attribute("g").Value, CultureInfo.InvariantCulture);
            float b = float.Parse(model.Attribute("b").Value, CultureInfo.InvariantCulture);
            float a = float.Parse(model.Attribute("a").Value, CultureInfo.InvariantCulture);
            // Each channel is scaled to Unity's 0 to 1 range: 255 gives 1.0 and 128 gives about
            // 0.502. Values above 255 give channels above 1, as Color does not clamp.
            Color c = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
            MaterialColor mc = new MaterialColor(int.Parse(model.Attribute("id").Value), c);

            if (GlobalVariables.listOfColorsForAccessories.Count < GlobalVariables.numOfFreeRhinestoneColors)
            {
                mc.unlocked = true;
            }
            else
            {
                mc.unlocked = false;
            }
            GlobalVariables.listOfColorsForAccessories.Add(mc);
            GlobalVariables.dicOfColorsForAccessories.Add(mc.id.ToString(), mc);
            GlobalVariables.listOfColorsForAccessoriesWithNative.Add(mc);
            if (forStep > 0 && forStep % GlobalVariables.stepForFBNative == 0)
            {
                MaterialColor mc2 = new MaterialColor();
                mc2.name = "NATIVE";
                GlobalVariables.listOfColorsForAccessoriesWithNative.Add(mc2);
            }
            forStep++;
        }
    }
    /// <summary>
    /// Same steps as ParseColorsForAccessories, but for dress-part colors, which patterns and saved
    /// designs resolve through dicOfColors; the unlock count comes from numOfFreeDressColors.
    /// </summary>
    public static void ParseColorsForDressPart(string nameOfFIle)
    {
        int forStep = 0;

        XElement rootxmldescription = GetRootXElementFromFile(nameOfFIle, true);
        IEnumerable<XElement> xmlListColor = rootxmldescription.Elements("color");
        foreach (XElement model in xmlListColor)
        {
            float r = float.Parse(model.Attribute("r").Value, CultureInfo.InvariantCulture);
            float g = float.Parse(model.Attribute("g").Value, CultureInfo.InvariantCulture);
            float b = float.Parse(model.Attribute("b").Value, CultureInfo.InvariantCulture);
            float a = float.Parse(model.Attribute("a").Value, CultureInfo.InvariantCulture);
            Color c = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
            MaterialColor mc = new MaterialColor(int.Parse(model.Attribute("id").Value), c);

            if (GlobalVariables.listOfColors.Count < GlobalVariables.numOfFreeDressColors)
            {
                mc.unlocked = true;
            }
            else
            {
                mc.unlocked = false;
            }
            GlobalVariables.listOfColors.Add(mc);
            GlobalVariables.dicOfColors.Add(mc.id.ToString(), mc);
            GlobalVariables.listOfColorsWithNative.Add(mc);
            if (forStep > 0 && forStep % GlobalVariables.stepForFBNative == 0)
            {
                MaterialColor mc2 = new MaterialColor();
                mc2.name = "NATIVE";
                GlobalVariables.listOfColorsWithNative.Add(mc2);
            }
            forStep++;
        }
    }
    /// <summary>
    /// Each child element of the root holds one integer. A missing element makes .Value throw on
    /// null, and text that is not an integer makes int.Parse throw, so a partial file stops
    /// ParseXMLS here.
    /// </summary>
    public static void ParseNumberOfFreeElements(string nameOfFIle)
    {
        XElement rootxmldescription = GetRootXElementFromFile(nameOfFIle, true);
        GlobalVariables.numOfFreeDressTops = int.Parse(rootxmldescription.Element("dressTop").Value);
        GlobalVariables.numOfFreeDressBottoms = int.Parse(rootxmldescription.Element("dressBottom").Value);
        GlobalVariables.numOfFreeDressBelts = int.Parse(rootxmldescription.Element("dressBelt").Value);
        GlobalVariables.numOfFreeDressLeftSleeves = int.Parse(rootxmldescription.Element("dressLeftSleeve").Value);
        GlobalVariables.numOfFreeDressRightSleeves = int.Parse(rootxmldescription.Element("dressRightSleeve").Value);
        // This count is also the unlock limit that ParseMaterials uses for detail materials.
        GlobalVariables.numOfFreeDressMaterials = int.Parse(rootxmldescription.Element("dressMaterial").Value);
        GlobalVariables.numOfFreeDressColors = int.Parse(rootxmldescription.Element("dressColor").Value);
        GlobalVariables.numOfFreeRhinestoneColors = int.Parse(rootxmldescription.Element("rhinestoneColor").Value);
        GlobalVariables.numOfFreeDressPatterns = int.Parse(rootxmldescription.Element("dressPattern").Value);
        GlobalVariables.numOfFreeDressRibbons = int.Parse(rootxmldescription.Element("dressRibbon").Value);
        GlobalVariables.numOfFreeDressRhinestones = int.Parse(rootxmldescription.Element("dressRhinestone").Value);

    }
    /// <summary>
    /// Fills ribbons and then rhinestones from the &lt;ribbons&gt; and &lt;rhinestones&gt;
    /// sections, each paired with a scene object of the same name under Decorations and
    /// ThumbDecorations. ParseColorsForAccessories must run first so the rhinestone default color
    /// exists.
    /// </summary>
    public static void ParseAccesories(string nameOfFile)
    {
        // index serves both loops and is reset between them, so placeholder spacing restarts for
        // rhinestones.
        int index = 0;
        XElement rootxmldescription = GetRootXElementFromFile(nameOfFile, true);

        XElement pathForRibbons = rootxmldescription.Element("ribbons");
        IEnumerable<XElement> xmlListRibbons = pathForRibbons.Elements("decoration");
        foreach (XElement model in xmlListRibbons)
        {
            string nameOfModel = model.Attribute("name").Value;
            int idOfModel = int.Parse(model.Attribute("id").Value);

            // The scene paths are searched again with GameObject.Find for every decoration; an
            // entry with no matching child throws on .gameObject.
            GameObject modelInstatiate = GameObject.Find("3dScene").transform.Find("Model").Find("Decorations").Find(nameOfModel).gameObject;
            GameObject thumbmodelInstatiate = GameObject.Find("3dScene").transform.Find("Model").Find("ThumbDecorations").Find(nameOfModel).gameObject;

            // No material goes to the constructor; the ribbon's Unity material is taken from its
            // child named Model two lines below.
            Ribbon ribbon = new Ribbon(idOfModel, nameOfModel, modelInstatiate, thumbmodelInstatiate, null);
            // New ribbons start at half of maxScale.
            ribbon.scaleValue = GlobalVariables.maxScale / 2;
            ribbon.refToMaterial = modelInstatiate.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial;
            ribbon.nameOfNormalMap = model.Attribute("NormalMap").Value;
            ribbon.nameOfAmbientOcclusionMap = model.Attribute("AOMap").Value;

            // ResetMaterial runs before the three assignments below, so the material and maps
            // copied afterwards are the values that remain.
            ribbon.refToDressMat.typeOfDress = "Ribbons";
            ribbon.refToDressMat.ResetMaterial();
            ribbon.refToDressMat.material = ribbon.refToMaterial;
            ribbon.refToDressMat.normalMap = ribbon.normalMap;
            ribbon.refToDressMat.ambientOcclusionMap = ribbon.ambientOcclusionMap;
            if (GlobalVariables.listOfRibbons.Count < GlobalVariables.numOfFreeDressRibbons)
            {
                ribbon.unlocked = true;
            }
            else
            {
                ribbon.unlocked = false;
            }
            // Ribbons go into the dictionary before the list, so a duplicate id throws before
            // either list is changed.
            GlobalVariables.dicOfRibbons.Add(ribbon.id.ToString(), ribbon);
            GlobalVariables.listOfRibbons.Add(ribbon);
            GlobalVariables.listOfRibbonsWithNative.Add(ribbon);

            if (index > 0 && index % GlobalVariables.stepForFBNative == 0)
            {
                Ribbon ribbonNative = new Ribbon();
                ribbonNative.name = "NATIVE";
                GlobalVariables.listOfRibbonsWithNative.Add(ribbonNative);
            }
            index++;
        }

        index = 0;
        XElement pathForRhinestone = rootxmldescription.Element("rhinestones");
        // Every rhinestone gets the same default color: the accessory color whose id equals
        // startColorOfRhinestones. If no color with that id was parsed, the lookup throws
        // KeyNotFoundException.
        int colorDefaultIndex = GlobalVariables.startColorOfRhinestones;
        IEnumerable<XElement> xmlListRhinestones = pathForRhinestone.Elements("decoration");
        foreach (XElement model in xmlListRhinestones)
        {
            string nameOfModel = model.Attribute("name").Value;
            int idOfModel = int.Parse(model.Attribute("id").Value);
            GameObject modelInstatiate = GameObject.Find("3dScene").transform.Find("Model").Find("Decorations").Find(nameOfModel).gameObject;
            GameObject thumbmodelInstatiate = GameObject.Find("3dScene").transform.Find("Model").Find("ThumbDecorations").Find(nameOfModel).gameObject;

            Rhinestone rhinestone = new Rhinestone(idOfModel, nameOfModel, modelInstatiate, thumbmodelInstatiate, null);
            rhinestone.refToDressMat.color1 = GlobalVariables.dicOfColorsForAccessories[colorDefaultIndex.ToString()];
            // Rhinestones set scale while ribbons set scaleValue; both start at half of maxScale.
            rhinestone.scale = GlobalVariables.maxScale / 2;
            if (GlobalVariables.listOfRhinestones.Count < GlobalVariables.numOfFreeDressRhinestones)
            {
                rhinestone.unlocked = true;
            }
            else
            {
                rhinestone.unlocked = false;
            }
            GlobalVariables.listOfRhinestones.Add(rhinestone);
            GlobalVariables.dicOfRhinestones.Add(rhinestone.id.ToString(), rhinestone);
            GlobalVariables.listOfRhinestonesWithNative.Add(rhinestone);

            if (index > 0 && index % GlobalVariables.stepForFBNative == 0)
            {
                Rhinestone nativeRhinestone = new Rhinestone();
                nativeRhinestone.name = "NATIVE";
                GlobalVariables.listOfRhinestonesWithNative.Add(nativeRhinestone);
            }
            index++;
        }
    }
    /// <summary>
    /// Builds patterns from &lt;Pattern&gt; entries. Each pattern resolves one to three color ids
    /// against dicOfColors and copies the values of the first detail material.
    /// ParseColorsForDressPart and ParseMaterials must have run.
    /// </summary>
    public static void ParsePatterns(string nameOfFile)
    {
        XElement rootxmldescription = GetRootXElementFromFile(nameOfFile, true);

        IEnumerable<XElement> xmlListPatterns = rootxmldescription.Elements("Pattern");
        int tempIndex = 0;
        foreach (XElement model in xmlListPatterns)
        {
            Pattern pattern = new Pattern();
            if (GlobalVariables.listOfPatterns.Count > GlobalVariables.numOfFreeDressMaterials)
            {
                pattern.unlocked = false;
            }
            else
            {
                pattern.unlocked = true;
            }
            pattern.numOfColors = int.Parse(model.Attribute("numOfColors").Value);
            // The id text goes through int.Parse and back to a string, so " 07 " and "7" both
            // resolve to the key "7".
            pattern.color1 = GlobalVariables.dicOfColors[int.Parse(model.Element("Color1").Value).ToString()];
            // Color2 is read for two or more colors and Color3 only for exactly three; with one
            // color, neither element is read.
            if (pattern.numOfColors >= 2)
            {
                pattern.color2 = GlobalVariables.dicOfColors[int.Parse(model.Element("Color2").Value).ToString()];
            }
            if (pattern.numOfColors == 3)
            {
                pattern.color3 = GlobalVariables.dicOfColors[int.Parse(model.Element("Color3").Value).ToString()];
            }
            pattern.id = int.Parse(model.Attribute("id").Value);
            // Copies values from listOfDetailMaps[0], so a Materials file with no entries makes
            // this throw ArgumentOutOfRangeException.
            pattern.detailMap.SetValues(GlobalVariables.listOfDetailMaps[0]);
            pattern.startTile = float.Parse(model.Element("TextureTile").Value, CultureInfo.InvariantCulture);
            pattern.nameOfChannelMap = model.Element("NameOfChannelMap").Value;
            // With numOfFreeDressPatterns = 4, the patterns at positions 0 to 3 end up unlocked
            // and the rest locked.
            if (GlobalVariables.listOfPatterns.Count < GlobalVariables.numOfFreeDressPatterns)
            {
                pattern.unlocked = true;
            }
            else
            {
                pattern.unlocked = false;
            }
            GlobalVariables.listOfPatterns.Add(pattern);
            GlobalVariables.dicOfPatterns.Add(pattern.id.ToString(), pattern);
            GlobalVariables.listOfPatternsWithNative.Add(pattern);
            if (tempIndex > 0 && tempIndex % GlobalVariables.stepForFBNative == 0)
            {
                Pattern nativePattern = new Pattern();
                nativePattern.name = "NATIVE";
                GlobalVariables.listOfPatternsWithNative.Add(nativePattern);

            }
            tempIndex++;
        }

    }
    /// <summary>
    /// Builds detail materials from &lt;Material&gt; entries into listOfDetailMaps, its dictionary
    /// and its placeholder list. ParsePatterns reads the first one by position, and saved designs
    /// look them up by id.
    /// </summary>
    public static void ParseMaterials(string nameOfFile)
    {
        XElement rootxmldescription = GetRootXElementFromFile(nameOfFile, true);

        IEnumerable<XElement> xmlListMaterials = rootxmldescription.Elements("Material");
        int tempIndex = 0;
        foreach (XElement model in xmlListMaterials)
        {
            DressMaterial material = new DressMaterial();
            if (GlobalVariables.listOfDetailMaps.Count > GlobalVariables.numOfFreeDressMaterials)
            {
                material.unlocked = false;
            }
            else
            {
                material.unlocked = true;
            }
            material.id = int.Parse(model.Attribute("id").Value);
            material.intensity = float.Parse(model.Element("Intensity").Value, CultureInfo.InvariantCulture);
            // Specular is one 0 to 255 intensity turned into a grey. For example, 51 gives (0.2,
            // 0.2, 0.2) with alpha 1 from the three-argument Color constructor.
            int specularIntensity = int.Parse(model.Element("Specular").Value);
            material.specularColor = new Color(specularIntensity / 255f, specularIntensity / 255f, specularIntensity / 255f);
            material.smoothness = float.Parse(model.Element("Smoothness").Value, CultureInfo.InvariantCulture);
            material.detailNormalMapTile = float.Parse(model.Element("DetailNormalMapTile").Value, CultureInfo.InvariantCulture);
            material.nameOfDetalNormalMap = model.Element("NameOfDetailNormalMap").Value;
            // With numOfFreeDressMaterials = 2, materials 0 and 1 end up unlocked.
            if (GlobalVariables.listOfDetailMaps.Count < GlobalVariables.numOfFreeDressMaterials)
            {
                material.unlocked = true;
            }
            else
            {
                material.unlocked = false;
            }
            GlobalVariables.listOfDetailMaps.Add(material);
            GlobalVariables.dicOfDetailMaps.Add(material.id.ToString(), material);
            GlobalVariables.listOfDetailMapsWithNative.Add(material);
            if (tempIndex > 0 && tempIndex % GlobalVariables.stepForFBNative == 0)
            {
                DressMaterial nativePattern = new DressMaterial();
                nativePattern.name = "NATIVE";
                GlobalVariables.listOfDetailMapsWithNative.Add(nativePattern);
            }
            tempIndex++;
        }
    }


    /// <summary>
    /// Casts a ray from the camera through a screen point in pixels, up to 500 units, and returns
    /// the object of the first collider hit, or null on a miss. Physics.Raycast treats the int as a
    /// layer mask, so callers pass bit flags such as 1 &lt;&lt; 8 rather than a layer index.
    /// </summary>
    public static GameObject RaycastFunction(Vector3 vector, int layer, Camera camera)
    {
        Ray ray = camera.ScreenPointToRay(vector);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 500.0f, layer))
        {
            return hit.collider.gameObject;
        }
        return null;
    }
    /// <summary>
    /// Loads one saved design into the scene. Positive indexName values read user saves from
    /// persistentDataPath; zero or negative ones read bundled files under Resources/SAVED_DESIGNS.
    /// </summary>
    public static void GetCurrentDesign(SaveItem sItem)
    {
        XElement rootxmldescription;
        if (sItem.indexName > 0)
        {
            string pathBase = Path.Combine(GetDataPath(false), "SAVED_DESIGNS");
            if (File.Exists(pathBase) == false)
            {
                Directory.CreateDirectory(pathBase);
            }
            // The file name is userName, an underscore and the index, matching what
            // SaveCurrentDesign writes, for example guest_3.xml.
            string path = Path.Combine(pathBase, sItem.userName + "_" + sItem.indexName + ".xml");
            string data;
            using (StreamReader reader = new StreamReader(path))
            {
                data = reader.ReadToEnd();
            }
            rootxmldescription = XElement.Parse(data);
        }
        else
        {
            // The Resources path has no extension, as GetRootXElementFromFile requires; a negative
            // index gives a name such as guest_-1.
            rootxmldescription = GetRootXElementFromFile("SAVED_DESIGNS/" + sItem.userName + "_" + sItem.indexName.ToString(), true);
        }
        // Both branches hand the parsed root to ParseSavedDesign, which replaces the current
        // dress.
        ParseSavedDesign(rootxmldescription);
    }
    /// <summary>
    /// Fills listSaveItem from the bundled StartSave index in Resources and then, if it exists,
    /// from the user's index in persistentDataPath; both add to the same list, in that order.
    /// </summary>
    public static void ParseSaveItems()
    {
        string dataPath = GetDataPath(false);
        string path = Path.Combine(dataPath, "SAVED_DESIGNS");
        // Creates the save folder if it is absent, so later saves can write into it.
        if (Directory.Exists(path) == false)
        {
            Directory.CreateDirectory(path);
        }
        ParseSaveItem(GetRootXElementFromFile("SAVED_DESIGNS/StartSave", true));
        // The second read loads the user's index that UpadateSavedItems writes.
        path = Path.Combine(path, "StartSave.xml");
        if (File.Exists(path))
        {
            ParseSaveItem(GetRootXElementFromFile("SAVED_DESIGNS/StartSave", false));
        }
        else
        {
            // A missing user index is only logged; the bundled entries loaded above stay in the
            // list.
            Debug.Log("NE POSTOJI ~~~~~~~~~~~" + path + "~~~~~~~~~~~~~~~");
        }
    }
    /// <summary>
    /// Adds one SaveItem per &lt;saveItem&gt; entry unless PlayerPrefs stores "deleted" under its
    /// userName_indexName key; any other stored value keeps the item.
    /// </summary>
    public static void ParseSaveItem(XElement xmlRoot)
    {
        IEnumerable<XElement> xmlListSaveItems = xmlRoot.Elements("saveItem");

        foreach (XElement model in xmlListSaveItems)
        {
            int indexName = int.Parse(model.Attribute("indexName").Value);
            string userName = model.Attribute("userName").Value;
            string date = model.Attribute("date").Value;
            // The date must match "dd.MM.yyyy HH:mm:ss" exactly, the layout CreateXMLSaveItem
            // writes; any other layout throws FormatException.
            DateTime dateTime = DateTime.ParseExact(date, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            SaveItem temp = new SaveItem(indexName, userName, dateTime);

            if (PlayerPrefs.GetString(temp.userName + "_" + temp.indexName) != "deleted")
            {
                GlobalVariables.listSaveItem.Add(temp);
            }
        }
    }
    /// <summary>
    /// Replaces the current dress with a saved one. It hides and clears the current parts, then
    /// looks up each saved part by id in the catalog and restores its material. It puts each part
    /// on the dress, recreates every decoration and restores the model's rotation. ParseXMLS must
    /// have run so the catalog dictionaries are filled.
    /// </summary>
    public static void ParseSavedDesign(XElement xmlRoot)
    {
        if (GlobalVariables.dress.dressBottom != null)
        {
            GlobalVariables.dress.dressBottom.Hide();
        }
        GlobalVariables.dress.dressBottom = null;
        if (GlobalVariables.dress.dressTop != null)
        {
            GlobalVariables.dress.dressTop.Hide();
        }
        GlobalVariables.dress.dressTop = null;
        if (GlobalVariables.dress.sleeveLeft != null)
        {
            GlobalVariables.dress.sleeveLeft.Hide();
        }
        GlobalVariables.dress.sleeveLeft = null;
        if (GlobalVariables.dress.sleeveRight != null)
        {
            GlobalVariables.dress.sleeveRight.Hide();
        }
        GlobalVariables.dress.sleeveRight = null;
        if (GlobalVariables.dress.belt != null)
        {
            GlobalVariables.dress.belt.Hide();
        }
        GlobalVariables.dress.belt = null;
        GlobalVariables.dress.dicOfAccessories = new Dictionary<string, Accessories>();

        DressTop dressTop = new DressTop();
        DressBottom dressBottom = new DressBottom();
        Belt belt = new Belt();
        Sleeve leftSleeve = new Sleeve();
        Sleeve rightSleeve = new Sleeve();

        XElement partOfDress = xmlRoot.Element("DressParts");
        XElement topDress = partOfDress.Element("DressTop");
        // Top, bottom and belt are required: a missing element or unknown id throws. The catalog
        // object itself is changed, so its textures and material values now come from the saved
        // design.
        dressTop = GlobalVariables.dicOfDressTops[topDress.Attribute("id").Value];
        dressTop.LoadTextures_AO_N();
        dressTop.refToDressMat.SetValues(ParseSavedMaterial(topDress, false));

        XElement bottomDress = partOfDress.Element("DressBottom");
        dressBottom = GlobalVariables.dicOfDressBottoms[bottomDress.Attribute("id").Value];
        dressBottom.LoadTextures_AO_N();
        dressBottom.refToDressMat.SetValues(ParseSavedMaterial(bottomDress, false));

        XElement beltDress = partOfDress.Element("Belt");
        belt = GlobalVariables.dicOfDressBelts[beltDress.Attribute("id").Value];
        belt.LoadTextures_AO_N();
        belt.refToDressMat.SetValues(ParseSavedMaterial(beltDress, false));

        // Sleeves are optional. A design saved with an absent or hidden sleeve has no element for
        // it, so no sleeve is set on that side.
        if (partOfDress.Element("LeftSleeve") != null)
        {
            XElement leftSleeveDress = partOfDress.Element("LeftSleeve");
            leftSleeve = GlobalVariables.dicOfDressLeftSleeves[leftSleeveDress.Attribute("id").Value];
            leftSleeve.LoadTextures_AO_N();
            leftSleeve.refToDressMat.SetValues(ParseSavedMaterial(leftSleeveDress, false));
            GlobalVariables.dress.SetLeftSleeve(leftSleeve);
        }
        if (partOfDress.Element("RightSleeve") != null)
        {
            XElement rightSleeveDress = partOfDress.Element("RightSleeve");
            rightSleeve = GlobalVariables.dicOfDressRightSleeves[rightSleeveDress.Attribute("id").Value];
            rightSleeve.LoadTextures_AO_N();
            rightSleeve.refToDressMat.SetValues(ParseSavedMaterial(rightSleeveDress, false));
            GlobalVariables.dress.SetRightSleeve(rightSleeve);
        }
        // Parts are placed only after all their materials are restored: sleeves first, then belt,
        // bottom and top.
        GlobalVariables.dress.SetBelt(belt);
        GlobalVariables.dress.SetDressBottom(dressBottom);
        GlobalVariables.dress.SetDressTop(dressTop);

        XElement accessories = xmlRoot.Element("Accessories");
        IEnumerable<XElement> xmlListAccessories = accessories.Elements("Decoration");
        // Each decoration is rebuilt from its saved values and placed through AccessoriesMenager,
        // which must set GlobalVariables.currentAccessories. The lines after the call dereference
        // that field, so a null there throws NullReferenceException.
        foreach (XElement decoration in xmlListAccessories)
        {
            Accessories modelInstatiate = new Accessories();
            modelInstatiate.SetValuesForInstantiate(ParseSavedAccessories(decoration));
            modelInstatiate.LoadTextures_AO_N();
            GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
            GlobalVariables.dress.currentAccesoriesForPlaceing.SetValuesForInstantiate(modelInstatiate);
            GlobalVariables.typeOfDressPart = modelInstatiate.placedOnDressPart;
            GlobalVariables.currentAccessories = null;
            GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().InstantiateCurrentAccessoriesForPlaceing(true, false);
            // The saved local position and Euler angles replace wherever instantiation put the
            // model, and are then recorded as its last position and rotation.
            GlobalVariables.currentAccessories.refToModel.transform.localPosition = modelInstatiate.position;
            GlobalVariables.currentAccessories.refToModel.transform.localEulerAngles = modelInstatiate.localEulerAngles;
            GlobalVariables.currentAccessories.SetLastPosition();
            GlobalVariables.currentAccessories.SetLastGlobalRotation();
        }
        // Cleared after the loop, so the last placed decoration is not left in currentAccessories.
        GlobalVariables.currentAccessories = null;
        // Only the Y rotation is stored. It goes both to RotationOfModel and directly onto
        // RotationHolder, with X and Z set to 0.
        float dressRotationY = float.Parse(partOfDress.Attribute("Rotation").Value, CultureInfo.InvariantCulture);
        Vector3 dressEulerAngles = new Vector3(0.0f, dressRotationY, 0.0f);

        GameObject.Find("ScriptsHolder").GetComponent<RotationOfModel>().SetAngleForRotation(dressRotationY);

        GameObject.Find("3dScene").transform.Find("Model").Find("RotationHolder").transform.localEulerAngles = dressEulerAngles;
        GameObject.Find("ScriptsHolder").GetComponent<RotationOfModel>().ResotreHorisontalRotation();

        // Leaves belts as the selected part type after loading.
        GlobalVariables.typeOfDressPart = "DressBelts";
    }
    /// <summary>
    /// Rebuilds a Pattern from a part's &lt;Material&gt; child. For dress parts it copies the
    /// catalog pattern with the saved id, then overrides the colors, tile and detail material. For
    /// rhinestones it reads only Color1, from the accessory colors.
    /// </summary>
    private static Pattern ParseSavedMaterial(XElement rootOfMaterial, bool isRhinestone)
    {
        XElement matObject = rootOfMaterial.Element("Material");
        Pattern mat = new Pattern();
        if (isRhinestone == false)
        {
            // numOfColors is set before SetValues runs, and the check further down uses whatever
            // value is left after that copy.
            mat.numOfColors = int.Parse(matObject.Attribute("numOfColors").Value);
            mat.SetValues(GlobalVariables.dicOfPatterns[matObject.Attribute("id").Value]);
            mat.color1 = GlobalVariables.dicOfColors[matObject.Element("Color1").Attribute("id").Value];
        }
        else
        {
            mat.color1 = GlobalVariables.dicOfColorsForAccessories[matObject.Element("Color1").Attribute("id").Value];
        }
        // Tile and extra colors are read only for dress materials with more than one color, so a
        // one-color material keeps its current tile.
        if (isRhinestone == false && mat.numOfColors > 1)
        {
            mat.currentTile = int.Parse(matObject.Attribute("tile").Value);
            if (mat.numOfColors >= 2)
            {
                mat.color2 = GlobalVariables.dicOfColors[matObject.Element("Color2").Attribute("id").Value];
            }
            if (mat.numOfColors == 3)
            {
                mat.color3 = GlobalVariables.dicOfColors[matObject.Element("Color3").Attribute("id").Value];
            }
        }
        if (isRhinestone == false)
        {
            // Rhinestones skip this line, so the next line loads textures for the detail material
            // that a new Pattern already has; ParsePatterns likewise relies on a new Pattern
            // having one.
            mat.detailMap = GlobalVariables.dicOfDetailMaps[matObject.Element("DetailMap").Attribute("id").Value];
        }
        mat.detailMap.LoadTextures();
        mat.LoadTextures();
        return mat;
    }
    /// <summary>
    /// Builds an Accessories value from a &lt;Decoration&gt; entry. It takes catalog values by id,
    /// from rhinestones or ribbons according to IsRhinestone. It then adds the saved material, Z
    /// rotation, scale, dress part, local position and Euler angles.
    /// </summary>
    private static Accessories ParseSavedAccessories(XElement rootOfDecoration)
    {
        Accessories acc = new Accessories();
        Pattern mat = null;
        if (bool.Parse(rootOfDecoration.Attribute("IsRhinestone").Value))
        {
            acc.SetValues(GlobalVariables.dicOfRhinestones[rootOfDecoration.Attribute("id").Value]);
            mat = ParseSavedMaterial(rootOfDecoration, true);
        }
        else
        {
            acc.SetValues(GlobalVariables.dicOfRibbons[rootOfDecoration.Attribute("id").Value]);
            mat = ParseSavedMaterial(rootOfDecoration, false);
            // Ribbon materials take their AO map, normal map and Unity material from the catalog
            // ribbon, because the saved file stores only ids, tile and colors.
            mat.ambientOcclusionMap = acc.ambientOcclusionMap;
            mat.normalMap = acc.normalMap;
            mat.material = acc.refToMaterial;
        }
        // Links the material to the accessory through the accessory's instantiateId.
        mat.idOfAccessory = acc.instantiateId;
        acc.refToDressMat = mat;
        // ZRotation and Scale are the values SaveCurrentDesign read from the child Model's world Z
        // angle and its local X scale.
        acc.rotationZ = float.Parse(rootOfDecoration.Attribute("ZRotation").Value, CultureInfo.InvariantCulture);
        acc.scale = float.Parse(rootOfDecoration.Attribute("Scale").Value, CultureInfo.InvariantCulture);
        acc.placedOnDressPart = rootOfDecoration.Attribute("OnDressPart").Value;

        XElement posOfModel = rootOfDecoration.Element("Position");
        Vector3 pos;
        pos.x = float.Parse(posOfModel.Attribute("x").Value, CultureInfo.InvariantCulture);
        pos.y = float.Parse(posOfModel.Attribute("y").Value, CultureInfo.InvariantCulture);
        pos.z = float.Parse(posOfModel.Attribute("z").Value, CultureInfo.InvariantCulture);

        XElement rotOfModel = rootOfDecoration.Element("Rotation");
        Vector3 rot;
        rot.x = float.Parse(rotOfModel.Attribute("x").Value, CultureInfo.InvariantCulture);
        rot.y = float.Parse(rotOfModel.Attribute("y").Value, CultureInfo.InvariantCulture);
        rot.z = float.Parse(rotOfModel.Attribute("z").Value, CultureInfo.InvariantCulture);
        acc.localEulerAngles = rot;
        acc.position = pos;
        return acc;
    }
    /// <summary>
    /// Writes the current dress to SAVED_DESIGNS/&lt;user&gt;_&lt;id&gt;.xml under
    /// persistentDataPath, then appends a SaveItem for it and rewrites the StartSave index. Saving
    /// the same id again overwrites the design file but adds another SaveItem entry.
    /// </summary>
    public static void SaveCurrentDesign(int id)
    {
        string userName = string.Empty;
        // Without a stored user, the design is saved as "guest", and that name is stored, so later
        // saves and loads use the same prefix.
        if (PlayerPrefs.HasKey("user"))
        {
            userName = PlayerPrefs.GetString("user");
        }
        else
        {
            userName = "guest";
            PlayerPrefs.SetString("user", "guest");
        }

        string pathBase = Path.Combine(GetDataPath(false), "SAVED_DESIGNS");
        if (File.Exists(pathBase) == false)
        {
            Directory.CreateDirectory(pathBase);
        }
        string path = Path.Combine(pathBase, userName + "_" + id.ToString() + ".xml");
        XElement xml = new XElement("Dress");
        XElement parts = new XElement("DressParts");
        // Only the Y rotation of RotationHolder is kept, which is all ParseSavedDesign restores.
        float rotation = GameObject.Find("3dScene").transform.Find("Model").Find("RotationHolder").transform.localEulerAngles.y;
        // LINQ to XML writes the float in invariant form, so the invariant float.Parse in
        // ParseSavedDesign reads it back.
        parts.SetAttributeValue("Rotation", rotation);

        XElement topPart = new XElement("DressTop");
        // Top, bottom and belt are written every time, so all three must be non-null on the
        // current dress.
        topPart.SetAttributeValue("id", GlobalVariables.dress.dressTop.id.ToString());
        topPart.Add(SaveDressMaterial(GlobalVariables.dress.dressTop.refToDressMat, false));

        XElement botPart = new XElement("DressBottom");
        botPart.SetAttributeValue("id", GlobalVariables.dress.dressBottom.id.ToString());
        botPart.Add(SaveDressMaterial(GlobalVariables.dress.dressBottom.refToDressMat, false));

        XElement beltPart = new XElement("Belt");
        beltPart.SetAttributeValue("id", GlobalVariables.dress.belt.id.ToString());
        beltPart.Add(SaveDressMaterial(GlobalVariables.dress.belt.refToDressMat, false));

        parts.Add(topPart);
        parts.Add(botPart);
        parts.Add(beltPart);

        // A sleeve is written only if it exists and is shown, so a hidden sleeve loads back as no
        // sleeve.
        if (GlobalVariables.dress.sleeveLeft != null)
        {
            if (GlobalVariables.dress.sleeveLeft.show)
            {
                XElement leftSleevePart = new XElement("LeftSleeve");
                leftSleevePart.SetAttributeValue("id", GlobalVariables.dress.sleeveLeft.id.ToString());
                leftSleevePart.Add(SaveDressMaterial(GlobalVariables.dress.sleeveLeft.refToDressMat, false));
                parts.Add(leftSleevePart);
            }
        }
        if (GlobalVariables.dress.sleeveRight != null)
        {
            if (GlobalVariables.dress.sleeveRight.show)
            {
                XElement rightSleevePart = new XElement("RightSleeve");
                rightSleevePart.SetAttributeValue("id", GlobalVariables.dress.sleeveRight.id.ToString());
                rightSleevePart.Add(SaveDressMaterial(GlobalVariables.dress.sleeveRight.refToDressMat, false));
                parts.Add(rightSleevePart);
            }
        }
        xml.Add(parts);

        XElement accessories = new XElement("Accessories");

        // Each decoration in lisOfAccessories is read through its scene object, refToModel.
        foreach (Accessories acc in GlobalVariables.dress.lisOfAccessories)
        {
            XElement dec = new XElement("Decoration");
            dec.SetAttributeValue("id", acc.id.ToString());
            dec.SetAttributeValue("IsRhinestone", acc.isRhinestone.ToString());
            // Z rotation is the child Model's world Euler Z, and scale is only its local X, so a
            // scale that differs per axis is not kept.
            dec.SetAttributeValue("ZRotation", acc.refToModel.transform.Find("Model").eulerAngles.z.ToString(CultureInfo.InvariantCulture));
            dec.SetAttributeValue("Scale", acc.refToModel.transform.Find("Model").localScale.x.ToString(CultureInfo.InvariantCulture));
            dec.SetAttributeValue("OnDressPart", acc.placedOnDressPart);
            XElement pos = new XElement("Position");
            pos.SetAttributeValue("x", acc.refToModel.transform.localPosition.x.ToString(CultureInfo.InvariantCulture));
            pos.SetAttributeValue("y", acc.refToModel.transform.localPosition.y.ToString(CultureInfo.InvariantCulture));
            pos.SetAttributeValue("z", acc.refToModel.transform.localPosition.z.ToString(CultureInfo.InvariantCulture));
            XElement rot = new XElement("Rotation");
            rot.SetAttributeValue("x", acc.refToModel.transform.localEulerAngles.x.ToString(CultureInfo.InvariantCulture));
            rot.SetAttributeValue("y", acc.refToModel.transform.localEulerAngles.y.ToString(CultureInfo.InvariantCulture));
            rot.SetAttributeValue("z", acc.refToModel.transform.localEulerAngles.z.ToString(CultureInfo.InvariantCulture));
            dec.Add(pos);
            dec.Add(rot);
            // Rhinestones save only Color1, which matches the rhinestone branch of
            // ParseSavedMaterial.
            if (acc.isRhinestone == true)
            {
                dec.Add(SaveDressMaterial(acc.refToDressMat, true));
            }
            else
            {
                dec.Add(SaveDressMaterial(acc.refToDressMat, false));
            }
            accessories.Add(dec);
        }
        xml.Add(accessories);
        // The design file is written before the index, so an exception while saving the file
        // leaves the index unchanged.
        xml.Save(path);
        // The SaveItem takes the local time of saving, which CreateXMLSaveItem later formats.
        SaveItem itemDesign = new SaveItem(id, userName, DateTime.Now);

        SaveSaveItems(itemDesign);
    }
    /// <summary>
    /// Writes the &lt;Material&gt; element that ParseSavedMaterial reads. Dress materials record
    /// tile, pattern id, color count, Color1, DetailMap, then Color2 and Color3 for two or three
    /// colors; rhinestones record Color1 only. The order of the children does not matter, as the
    /// reader finds them by name.
    /// </summary>
    private static XElement SaveDressMaterial(Pattern mat, bool isRhinestone)
    {
        XElement patternElement = new XElement("Material");
        if (isRhinestone == false)
        {
            patternElement.SetAttributeValue("tile", mat.currentTile);
            patternElement.SetAttributeValue("id", mat.id.ToString());
            patternElement.SetAttributeValue("numOfColors", mat.numOfColors.ToString());
            XElement color1 = new XElement("Color1");
            color1.SetAttributeValue("id", mat.color1.id);
            patternElement.Add(color1);

            XElement detailmap = new XElement("DetailMap");
            detailmap.SetAttributeValue("id", mat.detailMap.id);
            patternElement.Add(detailmap);
            // Any count other than 2 or 3 writes no extra colors.
            if (mat.numOfColors == 3)
            {
                XElement color2 = new XElement("Color2");
                color2.SetAttributeValue("id", mat.color2.id);
                XElement color3 = new XElement("Color3");
                color3.SetAttributeValue("id", mat.color3.id);
                patternElement.Add(color2);
                patternElement.Add(color3);
            }
            if (mat.numOfColors == 2)
            {
                XElement color2 = new XElement("Color2");
                color2.SetAttributeValue("id", mat.color2.id);
                patternElement.Add(color2);
            }
        }
        else
        {
            XElement color1 = new XElement("Color1");
            color1.SetAttributeValue("id", mat.color1.id);
            patternElement.Add(color1);
        }
        return patternElement;
    }
    /// <summary>
    /// Rewrites SAVED_DESIGNS/StartSave.xml in persistentDataPath from the whole of listSaveItem,
    /// replacing the file each time. Items with a negative indexName are left out of the file this
    /// writes.
    /// </summary>
    public static void UpadateSavedItems()
    {
        string pathBase = Path.Combine(GetDataPath(false), "SAVED_DESIGNS");
        if (File.Exists(pathBase) == false)
        {
            Directory.CreateDirectory(pathBase);
        }
        string pathOfFile = Path.Combine(pathBase, "StartSave.xml");
        // The root is <saves>, and ParseSaveItem reads only its <saveItem> children.
        XElement rootOfXml = new XElement("saves");

        foreach (SaveItem sItem in GlobalVariables.listSaveItem)
        {
            if (sItem.indexName >= 0)
            {
                rootOfXml.Add(CreateXMLSaveItem(sItem));
            }
        }
        rootOfXml.Save(pathOfFile);

    }
    /// <summary>
    /// Appends without checking for an entry with the same user and index, then rewrites the index
    /// file.
    /// </summary>
    public static void SaveSaveItems(SaveItem lastSaveItem)
    {
        GlobalVariables.listSaveItem.Add(lastSaveItem);
        UpadateSavedItems();
    }
    /// <summary>
    /// The date layout here must stay the same as the ParseExact pattern in ParseSaveItem, or saved
    /// entries fail to load.
    /// </summary>
    private static XElement CreateXMLSaveItem(SaveItem sItem)
    {
        XElement saveItem = new XElement("saveItem");
        saveItem.SetAttributeValue("indexName", sItem.indexName.ToString());
        saveItem.SetAttributeValue("userName", sItem.userName);
        saveItem.SetAttributeValue("date", sItem.date.ToString("dd.MM.yyyy HH:mm:ss"));
        return saveItem;
    }
}
