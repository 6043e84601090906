/*
 * Drives the dress model scene: it resets the dress to the first entry of each part list and
 * captures the screen for sharing and for saved-design thumbnails. Each capture runs as a
 * coroutine that hides UI, waits for the end of the frame, reads pixels and then restores the UI,
 * with creatingTexture held true meanwhile. The share path fills a square texture and then a
 * full-screen one, shows each in a SharePicture image and writes each as a PNG. The save path
 * takes a design number from PlayerPrefs and writes a scaled thumbnail named after it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

public class ModelMenager : MonoBehaviour
{
    GameObject canvasForDisable;

    /// <summary>
    /// Set true from the start to the end of each capture coroutine; it is public so other
    /// components can read it.
    /// </summary>
    public bool creatingTexture = false;
    /// <summary>
    /// Full-screen capture; CreateTextures destroys the previous one before replacing it.
    /// </summary>
    public Texture2D texForShareFace;
    public Texture2D texForShareInstagram;

    /// <summary>
    /// Cached in Start; DisableUIForShare and DisableUIForThumb use it, so Start must run before
    /// either is called.
    /// </summary>
    MenuMenager menuManagerScript;
    

    void Start ()
    {
        Application.targetFrameRate = 60;
        GlobalVariables.dress = new Dress();
        menuManagerScript = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();
    }
	
    void Update ()
    {
		
	}

    /// <summary>
    /// Passes the part name on to the ScrollMenager found under 3DScroll/ScrollHolder.
    /// </summary>
    public void Refresh3DSrolls(string partOfDress)
    {
        GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().RefreshScroll(partOfDress);
    }

    /// <summary>
    /// Clears the old design, then builds a fresh Dress from index 0 of every part list; each list
    /// must be non-empty.
    /// </summary>
    public void ResetSelection()
    {
        if (GlobalVariables.dress != null)
        {
            GlobalVariables.dress.RemoveDesign();
        }

        GlobalVariables.dress = new Dress() ;

        DressTop setDressTop = GlobalVariables.listOfDressTops[0];
        DressBottom setDressBottom = GlobalVariables.listOfDressBottoms[0];
        Sleeve setLefSleeve = GlobalVariables.listOfDressLeftSleeves[0];
        Sleeve setRightSleeve = GlobalVariables.listOfDressRightSleeves[0];
        Belt setBelt = GlobalVariables.listOfDressBelts[0];

        // Materials are reset before the parts are attached to the new dress.
        setDressBottom.ResetMaterial();

        setDressTop.ResetMaterial();

        setLefSleeve.ResetMaterial();

        setRightSleeve.ResetMaterial();

        setBelt.ResetMaterial();

        GlobalVariables.dress.SetDressBottom(setDressBottom);
        // Sleeves are attached only when the default top has entries in its own sleeve lists.
        if (setDressTop.listLeftSleeves.Count>0)
        {
            GlobalVariables.dress.SetLeftSleeve(setLefSleeve);
        }
        if (setDressTop.listRightSleeves.Count > 0)
        {
            GlobalVariables.dress.SetRightSleeve(setRightSleeve);
        }
        GlobalVariables.dress.SetDressTop(setDressTop);
        GlobalVariables.dress.SetBelt(setBelt);

        GlobalVariables.typeOfDressPart = "DressBelts";

        GlobalVariables.typeOfAccessories = string.Empty;

        GlobalVariables.currentAccessories = null;

        // Returns the model to its start angle and turns off the sleeve buttons.
        GameObject.Find("ScriptsHolder").GetComponent<RotationOfModel>().ResotreHorisontalRotation();
        GameObject.Find("ScriptsHolder").GetComponent<RotationOfModel>().SetAngleForRotation("StartPosition");
        GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().DisableLeftRightSleeveButtons();
    }

    public void GetCurrentScreen()
    {
        StartCoroutine(SaveCurrentScreen());
    }


    // fo disable UI from screen: we needed to make a version for share toi insta and fb; another version went to pening ad
    //then turn UI on again
    public void DisableUIForShare(bool disable)
    {
        //if get error here "This Animator component is not attached to an active GameObject"
        //it means that your character contains more than 1 animator component
        GameObject.Find("Canvas").transform.Find("WaterMark").gameObject.SetActive(disable);
        GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").gameObject.SetActive(!disable);
        menuManagerScript.arrowsToRotate.SetActive(!disable);
        // Re-enabling opens the SharePicture menu, while SelectModels and TextShare are only ever
        // turned off here.
        if (!disable)
        {
            Menu menu = GameObject.Find("Canvas").transform.Find("SharePicture").GetComponent<Menu>();
            menuManagerScript.ShowMenu(menu);
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("SelectModels").gameObject.SetActive(!disable);
            GameObject.Find("Canvas").transform.Find("TextShare").gameObject.SetActive(!disable);
        }
    }
    //fo disable UI from screen: we needed to make a version for saving image
    //then turn UI on again
    public void DisableUIForThumb(bool disable)
    {
        //if get error here "This Animator component is not attached to an active GameObject"
        //it means that your character contains more than 1 animator component
        menuManagerScript.arrowsToRotate.SetActive(!disable);

        // OtherPartsOfMenu is toggled both ways, but SelectModels is only hidden.
        if (disable)
        {
            GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").gameObject.SetActive(!disable);
            GameObject.Find("Canvas").transform.Find("SelectModels").gameObject.SetActive(!disable);
        }
        else
        {
            GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").gameObject.SetActive(!disable);
        }
    }

    IEnumerator SaveFrame(int id)
    {
        creatingTexture = true;
        DisableUIForThumb(true);

        // ReadPixels needs the finished frame, so this wait lets the hidden UI drop out of the
        // rendered image.
        yield return new WaitForEndOfFrame();

        // A centred strip of screen height by half that width; on a 1080x1920 screen the rect is
        // 960x1920 starting at x = 60.
        float width = Screen.height / 2f;
        float height = width * 2;

        Texture2D tex = new Texture2D((int)width, (int)height, TextureFormat.RGB24, false);

        tex.ReadPixels(new Rect((Screen.width - width) / 2, 0, width, height), 0, 0);
        tex.Apply();
        // Scaled down to 128x256, keeping the 1:2 shape of the grab.
        TextureScale.Bilinear(tex, 128, 128*2);

        byte[] bytes = tex.EncodeToPNG();

        string playerUserName = string.Empty;

        if (PlayerPrefs.HasKey("user"))
        {
            playerUserName = PlayerPrefs.GetString("user");
        }

        string filePath = System.IO.Path.Combine(Parser.GetDataPath(false), "SAVED_DESIGNS/thumbnails");

        if (!File.Exists(filePath))
        {
            Directory.CreateDirectory(filePath);
        }

        // For user "ann" and id 4 the file is ann_4.png; with no stored user it becomes _4.png.
        filePath = System.IO.Path.Combine(filePath, playerUserName + "_" + id.ToString() + ".png");

        System.IO.File.WriteAllBytes(filePath, bytes);

        yield return new WaitForEndOfFrame();

        Destroy(tex);

        DisableUIForThumb(false);

        creatingTexture = false;

        // Returns to the previous menu only after the file is written and the UI restored.
        GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().BackToLastMenu();
    }

    public void SaveCurrentDesign()
    {
        int currentID = 1;

        // The first save stores and uses 1; afterwards the stored value is raised by one, so a
        // stored 3 gives design 4.
        if (PlayerPrefs.HasKey("idForDesign"))
        {
            currentID = PlayerPrefs.GetInt("idForDesign");
            currentID++;
            PlayerPrefs.SetInt("idForDesign", currentID);
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.SetInt("idForDesign", 1);
            PlayerPrefs.Save();
        }

        Parser.SaveCurrentDesign(currentID);
        // StartCoroutine runs SaveFrame up to its first yield, so the UI is hidden before the
        // popup is shown.
        StartCoroutine(SaveFrame(currentID));
        menuManagerScript.ShowMessageOnPopup(5);
    }

    /// <summary>
    /// Order matters: each SetPaspartu change needs a frame to render before CreateTextures reads
    /// it.
    /// </summary>
    IEnumerator SaveCurrentScreen()
    {
        creatingTexture = true;
        //Just for calculate pixels
        //first we need to turn off at least one menu, so that screen would be changed
        DisableUIForShare(true);

        yield return new WaitForEndOfFrame();

        //set paspartu for Instagram version
        SetPaspartu(true);

        yield return new WaitForEndOfFrame();

        //create textures
        CreateTextures(true);

        // The square capture goes to the Instagram image before the same paspartu is changed for
        // the full-screen capture.
        SetTextureToFaceInstagramHolders(false);

        //set paspartu fort face twitter version
        SetPaspartu(false);

        yield return new WaitForEndOfFrame();

        //createTextures
        CreateTextures(false);

        SetTextureToFaceInstagramHolders(true);

        //then turn all UI on
        DisableUIForShare(false);
        // DisableUIForShare(false) has already opened the SharePicture menu showing both images.
        creatingTexture = false;
    }

    public void SetTextureToFaceInstagramHolders(bool isFaceHolder)
    {
        if (isFaceHolder)
        {
            GameObject holderForImageToFace = GameObject.Find("Canvas").transform.Find("SharePicture").Find("Holder").Find("ImageForFaceTwitter").gameObject;

            Image imageHolder = holderForImageToFace.GetComponent<Image>();

            // The old sprite is destroyed before a new one is created over the current texture.
            if(imageHolder.sprite != null)
            {
                Destroy(imageHolder.sprite);
            }

            Sprite spriteForScreenHolder = Sprite.Create(texForShareFace, new Rect(0, 0, texForShareFace.width, texForShareFace.height), new Vector2(0.0f, 0.0f));
            imageHolder.sprite = spriteForScreenHolder;
        }
        else
        {
            GameObject holderForImageToInstagram = GameObject.Find("Canvas").transform.Find("SharePicture").Find("Holder").Find("ImageForInstagram").gameObject;

            Image imageHolder = holderForImageToInstagram.GetComponent<Image>();

            if (imageHolder.sprite != null)
            {
                Destroy(imageHolder.sprite);
            }

            Sprite spriteForScreenHolder = Sprite.Create(texForShareInstagram, new Rect(0, 0, texForShareInstagram.width, texForShareInstagram.height), new Vector2(0.0f, 0.0f));
            imageHolder.sprite = spriteForScreenHolder;
        }
    }

    //bool square creates a texture in bool 1х1 if true and in 2x1 if false
    public void CreateTextures(bool isSquare)
    {
        // Both captures read the live frame buffer, so callers must first wait for the end of the
        // frame.
        int width = Screen.width;
        int height = Screen.height;

        if (isSquare)
        {
            if (texForShareInstagram!=null)
            {
                Destroy(texForShareInstagram);
            }
            
            texForShareInstagram = new Texture2D(width, width, TextureFormat.RGB24, false);
            // Centres a width-by-width square vertically; on 1080x1920 it starts at y = 420 and
            // covers 1080x1080.
            int heightOfRect = (height - width) / 2;
            texForShareInstagram.ReadPixels(new Rect(0, heightOfRect, width, width), 0, 0);
            texForShareInstagram.Apply();

            byte[] bytes = texForShareInstagram.EncodeToPNG();

            System.IO.File.WriteAllBytes((Application.persistentDataPath+ "/SaveForShareInstagram.png"), bytes);

        }
        else
        {
            if (texForShareFace!=null)
            {
                Destroy(texForShareFace);
            }
            
            // Covers the whole screen; its PNG is written under a separate file name.
            texForShareFace = new Texture2D(width, height, TextureFormat.RGB24, false);
            texForShareFace.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            texForShareFace.Apply();

            byte[] bytes = texForShareFace.EncodeToPNG();

            System.IO.File.WriteAllBytes((Application.persistentDataPath + "/SaveForShareFacebookTwiter.png"), bytes);
        }

    }
    //here we determine how much we should out anchor down to make it as square
    public void SetPaspartu(bool isSquare)
    {
        RectTransform rectPaspartu = GameObject.Find("Canvas").transform.Find("WaterMark").Find("Paspartu").GetComponent<RectTransform>();
        float width = Screen.width;
        float height = Screen.height;
        if (isSquare)
        {
            // Sets the vertical anchors to the centred square region; on 1080x1920, 1 - 0.5625 =
            // 0.4375, giving anchors 0.21875 to 0.78125, the same band CreateTextures reads from y
            // = 420.
            float anchor = 1 - (width / height);
            rectPaspartu.anchorMax = new Vector2(1, 1 - (anchor / 2));
            rectPaspartu.anchorMin = new Vector2(0, (anchor / 2));
            rectPaspartu.sizeDelta = new Vector2(1, 1);
        }
        else
        {
            // Full-screen anchors for the capture at the screen's own ratio.
            rectPaspartu.anchorMax = new Vector2(1, 1);
            rectPaspartu.anchorMin = new Vector2(0, 0);
            rectPaspartu.sizeDelta = new Vector2(1, 1);
        }
    }
}
