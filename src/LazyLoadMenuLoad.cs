/*
 * Lazily loads save thumbnails in a scrolling load menu, with one component running in two roles.
 * On the ScrollRect object, Awake subscribes ChangedPosition to scrolling, which works out which
 * entries lie near the visible area and sets their loadImage flag. On each entry, Awake caches the
 * Loading and Image children, and Update reacts to the flag. When the flag turns on, the entry
 * shows its frame, spins the loading icon and starts LoadImage with the id parsed from its name;
 * when it turns off, the coroutine stops, the entry is hidden and its texture destroyed. LoadImage
 * finds the SaveItem in GlobalVariables.listSaveItem and reads the thumbnail from disk or
 * Resources.
 */
using UnityEngine;
using System.IO;

using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections;

public class LazyLoadMenuLoad : MonoBehaviour {

    /// <summary>
    /// Set from outside by the list's ChangedPosition; true means the entry is in or near view.
    /// </summary>
    private bool loadImage;
    /// <summary>
    /// Guards Update so LoadImage starts only once each time loadImage turns on.
    /// </summary>
    private bool imageLoading;

    private Animation rotateAnimation;

    private Texture2D texture;

    private GameObject loadingObj;
    private GameObject imageObj;

    /// <summary>
    /// Id of the loaded save; the texture of id -1 is never destroyed.
    /// </summary>
    private int saveItemId;

	void Start () 
    {
        texture = null;
        loadImage = false;
        imageLoading = false;
	}

    private void Awake()
    {
        // Role check: only the list object has a ScrollRect. Entries cache their children instead,
        // leaving the list's own fields null so its Update does nothing.
        if (transform.GetComponent<ScrollRect>() != null)
        {
            transform.GetComponent<ScrollRect>().onValueChanged.AddListener((Vector2 value) => { ChangedPosition(); });
        }
        else
        {
            loadingObj = transform.Find("Holder").Find("Images").Find("Loading").gameObject;
            rotateAnimation = loadingObj.GetComponent<Animation>();
            imageObj = transform.Find("Holder").Find("Images").Find("Image").gameObject;
        }
    }

    void ShowButton(bool show)
    {
        // Only the outer Background's state is compared, and all six images are switched together
        // only when it differs.
        if (show != transform.Find("Holder").Find("Background").GetComponent<Image>().enabled)
        {

            transform.Find("Holder").Find("Background").GetComponent<Image>().enabled = show;
            transform.Find("Holder").Find("Images").GetComponent<Image>().enabled = show;
            transform.Find("Holder").Find("Images").Find("Background").GetComponent<Image>().enabled = show;
            transform.Find("Holder").Find("Buttons").Find("Date").GetComponent<Image>().enabled = show;
            transform.Find("Holder").Find("Buttons").Find("Load").GetComponent<Image>().enabled = show;
            transform.Find("Holder").Find("Buttons").Find("Delete").GetComponent<Image>().enabled = show;
        }
        
    }

    public void DeleteTexture()
    {
        // The entry named "Button_-1" holds id -1, whose texture is kept.
        if (texture != null && this.name != "Button_-1")
        {
            Destroy(texture);
        }
    }

	void Update () 
    {
        if (imageObj != null && loadingObj != null)
        {
            if (loadImage && !imageLoading)
            {
                ShowButton(true);
                loadingObj.GetComponent<Image>().enabled = true;
                rotateAnimation.Play("RotateZGUI0-360");
                imageLoading = true;
                // Entry names follow "Button_<id>": "Button_7" yields 7 and "Button_-1" yields -1,
                // and a name without a number after the underscore throws.
                StartCoroutine("LoadImage", int.Parse(this.transform.name.Split('_')[1]));
            }

            // Runs every frame while the flag is off, keeping the entry hidden and its texture
            // released.
            if(!loadImage)
            {
                StopCoroutine("LoadImage");

                imageLoading = false;

                ShowButton(false);

                imageObj.GetComponent<Image>().enabled = false;
                imageObj.GetComponent<Image>().sprite = null;

                // Keeps the id -1 texture, matching DeleteTexture.
                if ((texture != null) && (saveItemId != -1))
                {
                    Destroy(texture);
                }
            }
        }
	}

