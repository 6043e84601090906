/*
 * Drives a horizontal 3D strip of swatch items seen through its own camera. Presses and releases
 * are raycast with layer mask 1024 to tell a drag from a tap on a lock or dress-part item. Drag
 * distance builds a decaying force that advances every child's "ScrollTexture" animation each
 * frame. RefreshScroll is the entry point when a dress part, colour channel, pattern, detail or
 * accessory type is chosen: it resets swatches, updates highlights, tile holder, camera and sleeve
 * controls, then opens the strip through the ScrollHolder animator. Shared state lives in
 * GlobalVariables (partToRefresh, partToRefreshLast, typeOfDressPart, typeOfAccessories,
 * currentAccessories, clickedOnGUI), and Start must run first because it caches the ScriptsHolder
 * components and the camera that input handling uses.
 */
using System;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;

public class ScrollMenager : MonoBehaviour
{
	/// <summary>
	/// The swatch whose background currently carries the "Selected" material; SetSelectedItem
	/// replaces it and ClearSelectedItem reverts it.
	/// </summary>
	public GameObject currentSelectedScrollItem;
	Camera guiCamera;

	/// <summary>
	/// Input is handled in Update only while this is true; OpenScroll copies it from the animator's
	/// IsOpen flag.
	/// </summary>
	public bool scrollOpen  = false;

	public Color startColor;
	/// <summary>
	/// Chooses how RefreshScroll drives the tile holder, and whether RefreshPictursOnThumbs writes
	/// the current tile count into the pattern preview material.
	/// </summary>
	public bool HAS_TILLING = false;

	/// <summary>
	/// StartX and EndX are screen-space pointer x positions; their difference each frame becomes
	/// scroll force.
	/// </summary>
	private float StartX;
	private float EndX;
	/// <summary>
	/// Accumulated scroll amount in world units, multiplied by 0.8 every frame until its magnitude
	/// drops to 0.001 or less, then zeroed.
	/// </summary>
	private float force;
	/// <summary>
	/// True when the current press is a drag rather than a tap; a release only triggers item
	/// actions while this is false.
	/// </summary>
	public bool isScrollMode;
	/// <summary>
	/// Multiplied by the screen aspect ratio to give the strip's uniform scale.
	/// </summary>
	[Range(0, 3)]
	public float sizeOfSlider;
	/// <summary>
	/// Last sizeOfSlider applied; starting at 0 makes the first Scale3DScroll call apply the scale
	/// unless sizeOfSlider is also 0.
	/// </summary>
	private float lastScale = 0f;
	private GameObject clickedOn;
	/// <summary>
	/// While either end flag is set the items are not advanced; a force pointing away from that end
	/// clears it.
	/// </summary>
	public bool startStop = false;
	public bool endStop = false;
	/// <summary>
	/// Scales world-space drag distance into force per second.
	/// </summary>
	[Range(0, 240)]
	public float speed;

	private float frameCount = 120f;
	private string animationName = "ScrollTexture";

	CameraMenager cameraMenagerScript;
	AccessoriesMenager accessoriesMenagerScript;
	MenuMenager menuMenagerScript;
	MaterialMenager materialMenagerScript;

	GameObject selectedMaterialPart;

	public bool scrolling = false;

	void Start()
	{
		scrollOpen = false;
		menuMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();
		materialMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<MaterialMenager>();
		cameraMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<CameraMenager>();
		accessoriesMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>();

		// UiCameraScroll must be a sibling under the same parent; every raycast and
		// screen-to-world conversion here uses it.
		guiCamera = transform.parent.Find ("UiCameraScroll").GetComponent<Camera> ();
		lastScale = 0f;
		GlobalVariables.typeOfAccessories = "";
		// Clears all swatch backgrounds before the first RefreshScroll fills them.
		ResetColorsAndTextures();

		Scale3DScroll();
	}

	/// <summary>
	/// The press is handled before MoveScroll, so clickedOn and StartX are already set when the
	/// same frame checks for a drag.
	/// </summary>
	void Update()
	{
		if (scrollOpen)
		{
			if (Input.GetMouseButtonDown(0))
			{
				ScrollItemPressed();
			}
			else if (Input.GetMouseButtonUp(0))
			{
				ScrollItemRelesed();
			}
			MoveScroll();
		}
	}

