// Host program standing in for Unity's player: builds the two scenes in code, as the game's Unity scenes held them.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the builders for the two scenes; Register hands them to EngineHost under build indices 0
/// and 1, and each builder creates its scene's objects from nothing.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order is shared: index i also picks matNames, centres, sizes and buttons in BuildMain,
    /// and the first four pick the look-at heights. Lower-casing the first letter gives the XML
    /// element name, DressTops to dressTops.
    /// </summary>
    static readonly string[] parts = { "DressTops", "DressBottoms", "DressBelts", "DressLeftSleeves", "DressRightSleeves" };
    /// <summary>
    /// Each name becomes an Image under the language list, with a sprite named Flag plus the name.
    /// </summary>
    static readonly string[] flags = { "Russian", "Turkey", "Serbia", "Germany", "China", "Spain", "Greece", "SaudiArabia", "UnitedKingdom", "Sweden", "Japan", "Poland", "France", "SouthKorea", "Portugal", "America", "Italy" };

    public static void Register()
    {
        // Index 0 is the scene Player.Start loads; Program waits until the loaded level name is
        // Main scene.
        EngineHost.RegisterScene(0, "Loading", BuildLoading);
        EngineHost.RegisterScene(1, "Main scene", BuildMain);
    }

    // Finds or creates each object of the path under root (with a RectTransform under a UI parent) and adds the missing components to the last one.
    static GameObject Make(Transform root, string path, params Type[] comps)
    {
        Transform t = root;
        // Each step looks only at the direct children of the current transform, so Make on a path
        // already built returns the same object and creates nothing new.
        foreach (string n in path.Split('/'))
        {
            Transform c = t.Find(n);
            if (c == null)
            {
                // Under a RectTransform the new object is created with one, so canvas children
                // keep UI layout; SetParent with false keeps its local values rather than its
                // world pose.
                c = (t is RectTransform ? new GameObject(n, typeof(RectTransform)) : new GameObject(n)).transform;
                c.SetParent(t, false);
            }
            t = c;
        }
        foreach (Type ty in comps)
        {
            // Only missing components are added, so a later Make on an existing path can add types
            // to it, as the 3DCamera, the sliders and the Bezier objects get.
            if (t.GetComponent(ty) == null)
            {
                t.gameObject.AddComponent(ty);
            }
        }
        return t.gameObject;
    }

    /// <summary>
    /// Makes the path if needed, makes sure a T is on its last object and returns that T.
    /// </summary>
    static T Get<T>(Transform root, string path) where T : Component
    {
        return Make(root, path, typeof(T)).GetComponent<T>();
    }

    /// <summary>
    /// A fresh white material per call, on the Standard specular shader unless another shader name
    /// is given.
    /// </summary>
    static Material Mat(string name, string shader = "Standard (Specular setup)")
    {
        Material m = new Material(Shader.Find(shader));
        m.name = name;
        m.color = Color.white;
        return m;
    }

    static Mesh MeshNamed(string name)
    {
        Mesh m = new Mesh();
        m.name = name;
        return m;
    }

    static Sprite Spr(string name)
    {
        // The sprite spans the whole 2x2 texture and is named so Show can report it.
        Sprite s = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
        s.name = name;
        return s;
    }

    static AnimationClip Clip()
    {
        return new AnimationClip();
    }

    static AnimationCurve Curve()
    {
        // Runs from 0 to 1 over one time unit and is already at 0.5 by time 0.1.
        return new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.1f, 0.5f), new Keyframe(1, 1));
    }

    /// <summary>
    /// Recursive: the object and every descendant take the layer, so it must run after the subtree
    /// is built, as it does at the end of the strip.
    /// </summary>
    static void Layer(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        foreach (Transform c in t)
        {
            Layer(c, layer);
        }
    }

    static XElement Xml(string name)
    {
        // Reads Resources/XML/NAME.xml under Application.dataPath; a missing file throws from
        // XElement.Load.
        return XElement.Load(Path.Combine(Application.dataPath, "Resources/XML/" + name + ".xml"));
    }

    /// <summary>
    /// Canvas/ProgressBar and Canvas/Loading/Text here are the paths Program reads on every loading
    /// frame, so they must stay in step; the bar starts at 0.
    /// </summary>
    static void BuildLoading()
    {
        Transform cv = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        GameObject s = new GameObject("LoadLevel", typeof(LoadLevelMenager), typeof(LanguageManagerLoad));
        LoadLevelMenager level = s.GetComponent<LoadLevelMenager>();
        level.progressBar = Get<Image>(cv, "ProgressBar");
        level.progressBar.fillAmount = 0;
        LanguageManagerLoad lang = s.GetComponent<LanguageManagerLoad>();
        lang.loadingObj = Get<Text>(cv, "Loading/Text");
        lang.regularFont = new Font("Regular");
        lang.fallBackFont = new Font("Fallback");
        lang.koreanFont = new Font("Korean");
        // A third object carries Input and one more component, with nothing else set on it.
        new GameObject("ZenvirixCMS", typeof(Input), typeof(ZenvirixCMS));
    }

    static void BuildMain()
    {
        // The strip's ScrollMenager first, as the game's script order had it: a press on a card sets clickedOnGUI before the ScriptsHolder's scripts read it.
        GameObject strip = new GameObject("3DScroll", typeof(BoxCollider));
        ScrollMenager scroll = Get<ScrollMenager>(strip.transform, "ScrollHolder");
        // MaterialMenager first: its Awake fills GlobalVariables.materials; ModelMenager before AccessoriesMenager: Start order.
        GameObject scripts = new GameObject("ScriptsHolder", typeof(MaterialMenager), typeof(MenuMenager), typeof(LanguageManager), typeof(FacebookManager),
            typeof(CameraMenager), typeof(ModelMenager), typeof(AccessoriesMenager), typeof(RotationOfModel), typeof(CopyMenager), typeof(HUDFPS), typeof(AudioSource));
        scripts.transform.eulerAngles = new Vector3(0, 180, 0);

        ProceduralMaterial pattern = new ProceduralMaterial(Shader.Find("Custom/PatternRGBWin"));
        pattern.name = "PatternRGBWin";
        string[] names = { "NormalBlendWin", "StandardSpecularSetup", "StandardSpecularSetupCullOff", "RhinestoneShader", "Deselected", "Selected", "SriteTilePattern",
            "SriteTileDetail", "Background", "MaterialForSliderModels", "MaterialForSliderModelsCullOff", "WrongPosition", "WrongPosChangeColor" };
        // Index 0 is the procedural pattern and names[k] lands at mats[k + 1];
        // StandardSpecularSetup uses the built-in specular shader and every other name the Custom/
        // shader of the same name.
        Material[] mats = new Material[] { pattern }.Concat(names.Select(n => Mat(n, n == "StandardSpecularSetup" ? "Standard (Specular setup)" : "Custom/" + n))).ToArray();
        // By that shift mats[6] is Selected, made yellow, and mats[12] and mats[13] are
        // WrongPosition and WrongPosChangeColor, made red.
        mats[6].color = Color.yellow;
        mats[12].color = mats[13].color = Color.red;
        // The list lives on one renderer's shared materials, in the array's order.
        new GameObject("MaterialsHolder", typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterials = mats;

        // The model: parts in RotationHolder space, front = +z (turned 180 to face the camera), right sleeve at +x.
        Transform scene = new GameObject("3dScene").transform;
        Transform rot = Make(scene, "Model/RotationHolder").transform;
        rot.localEulerAngles = new Vector3(0, 180, 0);
        string[] matNames = { "Top", "Bottom", "Belt", "LeftSleeve", "RightSleeve" };
        // One entry per part in parts order: every model of a part sits at the same centre with
        // the same collider size.
        Vector3[] centres = { new Vector3(0, 0.16f, 0), new Vector3(0, -0.3f, 0), new Vector3(0, 0.01f, 0), new Vector3(-0.22f, 0.18f, 0), new Vector3(0.22f, 0.18f, 0) };
        Vector3[] sizes = { new Vector3(0.3f, 0.24f, 0.2f), new Vector3(0.5f, 0.56f, 0.3f), new Vector3(0.3f, 0.06f, 0.2f), new Vector3(0.12f, 0.2f, 0.12f), new Vector3(0.12f, 0.2f, 0.12f) };
        XElement models = Xml("Models");
        for (int i = 0; i < parts.Length; i++)
        {
            bool sleeve = parts[i].EndsWith("Sleeves");
            // For DressLeftSleeves the element is dressLeftSleeves, and each model child gives one
            // part object.
            foreach (XElement m in models.Element(char.ToLower(parts[i][0]) + parts[i].Substring(1)).Elements("model"))
            {
                string name = m.Attribute("name").Value;
                // Sleeve models nest one level deeper, as
                // Dress/DressSleeves/DressLeftSleeves/NAME; each is on layer 8 with its own white
                // material and a collider, and starts inactive.
                GameObject part = Make(rot, "Dress/" + (sleeve ? "DressSleeves/" : "") + parts[i] + "/" + name, typeof(MeshRenderer), typeof(BoxCollider));
                part.layer = 8;
                part.transform.localPosition = centres[i];
                part.GetComponent<BoxCollider>().size = sizes[i];
                part.GetComponent<MeshRenderer>().sharedMaterial = Mat(matNames[i]);
                part.SetActive(false);
                // Sleeves share thumbnails by the text before the first underscore, so A_1 and A_2
                // both map to DressSleeves/A, and the second Get finds the first object and only
                // replaces its mesh.
                string thumb = sleeve ? "DressSleeves/" + name.Split('_')[0] : parts[i] + "/" + name;
                Get<MeshFilter>(scene, "Model/ThumbDress/" + thumb).sharedMesh = MeshNamed(thumb);
            }
        }
        Make(rot, "DecorationsCreated/Rhinestones");
        Make(rot, "DecorationsCreated/Ribbons");
        Make(rot, "SelectionRingHolder/SelectionRing", typeof(Animator));
        // Copy button anchors, one per part in parts order, set in front of each part's centre on
        // z.
        Vector3[] buttons = { new Vector3(0, 0.2f, 0.15f), new Vector3(0, -0.3f, 0.2f), new Vector3(0, 0.01f, 0.15f), new Vector3(-0.25f, 0.2f, 0.15f), new Vector3(0.25f, 0.2f, 0.15f) };
        for (int i = 0; i < parts.Length; i++)
        {
            Transform b = Make(rot, "CopyMenuHolder/" + parts[i]).transform;
            b.localPosition = buttons[i];
            // The copy image is the tap target: layer 15 with a 0.06 by 0.06 collider.
            GameObject copy = Make(b, "ImageHolder/CopyImage", typeof(Animator), typeof(BoxCollider));
            copy.layer = 15;
            copy.GetComponent<BoxCollider>().size = new Vector3(0.06f, 0.06f, 0.01f);
            Make(b, "ImageHolder/PasteImage", typeof(Animator));
            for (int j = 0; j < parts.Length; j++)
            {
                if (j != i)
                {
                    // A Bezier from button i to button j, with control points at the thirds pushed
                    // 0.1 forward on z. For i 0 and j 1, d is (0, -0.5, 0.05), giving (0, 0, 0),
                    // (0, -0.167, 0.117), (0, -0.333, 0.133) and (0, -0.5, 0.05).
                    Vector3 d = buttons[j] - buttons[i], bulge = new Vector3(0, 0, 0.1f);
                    Get<BezierCurve>(b, parts[j]).points = new Vector3[] { Vector3.zero, d / 3 + bulge, d * 2 / 3 + bulge, d };
                    // Same object as the BezierCurve just set, so this only adds the LineRenderer
                    // and SplineWalker.
                    Make(b, parts[j], typeof(LineRenderer), typeof(SplineWalker));
                }
            }
        }
        foreach (XElement d in Xml("Accessories").Descendants("decoration"))
        {
            string name = d.Attribute("name").Value;
            // Each decoration named in Accessories.xml gets a template holding an empty
            // SelectAccessories clip and a Model child on layer 9 whose small collider is a
            // trigger, plus a thumbnail mesh of the same name.
            GameObject template = Make(scene, "Model/Decorations/" + name, typeof(Animation));
            template.GetComponent<Animation>().AddClip(Clip(), "SelectAccessories");
            GameObject model = Make(template.transform, "Model", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(Rigidbody));
            model.layer = 9;
            model.GetComponent<MeshFilter>().sharedMesh = MeshNamed(name);
            model.GetComponent<MeshRenderer>().sharedMaterial = Mat(name);
            model.GetComponent<BoxCollider>().size = new Vector3(0.01f, 0.01f, 0.004f);
            model.GetComponent<BoxCollider>().isTrigger = true;
            Get<MeshFilter>(scene, "Model/ThumbDecorations/" + name).sharedMesh = MeshNamed(name);
        }
        // Deactivated after the loop, so every template stays hidden while its parent is inactive.
        Make(scene, "Model/Decorations").SetActive(false);
        Make(scene, "Model/ArrowsForRotate");
        Transform camHolder = Make(scene, "CameraHolder").transform;
        camHolder.eulerAngles = new Vector3(6, 0, 0);
        Camera cam = Get<Camera>(camHolder, "3DCamera");
        // Adds the effect components to the camera Get just made and tags it MainCamera, the tag
        // Camera.main looks up.
        Make(camHolder, "3DCamera", typeof(Blur), typeof(EnableCameraDepthInForward)).tag = "MainCamera";
        cam.transform.localPosition = GlobalVariables.startPosition;
        cam.fieldOfView = 65;
        cam.nearClipPlane = 0.01f;
        // Every layer but 5, 10 and 13; since the strip is on layer 10, this camera leaves it to
        // the strip camera set up below.
        cam.cullingMask = ~(1 << 5 | 1 << 10 | 1 << 13);
        string[] lookAts = { "LookAtTop", "LookAtBottom", "LookAtBelt", "LookAtSleeves" };
        for (int i = 0; i < lookAts.Length; i++)
        {
            // Heights come from the first four centres: 0.16 top, -0.3 bottom, 0.01 belt, and 0.18
            // from the left sleeve for both sleeves.
            Make(scene, "LookAtHolder/" + lookAts[i]).transform.localPosition = new Vector3(0, centres[i].y, 0);
        }

        // The 3D strip, far below the model: five cards 1.6 apart on a strip scaled 720/1280 by Scale3DScroll, seen by an orthographic camera (size 4) at the screen's bottom (y 160).
        strip.transform.position = new Vector3(0, -100, 0);
        // Centred at local y -3, level with the ScrollHolder placed below.
        strip.GetComponent<BoxCollider>().center = new Vector3(0, -3, 1);
        strip.GetComponent<BoxCollider>().size = new Vector3(4.5f, 1, 0.1f);
        Camera ui = Get<Camera>(strip.transform, "UiCameraScroll");
        ui.transform.localPosition = new Vector3(0, 0, -10);
        ui.orthographic = true;
        // Orthographic size 4 shows 8 units from top to bottom; with the camera 10 units back and
        // mask 1 << 10 it draws only the strip's layer.
        ui.orthographicSize = 4;
        ui.cullingMask = 1 << 10;
        // ScrollHolder already has its ScrollMenager from the start of BuildMain; this adds the
        // Animator that Player.Frame reads for IsOpen and Refresh.
        Make(strip.transform, "ScrollHolder", typeof(Animator)).transform.localPosition = new Vector3(0, -3, 0);
        scroll.speed = 120;
        scroll.sizeOfSlider = 1;
        scroll.HAS_TILLING = true;
        AnimationClip move = Clip();
        // x runs from -4.8 to 3.2 in one time unit, 8 units or five card steps of 1.6: it starts
        // one step left of the first card at -3.2 and ends on the last at 3.2.
        move.SetCurve("", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0, -4.8f), new Keyframe(1, 3.2f)));
        for (int i = 0; i < 5; i++)
        {
            GameObject card = Make(scroll.transform, "DressPart_" + i, typeof(BoxCollider), typeof(Animation), typeof(ScrollItem));
            // Cards sit at -3.2, -1.6, 0, 1.6 and 3.2; each collider is 1.5 wide, leaving 0.1
            // between neighbours.
            card.transform.localPosition = new Vector3(-3.2f + 1.6f * i, 0, 0);
            card.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.2f);
            card.GetComponent<Animation>().AddClip(move, "ScrollTexture");
            // Two shared materials per background, Frame first and Swatch second.
            Make(card.transform, "Background", typeof(MeshRenderer), typeof(Animator)).GetComponent<MeshRenderer>().sharedMaterials = new Material[] { Mat("Frame"), Mat("Swatch") };
            Make(card.transform, "ModelHolder/Model", typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = Mat("Thumb");
            Make(card.transform, "ModelHolder", typeof(Animator));
            Make(card.transform, "ID", typeof(TextMesh)).tag = "DebugMode";
            Make(card.transform, "Lock", typeof(BoxCollider)).SetActive(false);
        }
        // Runs last in the strip section so the camera and every card part get layer 10.
        Layer(strip.transform, 10);

        // The UI.
        Transform cv = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        cv.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        foreach (string m in new[] { "MainMenu", "Load", "SelectModels", "EditMaterialDress", "EditAccessories", "AddAccessories", "ChangeAccessories", "EditMaterialAccessories",
            "ChangeColorOfAccessories", "GameSettings", "Alert", "SharePicture", "TextShare", "TutorialPattern", "CopyMenu" })
        {
            // Every menu panel carries an Animator, CanvasGroup and Menu; later Make calls on
            // paths under them reuse these objects.
            Make(cv, m, typeof(Animator), typeof(CanvasGroup), typeof(Menu));
        }
        Make(cv, "FPS", typeof(Text)).tag = "DebugMode";
        foreach (string p in new[] { "SelectModels/EditAccessoriesBtn", "SelectModels/AddAccessoriesEditMaterial/EditMaterial", "SelectModels/ZoomPanel/ZoomIn", "SelectModels/ZoomPanel/ZoomOut",
            "EditAccessories/Controls/EditAccessories/EditMaterial", "EditAccessories/Controls/EditAccessories/ChangeColor", "EditAccessories/Controls/FinishEditingAccessoriesBtn",
            "EditAccessories/Controls/MoveControls/NextAccessories", "EditAccessories/Controls/MoveControls/PreviousAccessories", "EditAccessories/Controls/MoveControls/MoveControlHolder",
            "OtherPartsOfMenu/BottomMenu/ShareDesignHolder/ShareDesignBtn", "OtherPartsOfMenu/BottomMenu/SaveDesignHolder/SaveDesignBtn", "OtherPartsOfMenu/BottomMenu/MatchSleeves",
            "OtherPartsOfMenu/BottomMenu/ResetDesign", "OtherPartsOfMenu/BottomMenu/CopyMaterials", "OtherPartsOfMenu/BottomMenu/Settings", "OtherPartsOfMenu/BottomMenu/BackBtn/Back" })
        {
            // Bare objects, made only so that lookups by these paths find something.
            Make(cv, p);
        }
        foreach (string p in new[] { "Loading", "LoadingLevel", "SelectModels/AddAccessoriesEditMaterial", "EditAccessories/Controls" })
        {
            Make(cv, p, typeof(Animator));
        }
        foreach (string p in new[] { "Alert/Panel/Image/Message", "Popup/Holder/Background/Image/Message", "TextShare/Holder/InputField/Text", "TextShare/Holder/InputField/Placeholder",
            "OtherPartsOfMenu/BottomMenu/UnlockAllIOS/Price/Text" })
        {
            Make(cv, p, typeof(Text));
        }
        foreach (string p in new[] { "Alert/Panel/FacebookImage", "SharePicture/Holder/ImageForFaceTwitter", "SharePicture/Holder/ImageForInstagram", "SelectModels/DressMap/Background",
            "GameSettings/SettingPanel/LangBox/Language/Image", "GameSettings/SettingPanel/SoundBtn/Sound", "GameSettings/SettingPanel/MusicBtn/Sound" })
        {
            Make(cv, p, typeof(Image));
        }
        foreach (string t in new[] { "Rhinestones", "Ribbons" })
        {
            Make(cv, "SelectModels/AddAccessoriesEditMaterial/" + t + "/Selected/Highlight");
            Make(cv, "SelectModels/ChooseTypeOfAccessories/" + t + "/Selected", typeof(Image));
            Make(cv, "AddAccessories/ChooseTypeOfAccessories/" + t + "/Selected/Highlight");
            Make(cv, "AddAccessories/ChooseTypeOfAccessories/" + t + "/Selected", typeof(Image));
        }
        foreach (string p in parts)
        {
            Make(cv, "SelectModels/DressMap/Holder/" + p, typeof(Image), typeof(Button), typeof(DisableInteracion));
            Make(cv, "SelectModels/DressMap/Holder/" + p + "/Selected", typeof(Image));
        }
        foreach (string s in new[] { "ScaleAccessories", "RotateAccessories" })
        {
            Make(cv, "EditAccessories/Controls/EditAccessories/" + s + "/Selected");
            Make(cv, "EditAccessories/Controls/EditAccessories/" + s + "/Deselected");
        }
        Slider rotate = Get<Slider>(cv, "EditAccessories/Controls/EditAccessories/MeasureRotate");
        Slider scale = Get<Slider>(cv, "EditAccessories/Controls/EditAccessories/MeasureScale");
        // Rotation runs from the default minimum 0 to 360, scale from 1 to
        // GlobalVariables.maxScale.
        rotate.maxValue = 360;
        scale.minValue = 1;
        scale.maxValue = GlobalVariables.maxScale;
        // The closure keeps the ScriptsHolder and calls ScaleCurrentAccess on each value change,
        // leaving the new value itself unused.
        scale.onValueChanged.AddListener(v => scripts.GetComponent<AccessoriesMenager>().ScaleCurrentAccess());
        Make(cv, "EditAccessories/Controls/EditAccessories/MeasureRotate", typeof(ScrollBarDisableRotOfModel));
        Make(cv, "EditAccessories/Controls/EditAccessories/MeasureScale", typeof(ScrollBarDisableRotOfModel));
        Make(cv, "EditAccessories/Controls/MoveControls/MoveControl", typeof(ScrollBarDisableRotOfModel));
        // Placed at the screen centre as measured when the scene is built.
        Make(cv, "EditAccessories/Controls/MoveControls").transform.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        foreach (string m in new[] { "EditMaterialDress", "EditMaterialAccessories" })
        {
            foreach (string b in new[] { "Pattern", "NormalDetail", "Color1", "Color2", "Color3" })
            {
                string p = m + "/Holder/ButtonsHolder/" + b;
                Make(cv, p + "/Deselect", typeof(Image));
                // Each button's Select image starts disabled; Deselect, the mask image and the ID
                // text are made beside it.
                Get<Image>(cv, p + "/Select").enabled = false;
                Make(cv, p + "/ImageMask/Image", typeof(Image));
                Make(cv, p + "/ImageMask/ID", typeof(Text)).tag = "DebugMode";
            }
            Slider tile = Get<Slider>(cv, m + "/Holder/Slider");
            tile.minValue = 1;
            // Whole steps from 1 to the number of tiling values, starting at 1; each change calls
            // that slider's SliderMenager.ChangedSliderValue.
            tile.maxValue = GlobalVariables.valuesForTile.Length;
            tile.wholeNumbers = true;
            tile.value = 1;
            SliderMenager tiles = Get<SliderMenager>(cv, m + "/Holder/Slider");
            tile.onValueChanged.AddListener(v => tiles.ChangedSliderValue());
            Make(tile.transform, "Handlers/Holder").SetActive(false);
            Make(tile.transform, "Handle Slide Area/Handle");
        }
        foreach (string f in flags)
        {
            Get<Image>(cv, "GameSettings/SettingPanel/LanguagePanel/Mask/ScrollRect/Languanges/" + f).sprite = Spr("Flag" + f);
        }
        InputField input = Get<InputField>(cv, "TextShare/Holder/InputField");
        // The input field shows its text through the Text child made at that path.
        input.textComponent = Get<Text>(cv, "TextShare/Holder/InputField/Text");
        Make(cv, "WaterMark/Paspartu");
        // Paspartu is made first, then the WaterMark parent is hidden with it inside.
        Make(cv, "WaterMark").SetActive(false);

        ScrollRect list = Get<ScrollRect>(cv, "Load/Panel/Holder/ScrollRect");
        list.content = Get<RectTransform>(cv, "Load/Panel/Holder/ScrollRect/Content");
        ((RectTransform)list.transform).sizeDelta = new Vector2(600, 900);
        // Content is 600 by 1800 inside a 600 by 900 view, which leaves 900 units to scroll.
        list.content.sizeDelta = new Vector2(600, 1800);
        Make(cv, "Load/Panel/Holder/ScrollRect", typeof(LazyLoadMenuLoad));
        // The empty load button template sits in the content, gets its images, loading clip and
        // button text, and is deactivated at the end of this block.
        Transform empty = Make(list.content, "LoadButtonEmpty", typeof(LazyLoadMenuLoad), typeof(ScrollItem)).transform;
        foreach (string p in new[] { "Holder/Background", "Holder/Images", "Holder/Images/Background", "Holder/Images/Loading", "Holder/Images/Image", "Holder/Buttons/Date", "Holder/Buttons/Load", "Holder/Buttons/Delete" })
        {
            Make(empty, p, typeof(Image));
        }
        Get<Animation>(empty, "Holder/Images/Loading").AddClip(Clip(), "RotateZGUI0-360");
        Make(empty, "Holder/Buttons/Load/Text", typeof(Text));
        empty.gameObject.SetActive(false);

        // Inspector values.
        MenuMenager menus = scripts.GetComponent<MenuMenager>();
        // cv.Find reaches MainMenu because the menu loop above made it as a direct child.
        menus.CurrentMenu = cv.Find("MainMenu").GetComponent<Menu>();
        menus.popupAnimator = Get<Animator>(cv, "Popup");
        menus.controlsAnimator = Get<Animator>(cv, "EditAccessories/Controls");
        LanguageManager lang = scripts.GetComponent<LanguageManager>();
        lang.loadObj = Get<Text>(cv, "MainMenu/LoadBtn/Text");
        lang.logInLogOutObj = Get<Text>(cv, "MainMenu/LogIn/Text");
        lang.restoreObj = Get<Text>(cv, "MainMenu/Restore/Text");
        lang.removeAdsObj = Get<Text>(cv, "MainMenu/RemoveAds/Text");
        lang.loadDressDesignObj = Get<Text>(cv, "Load/Panel/Title");
        lang.settingsObj = Get<Text>(cv, "GameSettings/SettingPanel/Title");
        lang.logInLogOut1Obj = Get<Text>(cv, "GameSettings/SettingPanel/LogIn/Text");
        lang.rateAppObj = Get<Text>(cv, "GameSettings/SettingPanel/RateApp/Text");
        lang.shareObj = Get<Text>(cv, "SharePicture/Holder/Title");
        lang.okObj = Get<Text>(cv, "Alert/Panel/OK/Text");
        lang.unlockAllObj = Get<Text>(cv, "OtherPartsOfMenu/BottomMenu/UnlockAllIOS/Text");
        lang.regularFont = new Font("Regular");
        lang.fallBackFont = new Font("Fallback");
        lang.koreanFont = new Font("Korean");
        lang.enabledSound = Spr("SoundOn");
        lang.disabledSound = Spr("SoundOff");
        lang.enabledMusic = Spr("MusicOn");
        lang.disabledMusic = Spr("MusicOff");
        scripts.GetComponent<FacebookManager>().priceFacebook = Make(cv, "MainMenu/LogIn/PriceFacebook");
        // Each manager gets its own curve object of the same shape.
        scripts.GetComponent<CameraMenager>().animCurve = Curve();
        scripts.GetComponent<MaterialMenager>().animCurve = Curve();
    }
}