    IEnumerator LoadImage(int id)
    {
        SaveItem saveItem = null;

        // The first match by indexName wins; no match leaves the loader spinning and nothing
        // loaded.
        foreach (SaveItem si in GlobalVariables.listSaveItem)
        {
            if (si.indexName == id)
            {
                saveItem = si;
                saveItemId = id;
                break;
            }
        }

        if (saveItem != null)
        {

            // Positive ids are user saves, read as PNG files named "<userName>_<id>.png" from
            // "SAVED_DESIGNS/thumbnails" under the data path. Zero and negative ids load from
            // Resources by the same name without extension.
            if (saveItem.indexName > 0)
            {
                string filePath = Path.Combine(Parser.GetDataPath(false), "SAVED_DESIGNS/thumbnails");
                filePath = Path.Combine(filePath, saveItem.userName + "_" + saveItem.indexName.ToString()+".png");
                filePath = "file:///" + filePath;
         
                WWW www = new WWW(filePath);
            
                yield return www;

                // On a read error the loading icon keeps spinning and no image is shown.
                if (www.error != null)
                {
                    Debug.Log("--------------------------- " + www.error);
                    www.Dispose();
                    yield break;
                }

                // The size given here is replaced by the PNG's own size when the image is loaded
                // into it.
                texture = new Texture2D(128, 256);
                www.LoadImageIntoTexture(texture);
                www.Dispose();
            }
            else
            {
                texture = (Texture2D)Resources.Load("SAVED_DESIGNS/thumbnails/" + saveItem.userName + "_" + saveItem.indexName.ToString());
            }

            if (texture != null)
            {

                // The sprite covers the whole texture, with its pivot at the bottom-left.
                Sprite s = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));

                rotateAnimation.Stop("RotateZGUI0-360");
                loadingObj.GetComponent<Image>().enabled = false;
                imageObj.GetComponent<Image>().enabled = true;
                imageObj.GetComponent<Image>().sprite = s;
            }
        }
    }

    /// <summary>
    /// Assumes the ScrollRect's first child holds the entries and that all active entries share one
    /// height.
    /// </summary>
    public void ChangedPosition()
    {

        int numberOfElements = 0;
        foreach (Transform t in this.transform.GetComponent<ScrollRect>().transform.GetChild(0).transform)
        {
            if (t.gameObject.activeSelf)
            {
                numberOfElements++;
            }
        }


        ScrollRect sR_T = transform.GetComponent<ScrollRect>();
        RectTransform rT_T = sR_T.transform as RectTransform;

        float viewStart_T = 0;

        // At a position of 0.001 or less the view starts at 0; otherwise the view's lower edge is
        // measured up from the content bottom.
        if (sR_T.verticalNormalizedPosition > 0.001f)
        {
            viewStart_T = (sR_T.content.rect.height - rT_T.rect.height) * (sR_T.verticalNormalizedPosition);
        }
        float viewEnd_T = viewStart_T + rT_T.rect.height;

        // With no active entries this divides by zero, but the loop below then changes nothing,
        // because it only touches active entries.
        float elementHeight_T = sR_T.content.rect.height / numberOfElements;


        float elementEnd_T = 0;
        float elementStart_T = elementHeight_T;

        List<Transform> listBuildingMenuLoad = new List<Transform>();

        foreach (Transform t in this.transform.GetComponent<ScrollRect>().transform.GetChild(0).transform)
        {
            listBuildingMenuLoad.Add(t);
        }

        // Reversed so counting starts at the last child, the bottom of the list, matching the
        // bottom-up view measure.
        listBuildingMenuLoad.Reverse();

        foreach (Transform t in listBuildingMenuLoad)
        {
            if (t.gameObject.activeSelf)
            {
                elementEnd_T += elementHeight_T;
                elementStart_T += elementHeight_T;

                // Worked example: content 1000, view 300 and 10 active entries give a height of
                // 100, and at position 0.5 the view spans 350 to 650. Entry k from the bottom has
                // elementEnd 100k and elementStart 100(k+1). Entries 1 to 3 fall below 450 and
                // entries 8 to 10 lie above 750, so only entries 4 to 7 load.
                if (((elementEnd_T > viewEnd_T + elementHeight_T) && (elementStart_T > viewEnd_T + elementHeight_T))
                    || ((elementEnd_T < viewStart_T + elementHeight_T) && elementStart_T < viewStart_T + elementHeight_T))
                {
                    t.GetComponent<LazyLoadMenuLoad>().loadImage = false;
                }
                else
                {
                    t.GetComponent<LazyLoadMenuLoad>().loadImage = true;
                }
            }
        }

    }
}