	public void HideScroll()
	{
		// Moves the whole ScrollHolder hierarchy to layer 13; ShowScroll returns it to layer 10.
		SetLayerRecursive(13, GameObject.Find("3DScroll").transform.Find("ScrollHolder"));
	}

	/// <summary>
	/// Depth-first: the parent is set before its descendants, so every object in the hierarchy ends
	/// on the same layer.
	/// </summary>
	public void SetLayerRecursive(int layer, Transform parent)
	{
		parent.gameObject.layer = layer;
		foreach (Transform child in parent)
		{
			SetLayerRecursive(layer, child);
		}
	}

	public void ShowScroll()
	{
		SetLayerRecursive(10, GameObject.Find("3DScroll").transform.Find("ScrollHolder"));
	}

	/// <summary>
	/// Each child needs a Background with at least two shared materials. Slot 0 takes Deselected's
	/// properties, which edits the shared material itself; slot 1 loses its main and bump textures.
	/// </summary>
	public void ResetColorsAndTextures()
	{
		MeshRenderer mRend;

		foreach (Transform child in transform)
		{
			mRend = child.Find("Background").GetComponent<MeshRenderer>();
			mRend.sharedMaterials[0].CopyPropertiesFromMaterial(GlobalVariables.materials["Deselected"]);
			mRend.sharedMaterials[1].mainTexture = null;
			mRend.sharedMaterials[1].SetTexture("_BumpMap", null);
		}
	}


	/// <summary>
	/// Example: at 1920×1080 the aspect is about 1.778; with sizeOfSlider 1.5 every axis scales to
	/// about 2.667.
	/// </summary>
	public void Scale3DScroll()
	{
		float aspect = (float)Screen.width / Screen.height;
		if (lastScale != sizeOfSlider)
		{
			aspect *= sizeOfSlider;
			this.gameObject.transform.localScale = new Vector3(aspect, aspect, aspect);
			lastScale = sizeOfSlider;
		}
	}

	/// <summary>
	/// A tap counts only if the release raycast hits an object with the same name as the pressed
	/// one and no drag began. Lock objects forward to their parent's ScrollItem, and DressPart
	/// items act unless their last child's name contains NATIVE. clickedOnGUI and isScrollMode are
	/// always reset afterwards.
	/// </summary>
	void ScrollItemRelesed()
	{
		GameObject hitPointObj = Parser.RaycastFunction(Input.mousePosition, 1024, guiCamera);

		if (hitPointObj != null && !isScrollMode && clickedOn != null && hitPointObj.name == clickedOn.name)
		{
			if (clickedOn.name.Contains("Lock"))
			{
				clickedOn.transform.parent.GetComponent<ScrollItem>().OnLockClick();
			}
			else if (clickedOn.name.Contains("DressPart"))
			{
				if (!clickedOn.transform.GetChild(clickedOn.transform.childCount - 1).name.Contains("NATIVE"))
				{
					clickedOn.GetComponent<ScrollItem>().OnScrollItemClick();
				}
			}
		}
		GlobalVariables.clickedOnGUI = false;

		isScrollMode = false;
	}

	/// <summary>
	/// A hit named "3DScroll", any unnamed-case object or a miss falls to the final else and starts
	/// in drag mode. Lock and DressPart hits start as taps and mark the click as GUI. After a miss
	/// clickedOn is null, so MoveScroll ignores the drag.
	/// </summary>
	private void ScrollItemPressed()
	{

		clickedOn = Parser.RaycastFunction(Input.mousePosition, 1024, guiCamera);


		if (clickedOn != null && clickedOn.name == "3DScroll")
		{
			isScrollMode = true;
			GlobalVariables.clickedOnGUI = true;
		}
		if (clickedOn != null && clickedOn.name.Contains("Lock"))
		{
			isScrollMode = false;
			GlobalVariables.clickedOnGUI = true;
		}
		else if (clickedOn != null && clickedOn.name.Contains("DressPart"))
		{
			if (clickedOn.transform.GetChild(clickedOn.transform.childCount - 1).name.Contains("NATIVE"))
			{
				isScrollMode = false;
				GlobalVariables.clickedOnGUI = true;
			}
			else
			{
				isScrollMode = false;
				GlobalVariables.clickedOnGUI = true;
			}
		}
		else
		{
			isScrollMode = true;
		}

		// Both ends start at the press position, so the first drag frame measures movement from
		// here.
		StartX = EndX = Input.mousePosition.x;
	}

