/*
 * Holds static state shared across scripts: the current dress and the accessory being placed, plus
 * catalogs of colors, patterns, materials and dress parts. Each catalog is kept as a list, a
 * name-keyed dictionary and a "WithNative" list. The class also holds counts of free items, camera
 * positions and rotation angles keyed by part name, and starting ids. The materials dictionary
 * must hold "WrongPosition" and "WrongPosChangeColor" before any DescriptionForAccessories runs
 * Start.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GlobalVariables
{
    public static int stepForFBNative = 3;

    //dress model
    public static Dress dress;

    //int for ussing for instance instantiateC
    public static int id;

    //current instantiate accessories
    public static Accessories currentAccessories;

    //scale for ussing in scene
    public static float maxScale = 6f;

    //for know did we click on UnityGUI
    public static bool clickedOnGUI;

    //For change color, rhinestone, pattern, ...
    public static string typeOfDressPart;
    public static string typeOfAccessories;

    //For refresh account
    public static string partToRefresh;
    public static string partToRefreshLast;

    public static bool stopedRotateing;

    public static bool unlockAll;

    //Lists and dics for colors, patterns, details material
    public static List<MaterialColor> listOfColors;
    public static Dictionary<string, MaterialColor> dicOfColors;
    public static List<MaterialColor> listOfColorsWithNative;

    public static List<MaterialColor> listOfColorsForAccessories;
    public static Dictionary<string, MaterialColor> dicOfColorsForAccessories;
    public static List<MaterialColor> listOfColorsForAccessoriesWithNative;

    public static List<Pattern> listOfPatterns;
    public static Dictionary<string, Pattern> dicOfPatterns;
    public static List<Pattern> listOfPatternsWithNative;
    public static int[] valuesForTile = new int[] { 1, 2, 3, 4, 5, 6 };

    public static List<DressMaterial> listOfDetailMaps;
    public static Dictionary<string, DressMaterial> dicOfDetailMaps;
    public static List<DressMaterial> listOfDetailMapsWithNative;

    //Lists and dics for dress tops, dress bottom, belt, sleeves
    public static List<DressTop> listOfDressTops;
    public static Dictionary<string, DressTop> dicOfDressTops;
    /// <summary>
    /// Maps a dress top name to an integer id, alongside the name-to-object dictionary above.
    /// </summary>
    public static Dictionary<string, int> dicOfDressTopsNameToId;
    public static List<Belt> listOfDressBelts;
    public static Dictionary<string, Belt> dicOfDressBelts;
    public static List<DressBottom> listOfDressBottoms;
    public static Dictionary<string, DressBottom> dicOfDressBottoms;
    public static List<Sleeve> listOfDressLeftSleeves;
    public static Dictionary<string, Sleeve> dicOfDressLeftSleeves;
    public static List<Sleeve> listOfDressRightSleeves;
    public static Dictionary<string, Sleeve> dicOfDressRightSleeves;

    /// <summary>
    /// Each part category keeps a second list with the "WithNative" suffix next to its plain list.
    /// </summary>
    public static List<DressTop> listOfDressTopsWithNative;
    public static List<Belt> listOfDressBeltsWithNative;
    public static List<DressBottom> listOfDressBottomsWithNative;
    public static List<Sleeve> listOfDressLeftSleevesWithNative;
    public static List<Sleeve> listOfDressRightSleevesWithNative;

    //Lists and dics for rhinestone and ribbons
    public static List<Ribbon> listOfRibbons;
    public static Dictionary<string, Ribbon> dicOfRibbons;

    public static List<Rhinestone> listOfRhinestones;
    public static Dictionary<string, Rhinestone> dicOfRhinestones;

    public static List<Ribbon> listOfRibbonsWithNative;
    public static List<Rhinestone> listOfRhinestonesWithNative;

    public static List<SaveItem> listSaveItem;

    /// <summary>
    /// One free-item count per catalog category.
    /// </summary>
    public static int numOfFreeDressTops;
    public static int numOfFreeDressBottoms;
    public static int numOfFreeDressBelts;
    public static int numOfFreeDressLeftSleeves;
    public static int numOfFreeDressRightSleeves;
    public static int numOfFreeDressMaterials;
    public static int numOfFreeDressColors;
    public static int numOfFreeRhinestoneColors;
    public static int numOfFreeDressPatterns;
    public static int numOfFreeDressRibbons;
    public static int numOfFreeDressRhinestones;

    public static Vector3 startPosition = new Vector3(0.0f, 0.0f, -1f);
    public static Vector3 dressTopPosition = new Vector3(0.0f, 0.07f, -0.6f);
    public static Vector3 dressBottomPosition = new Vector3(0f, -0.27f, -0.65f);
    public static Vector3 dressBeltPosition = new Vector3(0f, -0.08f, -0.4f);
    /// <summary>
    /// Both sleeves share this camera position; they differ only in rotation angle.
    /// </summary>
    public static Vector3 dressSleevePosition = new Vector3(0.0f, -0.04f, -0.5f);

    /// <summary>
    /// Vector3 is a struct, so these entries copy the field values at static initialization, and
    /// later changes to the position fields do not reach the dictionary; the keys match
    /// angelsForRotation.
    /// </summary>
    public static Dictionary<string, Vector3> cameraPositions = new Dictionary<string, Vector3>()
    {
        {"StartPosition", startPosition},
        {"DressBottoms", dressBottomPosition},
        {"DressBelts", dressBeltPosition},
        {"DressTops", dressTopPosition},
        {"DressRightSleeves", dressSleevePosition},
        {"DressLeftSleeves", dressSleevePosition}
    };

    /// <summary>
    /// Indexed directly by DescriptionForAccessories.Start, so a missing key throws
    /// KeyNotFoundException there.
    /// </summary>
    public static Dictionary<string, Material> materials;

    /// <summary>
    /// Sleeves get 90 and 270, every other key 180.
    /// </summary>
    public static Dictionary<string, int> angelsForRotation = new Dictionary<string, int>()
    {
        {"StartPosition", 180},
        {"DressBottoms", 180},
        {"DressBelts", 180},
        {"DressTops", 180},
        {"DressRightSleeves", 90},
        {"DressLeftSleeves", 270}
    };

    public static int currentMessageID;

    public static int startColorId = 30;
    public static int startPatternId = 0;
    public static int startDetailMaterial = 0;
    public static int startColorOfRhinestones = 0;

    public static string rateUrlANDROID = "https://play.google.com/store/apps/details?id=com.example.dressdesigner";
    public static string rateUrlIOS = "https://itunes.apple.com/us/app/prom-dress-designer-games-3d/id0000000000?ls=1&mt=8";
}