	public void SetSpeed(float newSpeed)
	{
		speed = newSpeed;
	}

	/// <summary>
	/// Screen offsets are converted to world x and the world x of the screen origin is subtracted,
	/// so only horizontal distance counts.
	/// </summary>
	void MoveScroll()
	{
		if (Input.GetMouseButton(0) && clickedOn != null)
		{
			float leftStart = guiCamera.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).x;

			if (!isScrollMode)
			{
				// A tap becomes a drag once the pointer moves more than 5% of the pressed
				// collider's width; a collider 2 units wide gives a 0.1-unit threshold.
				if (Mathf.Abs(guiCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x - StartX, 0f, 0f)).x - leftStart) >
                           0.05 * clickedOn.GetComponent<Collider>().bounds.size.x)
				{
					isScrollMode = true;
				}
			}
			else
			{
				EndX = Input.mousePosition.x;
				// Dragging left (EndX below StartX) adds positive force. Example: 0.2 units moved,
				// deltaTime 0.016 and speed 120 add 0.384.
				force += (guiCamera.ScreenToWorldPoint(new Vector3(StartX - EndX, 0f, 0f)).x - leftStart) * Time.deltaTime * speed;
				StartX = EndX;
			}
		}

		// With the 0.8 decay, a force of 0.384 falls under 0.001 after about 27 frames.
		if (Mathf.Abs(force) > 0.001f)
		{
			if (startStop && force > 0f)
			{
				startStop = false;
			}
			else if (endStop && force < 0f)
			{
				endStop = false;
			}
			if (!startStop && !endStop)
			{
				foreach (Transform child in transform)
				{
					// One coroutine per child is started on every frame while the force stays
					// above the threshold, each playing by the negated force.
					StartCoroutine(AnimationExtensions.PlayFrame(child.GetComponent<Animation>(), animationName,
						-force, frameCount,
						child.GetComponent<ScrollItem>(), transform.childCount));
				}
			}

			if (Input.GetMouseButton(0))
			{
				force = force * 0.8f;
			}
			else
			{
				force = force * 0.8f;
			}
			scrolling = true;
		}
		else
		{
			force = 0f;
			scrolling = false;
		}
	}

	/// <summary>
	/// Closing clears partToRefresh, so reopening the same part in RefreshScroll is not skipped as
	/// a repeat; opening restores the last remembered part.
	/// </summary>
	public void OpenScroll(bool open)
	{
		if (!open)
		{
			GlobalVariables.partToRefresh = "";
			DisableMetchSleeves("");
		}
		else
		{
			GlobalVariables.partToRefresh = GlobalVariables.partToRefreshLast;
		}


		GameObject _3DScroll = GameObject.Find("3DScroll");

		GameObject ScrollHolder = _3DScroll.transform.Find("ScrollHolder").gameObject;

		// If the strip is already open, a Refresh trigger is fired instead of setting IsOpen
		// again.
		if (open && ScrollHolder.GetComponent<Animator>().GetBool("IsOpen") == open)
		{
			ScrollHolder.GetComponent<Animator>().SetTrigger("Refresh");
		}
		else
		{
			ScrollHolder.GetComponent<Animator>().SetBool("IsOpen", open);
		}

		// Mirrors IsOpen right after it is set, so input stops as soon as a close is requested.
		scrollOpen = ScrollHolder.GetComponent<Animator>().GetBool("IsOpen");
	}

	public void SetSelectedItem(GameObject selectedItem)
	{
		// The previous item reverts only if it is still currentSelectedScrollItem; the new item
		// must have a MeshRenderer.
		ClearSelectedItem(currentSelectedScrollItem);
		selectedItem.GetComponent<MeshRenderer>().sharedMaterials[0].CopyPropertiesFromMaterial(GlobalVariables.materials["Selected"]);
		currentSelectedScrollItem = selectedItem;
	}

	public void ClearSelectedItem(GameObject selectedItem)
	{
		// Passing any object other than the current item does nothing.
		if (currentSelectedScrollItem != null && currentSelectedScrollItem == selectedItem)
		{
			selectedItem.GetComponent<MeshRenderer>().sharedMaterials[0].CopyPropertiesFromMaterial(GlobalVariables.materials["Deselected"]);
		}
	}

	public void RefreshSelection()
	{
		foreach (Transform child in transform)
		{
			child.Find("Background").GetComponent<MeshRenderer>().sharedMaterials[0].CopyPropertiesFromMaterial(GlobalVariables.materials["Deselected"]);
		}
	}

	/// <summary>
	/// Runs only while this object's Animator reports IsOpen. It zeroes the force, replays each
	/// item at zero offset, calls SetStartNum on every item, then spreads them evenly with
	/// SetStartPosition.
	/// </summary>
	public void RefreshScrollFromAnimation()
	{
		if (GetComponent<Animator>().GetBool("IsOpen"))
		{
			RefreshSelection();
			force = 0;

            foreach (Transform child in transform)
            {
				StartCoroutine(AnimationExtensions.PlayFrame(child.GetComponent<Animation>(), animationName,
					-force, frameCount,
					child.GetComponent<ScrollItem>(), transform.childCount));
			}
            foreach (Transform child in transform)
            {
                child.GetComponent<ScrollItem>().SetStartNum();
            }
         SetStartPosition();
        }
    }

    public void SelectMaterialPartToChange()
    {

        GameObject root;

        // Accessories and dress each have their own material button panel; currentAccessories
        // decides which one is used.
        if (GlobalVariables.currentAccessories != null)
        {
            root = GameObject.Find("Canvas").transform.Find("EditMaterialAccessories").Find("Holder").Find("ButtonsHolder").gameObject;
        }
        else
        {
            root = GameObject.Find("Canvas").transform.Find("EditMaterialDress").Find("Holder").Find("ButtonsHolder").gameObject;
        }

        // Values outside the five channels highlight nothing and leave any previous highlight in
        // place.
        switch (GlobalVariables.partToRefresh)
        {
            case "Pattern":
                SelectDeselect(root.transform.Find("Pattern").gameObject);
                break;
            case "Detail":
                SelectDeselect(root.transform.Find("NormalDetail").gameObject);
                break;
            case "RedColor":
                SelectDeselect(root.transform.Find("Color1").gameObject);
                break;
            case "GreenColor":
                SelectDeselect(root.transform.Find("Color2").gameObject);
                break;
            case "BlueColor":
                SelectDeselect(root.transform.Find("Color3").gameObject);
                break;
            default:
                break;
        }
    }

    public void SelectDeselect(GameObject parent)
    {
        // Only one button is highlighted at a time: the previous one is restored before the new
        // one is marked.
        DeselectCurrentSelected();
        parent.transform.Find("Deselect").GetComponent<Image>().enabled = false;
        parent.transform.Find("Select").GetComponent<Image>().enabled = true;
        selectedMaterialPart = parent;
    }

	public void DeselectCurrentSelected()
	{
		if (selectedMaterialPart != null)
		{
			selectedMaterialPart.transform.Find("Deselect").GetComponent<Image>().enabled = true;
			selectedMaterialPart.transform.Find("Select").GetComponent<Image>().enabled = false;
			selectedMaterialPart = null;
		}
	}

    public void RefreshScrollForAccessories()
    {
        Debug.Log("typeOfAccessories " + GlobalVariables.typeOfAccessories);
        RefreshScroll(GlobalVariables.typeOfAccessories);
    }

    /// <summary>
    /// Skipped while the material animates or when the requested part is already shown. Non-empty
    /// parts are remembered in partToRefreshLast for OpenScroll(true).
    /// </summary>
    public void RefreshScroll(string typeOfDressPart)
    {
        if(typeOfDressPart != "")
            GlobalVariables.partToRefreshLast = typeOfDressPart;
        if (!materialMenagerScript.animateMaterial && GlobalVariables.partToRefresh != typeOfDressPart)
        {
            DisableMetchSleeves(typeOfDressPart);

            ResetColorsAndTextures();
            GlobalVariables.partToRefresh = typeOfDressPart;
            SelectMaterialPartToChange();

            // Accessory mode: zoom on and the placement object cleared, unless changeMesh is set,
            // in which case it is reinitialised from currentAccessories.
            if (typeOfDressPart == "Rhinestones" || typeOfDressPart == "Ribbons")
            {
                menuMenagerScript.ChangeSelectionOnButtons(typeOfDressPart);

                cameraMenagerScript.zoomIn = true;
                GlobalVariables.typeOfAccessories = typeOfDressPart;
                if (!accessoriesMenagerScript.changeMesh)
                {
                    GlobalVariables.dress.currentAccesoriesForPlaceing = null;

                }
                else
                {
                    GlobalVariables.dress.currentAccesoriesForPlaceing.SetValuesForInstantiate(GlobalVariables.currentAccessories);
                }
            }
            else
            {
                menuMenagerScript.ChangeSelectionOnButtons("");
                if (typeOfDressPart == "RedColor" || typeOfDressPart == "BlueColor" ||
                typeOfDressPart == "GreenColor" || typeOfDressPart == "Pattern" ||
                typeOfDressPart == "Detail")
                {
                    // With tiling, only Pattern on a material with more than one colour opens the
                    // tile holder at its current tile; other channels pass false.
                    if (HAS_TILLING)
                    {
                        if (typeOfDressPart == "Pattern")
                        {
                            Pattern dressPattern;
                            if (GlobalVariables.currentAccessories != null)
                            {
                                dressPattern = GlobalVariables.currentAccessories.refToDressMat;

                            }
                            else
                            {
                                dressPattern = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat;
                            }
                            if (dressPattern.numOfColors == 1)
                            {
                                menuMenagerScript.OpenTileHolder(false, 0);
                            }
                            else
                            {
                                menuMenagerScript.OpenTileHolder(true, dressPattern.currentTile);
                            }
                        }
                        else
                        {
                            Pattern dressPattern;
                            if (GlobalVariables.currentAccessories != null)
                            {
                                dressPattern = GlobalVariables.currentAccessories.refToDressMat;

                            }
                            else
                            {
                                dressPattern = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat;
                            }
                            menuMenagerScript.OpenTileHolder(false, dressPattern.currentTile);
                        }
                        
                    }
                    if (!HAS_TILLING)
                    {
                        menuMenagerScript.OpenTileHolder(false, 0);
                    }
                }
                else
                {
                    // Any other name is treated as a dress part: accessory state is cleared, the
                    // part is recorded, the camera moves in and that part's material is handed to
                    // the material manager.
                    GlobalVariables.typeOfAccessories = "";
                    
                    GlobalVariables.typeOfDressPart = typeOfDressPart;
                    
                    cameraMenagerScript.MoveCameraIn();
                    cameraMenagerScript.zoomIn = false;
                    GlobalVariables.currentAccessories = null;

                    menuMenagerScript.HideAddAccessoriesEditMaterial(false);
                    Material materialForDress = GlobalVariables.dress.GetPartOfDress(typeOfDressPart).refToMaterial;
                    materialMenagerScript.ClickedOfMaterial(materialForDress, false, typeOfDressPart);
                }
                // Runs after typeOfDressPart is updated, so the map highlight matches the new
                // part.
                ChangeSelectionOnMap();
            }
            OpenScroll(true);
        }
    }
    /// <summary>
    /// Sleeve parts call HideMetchSleeves(false), the five material channels leave it unchanged,
    /// and any other value, including "", calls it with true.
    /// </summary>
    public void DisableMetchSleeves(string typeOfDress)
	{
		if (typeOfDress == "DressRightSleeves" || typeOfDress == "DressLeftSleeves")
		{
			menuMenagerScript.HideMetchSleeves (false);
		} else if (typeOfDress != "RedColor" && typeOfDress != "BlueColor" && typeOfDress != "GreenColor" && typeOfDress != "Pattern"
			&& typeOfDress != "Detail") 
		{
			menuMenagerScript.HideMetchSleeves (true);
		}
	}

    /// <summary>
    /// Every child of Content, the template included, must have LazyLoadMenuLoad because its
    /// texture is deleted first. Destroy takes effect at frame end, and the template is kept to
    /// clone one button per save item, named "Button_" plus indexName.
    /// </summary>
    public void RefreshLoad()
    {
		GameObject content = GameObject.Find("Canvas").transform.Find("Load").Find("Panel").Find("Holder").Find("ScrollRect").Find("Content").gameObject;

		GameObject itemButtonEmpty = content.transform.Find("LoadButtonEmpty").gameObject;
       

		foreach (Transform child in content.transform)
		{
			child.GetComponent<LazyLoadMenuLoad>().DeleteTexture();
			if (child.name != "LoadButtonEmpty")
			{
				Destroy(child.gameObject);
			}
		}

		foreach (SaveItem newSaveItem in GlobalVariables.listSaveItem)
		{
				GameObject newBtn = Instantiate(itemButtonEmpty);
			newBtn.transform.SetParent(content.transform);
			newBtn.SetActive(true);
				newBtn.name = "Button_" + newSaveItem.indexName;
				// SetParent keeps world scale by default, so local scale is reset to 1 after
				// reparenting.
				newBtn.transform.localScale = new Vector3(1f, 1f, 1f);
			newBtn.GetComponent<ScrollItem>().SetSaveItem(newSaveItem);
		}
    }

    /// <summary>
    /// A separate Pattern filled by SetValues is used for the previews. The part's AO and normal
    /// textures and the pattern and detail textures are loaded before any preview reads them.
    /// </summary>
    public void RefreshPictursOnThumbs()
    {
        Pattern dressPattern = new Pattern();
		Transform root = null;

        if (GlobalVariables.currentAccessories != null)
        {
			dressPattern.SetValues(GlobalVariables.currentAccessories.refToDressMat);
			GlobalVariables.currentAccessories.LoadTextures_AO_N ();

			root = GameObject.Find("Canvas").transform.Find("EditMaterialAccessories").Find("Holder").Find("ButtonsHolder");
        }
        else
        {
			dressPattern.SetValues(GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat);
			GlobalVariables.dress.GetPartOfDress (GlobalVariables.typeOfDressPart).LoadTextures_AO_N();

			root = GameObject.Find("Canvas").transform.Find("EditMaterialDress").Find("Holder").Find("ButtonsHolder");
        }

		dressPattern.LoadTextures ();
		dressPattern.detailMap.LoadTextures ();

        GameObject pattern = root.Find("Pattern").gameObject;

        GameObject normalDetail = root.Find("NormalDetail").gameObject;

        GameObject color1 = root.Find("Color1").gameObject;

        GameObject color2 = root.Find("Color2").gameObject;

        GameObject color3 = root.Find("Color3").gameObject;

        color1.transform.Find("ImageMask").Find("Image").GetComponent<Image>().color = dressPattern.color1.color;
        // One colour shows only Color1, two show Color1 and Color2, three show all; values outside
        // 1 to 3 leave Color2 and Color3 visibility unchanged.
        if (dressPattern.numOfColors == 1)
        {
            color2.SetActive(false);
            color3.SetActive(false);
        }
        if (dressPattern.numOfColors >= 2)
        {
            color2.SetActive(true);
            color2.transform.Find("ImageMask").Find("Image").GetComponent<Image>().color = dressPattern.color2.color;
            if (dressPattern.numOfColors == 2)
            {
                color3.SetActive(false);
            }
        }
        if (dressPattern.numOfColors == 3)
        {
            color2.SetActive(true);
            color3.SetActive(true);
            color2.transform.Find("ImageMask").Find("Image").GetComponent<Image>().color = dressPattern.color2.color;
            color3.transform.Find("ImageMask").Find("Image").GetComponent<Image>().color = dressPattern.color3.color;
        }

        Material m_spriteTilePattern = GlobalVariables.materials["SriteTilePattern"];
		// Without tiling, the pattern preview repeats currentTile times on both axes, while the
		// detail preview always repeats once.
		if (!HAS_TILLING)
		{
            m_spriteTilePattern.SetFloat("RepeatX", dressPattern.currentTile);
            m_spriteTilePattern.SetFloat("RepeatY", dressPattern.currentTile);
        }

        // The rect is height by height from the bottom-left, so a wider preview is cropped on the
        // right; the texture must be at least as wide as it is tall.
        Sprite newPatSprite = Sprite.Create(dressPattern.channelMapPreview, new Rect(0, 0, dressPattern.channelMapPreview.height, dressPattern.channelMapPreview.height), new Vector2(0, 0));

        pattern.transform.Find("ImageMask").Find("Image").GetComponent<Image>().sprite = newPatSprite;

        Material m_spriteTileDetail = GlobalVariables.materials["SriteTileDetail"];
        m_spriteTileDetail.SetFloat("RepeatX", 1f);
        m_spriteTileDetail.SetFloat("RepeatY", 1f);

        Texture2D detailPreview = dressPattern.detailMap.detailNormalMapPreview;
        Sprite newDetailSprite = Sprite.Create(detailPreview, 
            new Rect(0, 0, detailPreview.height, detailPreview.height), 
            new Vector2(0, 0));

        normalDetail.transform.Find("ImageMask").Find("Image").GetComponent<Image>().material = m_spriteTileDetail;
		normalDetail.transform.Find("ImageMask").Find("Image").GetComponent<Image>().sprite = newDetailSprite;

		// ID labels are written only for the colour buttons made visible above.
		root.Find("NormalDetail").Find("ImageMask").Find("ID").GetComponent<Text>().text = dressPattern.detailMap.id.ToString ();
		root.Find("Pattern").Find("ImageMask").Find("ID").GetComponent<Text>().text = dressPattern.id.ToString ();
		if (dressPattern.numOfColors == 3)
		{
			root.Find("Color3").Find("ImageMask").Find("ID").GetComponent<Text>().text = dressPattern.color3.id.ToString ();
		} 
		if (dressPattern.numOfColors >= 2)
		{
			root.Find("Color2").Find("ImageMask").Find("ID").GetComponent<Text>().text = dressPattern.color2.id.ToString ();
		}
		root.Find("Color1").Find("ImageMask").Find("ID").GetComponent<Text>().text = dressPattern.color1.id.ToString ();
    }

    public void ChangeSelectionOnChoseAccessoriesMap()
    {
		menuMenagerScript.ChangeSelectionOnButtons (GlobalVariables.typeOfAccessories);
    }

    /// <summary>
    /// Highlights only the map entry named typeOfDressPart, and only while no accessory type is
    /// active; entries named Background and Image are skipped.
    /// </summary>
    public void ChangeSelectionOnMap()
    {
        Transform content = GameObject.Find("Canvas").transform.Find("SelectModels").Find("DressMap").Find("Holder");

        foreach (Transform child in content.transform)
        {
            if (child.name != "Background" && child.name != "Image")
            {
                if (GlobalVariables.typeOfDressPart != "" &&
                    child.name == GlobalVariables.typeOfDressPart &&
                    GlobalVariables.typeOfAccessories == "")
                {
                    child.GetChild(0).GetComponent<Image>().enabled = true;
                }
                else
                {
                    child.GetChild(0).GetComponent<Image>().enabled = false;
                }
            }
        }
    }
    public void ClearSelectionOnMap()
    {
		// Hides the share button, picks the accessory chooser under the current menu, unselects
		// both accessory types, then clears every DressMap entry's highlight except Background.
		menuMenagerScript.HideShareDesignBtn (true);

		Transform root = null;
		if (menuMenagerScript.CurrentMenu.name == "SelectModels") {
			root = GameObject.Find ("Canvas").transform.Find ("SelectModels").Find("ChooseTypeOfAccessories");
		} else {
			root = GameObject.Find ("Canvas").transform.Find ("AddAccessories").Find("ChooseTypeOfAccessories");
		}
		Image rhinestones = root.Find("Rhinestones").Find("Selected").GetComponent<Image>();
		Image ribbons = root.Find("Ribbons").Find("Selected").GetComponent<Image>();

		rhinestones.enabled = false;
		ribbons.enabled = false;

		Transform content = GameObject.Find("Canvas").transform.Find("SelectModels").Find("DressMap").Find("Holder");

        foreach (Transform child in content.transform)
        {
            if (child.name != "Background")
            {
				child.GetChild(0).GetComponent<Image>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Example: four children get normalizedTime 0.25, 0.5, 0.75 and 1.0; speed 0 freezes each item
    /// at its offset.
    /// </summary>
    public void SetStartPosition()
    {
        float val = 1f / transform.childCount;
        int a = 1;
        foreach (Transform child in transform)
        {
            child.GetComponent<Animation>()[animationName].normalizedTime = val*a;
            child.GetComponent<Animation>()[animationName].speed = 0;
            child.GetComponent<Animation>().Play(animationName);
            a++;
        }
    }

}
