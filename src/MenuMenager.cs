/*
 * Runs the app's menu screens. Awake first looks up buttons, sliders, animators and panels by
 * fixed paths under Canvas and 3dScene, then sets their starting visibility, and Start opens the
 * CurrentMenu set in the inspector. ShowMenu switches screens: it closes the old menu, updates the
 * settings, back and bottom-bar buttons, closes the 3D scroll for overlay menus and reopens it
 * later, and records LastMenu. BackToLastMenu is reached from Escape in Update or from
 * AlertClickOk; it picks its target from the previusMenu name map or falls back to LastMenu,
 * moving the camera out and closing the scroll on the way. Popups, alerts and the loading screen
 * open and close through each animator's IsOpen bool.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MenuMenager : MonoBehaviour
{
	private GameObject leftSleeveButton;
	private GameObject rightSleeveButton;
	public GameObject editAccessoriesBtn;
	private GameObject finishEditingAccessoriesBtn;
	private GameObject addAccessoriesEditMaterialBtn;
	public GameObject finishChangingBtn;
	public GameObject bottomMenu;

	public GameObject materialButton;
	public GameObject materialButtonAccEdit;
	public GameObject changeColorofAccButton;
	public GameObject shareDesignBtn;
	public GameObject saveDesignBtn;
	public GameObject nextAccessoriesBtn;
	public GameObject previousAccessoriesBtn;
	public GameObject matchSleevesBtn;
	public GameObject resetDesignBtn;
	public GameObject copyMaterialsBtn;
	public GameObject settingBtn;

	public GameObject selectScaleBtn;
	public GameObject deselectScaleBtn;
	public GameObject selectRotateBtn;
	public GameObject deselectRotateBtn;

	public GameObject measureScaleSlider;
	public GameObject measureRotateSlider;

	public GameObject rhinestonesSM;
	public GameObject ribbonsSM;
	public GameObject rhinestonesAA;
	public GameObject ribbonsAA;
	public GameObject arrowsToRotate;

	public GameObject facebookLogoOnALert;

	private Animator loadingAnimator;

	private string typeOfShoeOrAcc;

	public Menu CurrentMenu;
	public Animator popupAnimator;
	public Animator mainMenuAnimator; 
	public Animator controlsAnimator;
	/// <summary>
	/// Every entry is deactivated in Start before the first menu is shown, so the array must not
	/// contain nulls.
	/// </summary>
	public GameObject[] disabledObjects;
	private LanguageManager languageManagerScript;
	private FacebookManager facebookManagerScript;
	private CameraMenager cameraManagerScript;
	private Blur blurEffect;
	/// <summary>
	/// The last non-overlay menu that was left. It is used by BackToLastMenu only when the current
	/// menu has no entry in previusMenu.
	/// </summary>
	private Menu LastMenu;
	/// <summary>
	/// Holds the edit-material menu that ShowMenu swapped for the tutorial on the first visit, so
	/// SetBackMenuForTutorial can open it afterwards.
	/// </summary>
	private Menu menuAfterTutorial;
	/// <summary>
	/// Maps a menu's GameObject name to the menu Back should return to. Lookups compare against
	/// CurrentMenu.name, so keys must match scene object names exactly.
	/// </summary>
	public Dictionary<string, Menu> previusMenu;
	/// <summary>
	/// Set when an overlay menu closed an open 3D scroll. The next non-overlay menu reopens the
	/// scroll and clears the flag.
	/// </summary>
	private bool openScroll;
	public bool DEBUG_MODE;
	/// <summary>
	/// Holds the visibility last applied to the DebugMode-tagged objects, so ShowIDsAndFPS only
	/// touches them when the wanted state changes.
	/// </summary>
	private bool idsShoewed;
	private List<GameObject> lisOfIDs;

	//Menus
	public GameObject mainMenuHolder;
	public GameObject mainMenuPrefab;

	public GameObject shareMenuHolder;
	public GameObject shareMenuPrefab;

	public GameObject settingsMenuHolder;
	public GameObject settingsMenuPrefab;

	public GameObject selectModelsMenuHolder;
	public GameObject selectModelsMenuPrefab;

	public GameObject selectMaterialMenuHolder;
	public GameObject selectMaterialAccMenuHolder;

	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Starting with the opposite of DEBUG_MODE forces the first Update to apply it. For
		// example, DEBUG_MODE false gives true here, so the first ShowIDsAndFPS(false) hides every
		// tagged object.
		idsShoewed = !DEBUG_MODE;

		lisOfIDs = new List<GameObject>();
		// FindGameObjectsWithTag returns only active objects, so tagged objects must be active
		// when the scene loads, or debug mode can never toggle them.
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("DebugMode"))
		{
			lisOfIDs.Add(g);
		}
		languageManagerScript = GameObject.Find("ScriptsHolder").GetComponent<LanguageManager>();
		cameraManagerScript = GameObject.Find("ScriptsHolder").GetComponent<CameraMenager>();

		Parser.ParseXMLS();

		// Each value below is the Menu component found under Canvas by name. Several keys share
		// one parent; for example, all four accessory submenus return to EditAccessories.
		previusMenu = new Dictionary<string, Menu>();

		//MENU 
		Transform canvas = GameObject.Find("Canvas").transform;
		previusMenu.Add("Load", canvas.Find("MainMenu").GetComponent<Menu>());
		previusMenu.Add("SelectModels", canvas.Find("MainMenu").GetComponent<Menu>());
		previusMenu.Add("EditMaterialDress", canvas.Find("SelectModels").GetComponent<Menu>());
		previusMenu.Add("EditAccessories", canvas.Find("SelectModels").GetComponent<Menu>());
		previusMenu.Add("AddAccessories", canvas.Find("EditAccessories").GetComponent<Menu>());
		previusMenu.Add("ChangeAccessories", canvas.Find("EditAccessories").GetComponent<Menu>());
		previusMenu.Add("EditMaterialAccessories", canvas.Find("EditAccessories").GetComponent<Menu>());
		previusMenu.Add("ChangeColorOfAccessories", canvas.Find("EditAccessories").GetComponent<Menu>());

		editAccessoriesBtn = GameObject.Find("Canvas").transform.Find("SelectModels").Find("EditAccessoriesBtn").gameObject;
		materialButton = GameObject.Find("Canvas").transform.Find("SelectModels").Find("AddAccessoriesEditMaterial").Find("EditMaterial").gameObject;
		materialButtonAccEdit = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("EditAccessories").Find("EditMaterial").gameObject;
		changeColorofAccButton = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("EditAccessories").Find("ChangeColor").gameObject;
		finishEditingAccessoriesBtn = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("FinishEditingAccessoriesBtn").gameObject;
		nextAccessoriesBtn = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("MoveControls").Find("NextAccessories").gameObject;
		previousAccessoriesBtn = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("MoveControls").Find("PreviousAccessories").gameObject;
		addAccessoriesEditMaterialBtn = GameObject.Find("Canvas").transform.Find("SelectModels").Find("AddAccessoriesEditMaterial").gameObject;
		bottomMenu = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").gameObject;
		shareDesignBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("ShareDesignHolder").Find("ShareDesignBtn").gameObject;
		saveDesignBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("SaveDesignHolder").Find("SaveDesignBtn").gameObject;
		loadingAnimator = GameObject.Find("Canvas").transform.Find("Loading").GetComponent<Animator>();
		matchSleevesBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("MatchSleeves").gameObject;
		resetDesignBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("ResetDesign").gameObject;
		copyMaterialsBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("CopyMaterials").gameObject;
		settingBtn = GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("Settings").gameObject;

		leftSleeveButton = GameObject.Find("Canvas").transform.Find("SelectModels").Find("DressMap").Find("Holder").Find("DressLeftSleeves").gameObject;
		rightSleeveButton = leftSleeveButton.transform.parent.Find("DressRightSleeves").gameObject;
		facebookLogoOnALert = GameObject.Find("Canvas").transform.Find("Alert").Find("Panel").Find("FacebookImage").gameObject;

		GameObject scaleControl = GameObject.Find("Canvas").transform.Find("EditAccessories").Find("Controls").Find("EditAccessories").gameObject;
		selectScaleBtn = scaleControl.transform.Find("ScaleAccessories").Find("Selected").gameObject;
		deselectScaleBtn = scaleControl.transform.Find("ScaleAccessories").Find("Deselected").gameObject;
		selectRotateBtn = scaleControl.transform.Find("RotateAccessories").Find("Selected").gameObject;
		deselectRotateBtn = scaleControl.transform.Find("RotateAccessories").Find("Deselected").gameObject;
		measureRotateSlider = scaleControl.transform.Find("MeasureRotate").gameObject;
		measureScaleSlider = scaleControl.transform.Find("MeasureScale").gameObject;

		rhinestonesSM = GameObject.Find("Canvas").transform.Find("SelectModels").Find("AddAccessoriesEditMaterial").Find("Rhinestones").GetChild(0).GetChild(0).gameObject;
		ribbonsSM = GameObject.Find("Canvas").transform.Find("SelectModels").Find("AddAccessoriesEditMaterial").Find("Ribbons").GetChild(0).GetChild(0).gameObject;
		rhinestonesAA = GameObject.Find("Canvas").transform.Find("AddAccessories").Find("ChooseTypeOfAccessories").Find("Rhinestones").GetChild(0).GetChild(0).gameObject;
		ribbonsAA = GameObject.Find("Canvas").transform.Find("AddAccessories").Find("ChooseTypeOfAccessories").Find("Ribbons").GetChild(0).GetChild(0).gameObject;
		arrowsToRotate = GameObject.Find("3dScene").transform.Find("Model").Find("ArrowsForRotate").gameObject;

		// The Hide and Deselect calls below use the references found above, so they must stay
		// after all the lookups.
		blurEffect = GameObject.Find("3dScene").transform.Find("CameraHolder").transform.Find("3DCamera").GetComponent<Blur>();
		HideBlur(true);
		HideAddAccessoriesEditMaterial(true);
		HideNextPreviousAcc(true);
		HideMetchSleeves(true);
		shareDesignBtn.SetActive(false);
		saveDesignBtn.SetActive(false);
		HideResetDesignBtn(true);

		// The trace in DeselectRotateScaleAcc shows why both controls end up deselected here.
		DeselectRotateScaleAcc();

		Animator loadingLevelAnimator = GameObject.Find("Canvas").transform.Find("LoadingLevel").GetComponent<Animator>();
		// Opening the LoadingLevel animator at the end of Awake runs its IsOpen animation.
		loadingLevelAnimator.SetBool("IsOpen", true);
	}

	/// <summary>
	/// Activates either the Selected or the Deselected child of the rotate control, together with
	/// its slider. Rotate and scale deselect each other: SelectRotateAcc(true) while scale is
	/// selected calls SelectScaleAcc(false). That call sees rotate selected and calls
	/// SelectRotateAcc(true) again, which stops because scale is no longer selected.
	/// </summary>
	public void SelectRotateAcc(bool show)
	{
		measureRotateSlider.SetActive(show);
		selectRotateBtn.SetActive(show);
		deselectRotateBtn.SetActive(!show);
		if (selectScaleBtn.activeSelf)
		{
			SelectScaleAcc(!show);
		}
	}

	public void SelectScaleAcc(bool show)
	{
		measureScaleSlider.SetActive(show);
		selectScaleBtn.SetActive(show);
		deselectScaleBtn.SetActive(!show);
		if (selectRotateBtn.activeSelf)
		{
			SelectRotateAcc(!show);
		}
	}

	/// <summary>
	/// The order matters. SelectRotateAcc(false) with scale selected first calls
	/// SelectScaleAcc(true), which keeps scale selected. The second call then turns scale off,
	/// leaving both deselected.
	/// </summary>
	public void DeselectRotateScaleAcc()
	{
		SelectRotateAcc(false);
		SelectScaleAcc(false);
	}

	public void RemovePlayerPrefs()
	{
		PlayerPrefs.DeleteAll();
	}

	void Start()
	{
		// Hides every listed object before the first menu opens.
		if (disabledObjects != null)
		{
			for (int i = 0; i < disabledObjects.Length; i++)
			{
				disabledObjects[i].SetActive(false);
			}
		}
		// Clearing LastMenu makes ShowMenu record the starting menu as the first LastMenu.
		LastMenu = null;
		ShowMenu(CurrentMenu);

		GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("UnlockAllIOS").gameObject.SetActive(false);
		GameObject.Find("Canvas").transform.Find("MainMenu").Find("RemoveAds").gameObject.SetActive(false);
		GameObject.Find("Canvas").transform.Find("MainMenu").Find("Restore").gameObject.SetActive(false);
		// The purchase buttons above are hidden and everything is marked unlocked.
		GlobalVariables.unlockAll = true;
	}
	
	public void SetPrice(string price)
	{
		// Finds the price label by global object name, so the UnlockAllIOS object must be active
		// when this is called, or Find returns null.
		GameObject.Find("UnlockAllIOS").transform.Find("Price").Find("Text").GetComponent<Text>().text = price;
	}

	public void ShowIDsAndFPS(bool show)
	{
		if (show != idsShoewed)
		{
			foreach (GameObject go in lisOfIDs)
			{
				go.SetActive(show);
			}
			idsShoewed = show;
		}
	}

	/// <summary>
	/// Runs every frame, so changing DEBUG_MODE at runtime shows or hides the debug objects on the
	/// next frame.
	/// </summary>
	void Update()
	{
		ShowIDsAndFPS(DEBUG_MODE);
		// On MainMenu, Escape starts the "Exit" action instead of going back.
		if (CurrentMenu.name != "MainMenu")
		{ 
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				BackToLastMenu();
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				ShowAdd("Exit");
			}
		}
	}

	/// <summary>
	/// An empty string clears both highlights. Rhinestones or Ribbons highlights that type in both
	/// the SelectModels and AddAccessories panels. Any other value leaves the highlights unchanged.
	/// </summary>
	public void ChangeSelectionOnButtons(string typeOfButton)
	{
		if (typeOfButton == string.Empty)
		{
			rhinestonesAA.SetActive(false);
			ribbonsAA.SetActive(false);
			rhinestonesSM.SetActive(false);
			ribbonsSM.SetActive(false);
		}
		if (typeOfButton == "Rhinestones")
		{
			rhinestonesAA.SetActive(true);
			ribbonsAA.SetActive(false);
			rhinestonesSM.SetActive(true);
			ribbonsSM.SetActive(false);
		}
		if (typeOfButton == "Ribbons")
		{
			rhinestonesAA.SetActive(false);
			ribbonsAA.SetActive(true);
			rhinestonesSM.SetActive(false);
			ribbonsSM.SetActive(true);
		}
	}

	public void HideCopyModelsBtn(bool hide)
	{
		copyMaterialsBtn.SetActive(!hide);
	}

	public void HideResetDesignBtn(bool hide)
	{
		resetDesignBtn.SetActive(!hide);
	}

	public void HideMetchSleeves(bool hide)
	{
		matchSleevesBtn.SetActive(!hide);
	}

	public void HideBlur(bool hide)
	{
		blurEffect.enabled = !hide;
	}

	/// <summary>
	/// Showing loading hides the rotate arrows. Hiding loading shows them again only when no
	/// texture is being created, the camera has moved out and SelectModels is the current menu.
	/// </summary>
	public void HideLoading(bool hide)
	{
		if (arrowsToRotate.activeSelf && !hide)
		{
			arrowsToRotate.SetActive(false);
		}
		bool creatingTexture = GameObject.Find("ScriptsHolder").GetComponent<ModelMenager>().creatingTexture;
		if (!creatingTexture && hide && cameraManagerScript.moveOut && CurrentMenu.name == "SelectModels")
		{
			arrowsToRotate.SetActive(true);
		}
			

		// The bool is written only when it changes, so an animator transition is not set again.
		if (loadingAnimator.GetBool("IsOpen") != !hide)
		{
			loadingAnimator.SetBool("IsOpen", !hide);
		}
	}

	/// <summary>
	/// Share, save, copy and reset are shown or hidden together. ShowMenu calls this to show them
	/// on SelectModels and hide them on every other menu.
	/// </summary>
	public void HideShareDesignBtn(bool hide)
	{
		HideCopyModelsBtn(hide);
		shareDesignBtn.SetActive(!hide);
		saveDesignBtn.SetActive(!hide);
		HideResetDesignBtn(hide);
	}

	public void HideAddAccessoriesEditMaterial(bool hide)
	{
		// Drives the panel through its animator's IsOpen bool rather than SetActive, so hiding it
		// plays the closing animation.
		addAccessoriesEditMaterialBtn.transform.GetComponent<Animator>().SetBool("IsOpen", !hide);
	}

	public void HideFinishChangingBtnButtons(bool hide)
	{
		finishChangingBtn.SetActive(!hide);
	}

	public void HideNextPreviousAcc(bool hide)
	{
		nextAccessoriesBtn.SetActive(!hide);
		previousAccessoriesBtn.SetActive(!hide);
	}

	public void HideBottomMenu(bool hide)
	{
		bottomMenu.SetActive(!hide);
	}

	public void HideMaterialButtonAccEdit(bool hide)
	{
		materialButtonAccEdit.SetActive(!hide);
	}

	public void HideChangeColorofAccButton(bool hide)
	{
		changeColorofAccButton.SetActive(!hide);
	}

	/// <summary>
	/// Passing true opens the add/edit panel, and false closes it. The controls animator is
	/// toggled, not set, so each call flips its current IsOpen state. The 3D scroll is opened in
	/// both cases.
	/// </summary>
	public void AddNewAccessories(bool chooseTypeOfAccessories)
	{
		HideAddAccessoriesEditMaterial(!chooseTypeOfAccessories);
		PlayStopAnimation(controlsAnimator);
		GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().OpenScroll(true);
	}

	/// <summary>
	/// Shows a sleeve button's image only when the dress top has sleeves on that side. Each image
	/// is changed only when its current state differs. Nothing changes when no dress top is set.
	/// </summary>
	public void DisableLeftRightSleeveButtons()
	{
		if (GlobalVariables.dress.dressTop != null)
		{
			if (GlobalVariables.dress.dressTop.listLeftSleeves.Count == 0 && leftSleeveButton.GetComponent<Image>().IsActive())
			{
				leftSleeveButton.GetComponent<Image>().enabled = false;
			}
			if (GlobalVariables.dress.dressTop.listLeftSleeves.Count != 0 && !leftSleeveButton.GetComponent<Image>().IsActive())
			{
				leftSleeveButton.GetComponent<Image>().enabled = true;
			}

			if (GlobalVariables.dress.dressTop.listRightSleeves.Count == 0 && rightSleeveButton.GetComponent<Image>().IsActive())
			{
				rightSleeveButton.GetComponent<Image>().enabled = false;
			}
			if (GlobalVariables.dress.dressTop.listRightSleeves.Count != 0 && !rightSleeveButton.GetComponent<Image>().IsActive())
			{
				rightSleeveButton.GetComponent<Image>().enabled = true;
			}
		}
	}

	public void ShowAdd(string nameId)
	{
		// Does nothing when the singleton has no instance, so this is harmless before that object
		// exists.
		if (ZenvirixCMS.Instance != null)
		{
			ZenvirixCMS.Instance.StartCMSAction(nameId);
		}
	}

	public void RateApp()
	{
		string androidLink = GlobalVariables.rateUrlANDROID;

		StartCoroutine(OpenUrl(androidLink));
	}

	/// <summary>
	/// Requests the URL first and opens it in the browser only if the request finished with no
	/// error. Otherwise the error is only logged.
	/// </summary>
	IEnumerator OpenUrl(string url)
	{
		WWW www = new WWW(url);

		yield return www;

		if (www.error == null)
		{
			Application.OpenURL(url);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
		}
	}

	/// <summary>
	/// Stores the message ID for AlertClickOk. The Facebook image is shown only for ID 0 or below;
	/// for example, ID 4 hides it. The text is taken from the language manager's list, so the ID
	/// must be a valid index into it.
	/// </summary>
	public void ShowAlert(int messageID)
	{
		GameObject alert = GameObject.Find("Canvas").transform.Find("Alert").gameObject;
		ShowMenu(alert.GetComponent<Menu>());
		Text message = alert.transform.Find("Panel").Find("Image").Find("Message").GetComponent<Text>();
		GlobalVariables.currentMessageID = messageID;
		if (messageID > 0)
		{
			facebookLogoOnALert.SetActive(false);
		}
		else
		{
			facebookLogoOnALert.SetActive(true);
		}
		message.text = languageManagerScript.listOfMessages[messageID];
	}

	public void ShowAlert(string message, bool faceBook)
	{
		// Looks under UiCanvasMainMenu instead of Canvas, and uses a different child path, so it
		// needs that hierarchy to be present.
		GameObject alert = GameObject.Find("UiCanvasMainMenu").transform.Find("Alert").gameObject;
		ShowMenu(alert.GetComponent<Menu>());
		Text messageText = alert.transform.Find("Panel").Find("Panel").Find("Message").GetComponent<Text>();
		messageText.text = message;
		if (faceBook)
		{
			alert.transform.Find("Panel").Find("Panel").Find("Image").GetComponent<Image>().enabled = true;
		}
		else
		{
			alert.transform.Find("Panel").Find("Panel").Find("Image").GetComponent<Image>().enabled = false;
		}
	}

	public void SendMessageToCMS(string message)
	{
		ZenvirixInAppBinding.sendMessage(message);
	}

	/// <summary>
	/// Outline is ignored. Accessory, Heel and Inside are found in HolderColorButtons1, and any
	/// other name in HolderColorButtons2, as the name plus "Button". Colors are applied only when
	/// exactly two are given, with the first going to Color_2 and the second to Color_1.
	/// </summary>
	public void SetColorsToButtons(string matName, List<Color> colorList)
	{
		GameObject curButton1 = null;
		GameObject curButton2 = null;
		if (matName != "Outline")
		{
			if (matName == "Accessory" || matName == "Heel" || matName == "Inside")
			{
				curButton1 = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").transform.Find("HolderColorButtons1").transform.Find(matName + "Button").gameObject;
			}
			else
			{
				curButton2 = GameObject.Find("UiCanvasMainMenu").transform.Find("BuildMode3").transform.Find("HolderColorButtons2").transform.Find(matName + "Button").gameObject;
			}
				
			if (curButton1 != null && colorList.Count == 2)
			{
				curButton1.transform.Find("Color_2").GetComponent<Image>().color = colorList[0];
				curButton1.transform.Find("Color_1").GetComponent<Image>().color = colorList[1];
			}
			if (curButton2 != null && colorList.Count == 2)
			{
				curButton2.transform.Find("Color_2").GetComponent<Image>().color = colorList[0];
				curButton2.transform.Find("Color_1").GetComponent<Image>().color = colorList[1];
			}
		}
	}

	/// <summary>
	/// Confirming acts on the alert's stored ID: 4 sends "unlockAll" and 0 starts the Facebook
	/// login. Whether confirmed or not, the alert is then closed through BackToLastMenu.
	/// </summary>
	public void AlertClickOk(bool ok)
	{
		if (ok)
		{
			switch (GlobalVariables.currentMessageID)
			{
				case 4:
					SendMessageToCMS("unlockAll");
					break;
				case 0:
					GameObject.Find("ScriptsHolder").GetComponent<FacebookManager>().UserLogin();
					break;
				default:
					break;
			}

		}
		BackToLastMenu();
	}

	public void ShowMessageOnPopup(int message)
	{
		// Closing any open popup first makes the toggle below always end with the popup open.
		DisablePopUp();
		Text textMessage = GameObject.Find("Canvas").transform.Find("Popup").Find("Holder").Find("Background").Find("Image").Find("Message").GetComponent<Text>();
		textMessage.text = languageManagerScript.listOfMessages[message];
		PlayStopAnimation(popupAnimator);
		// Cancelling the pending close restarts the timer, so each new message stays up for a full
		// three seconds.
		CancelInvoke("DisablePopUp");
		Invoke("DisablePopUp", 3f);
	}

	public void DisablePopUp()
	{
		if (popupAnimator.GetBool("IsOpen"))
		{
			PlayStopAnimation(popupAnimator);
		}
	}

	/// <summary>
	/// Shows the Facebook login button in the purchase menu only when the saved user is "guest".
	/// </summary>
	public void RemoveFromInApp()
	{
		GameObject facebookLogin = GameObject.Find("UiCanvasMainMenu").transform.Find("InAppAndroid").Find("Background").Find("MenuHolder").Find("MenuGrid").Find("FacebookLoginButton").gameObject;
		if (PlayerPrefs.GetString("user") == "guest")
		{
			facebookLogin.SetActive(true);
		}
		else
		{
			facebookLogin.SetActive(false);
		}
	}

	public void ShowMenu(Menu menu)
	{
		if (menu != null)
		{
			if (menu.name == "SharePicture" || menu.name == "Load")
			{
				settingBtn.SetActive(false);
			}
			else
			{
				if (menu.name != "CopyMenu")
				{
					settingBtn.SetActive(true);
				}
			}
			// On the first visit to either edit-material menu, the tutorial is shown in its place
			// and the requested menu is saved for SetBackMenuForTutorial. The pref is set at once,
			// so this happens only once per install.
			if (!PlayerPrefs.HasKey("TutorialWatched"))
			{
				if (menu.name == "EditMaterialDress" || menu.name == "EditMaterialAccessories")
				{
					PlayerPrefs.SetString("TutorialWatched", "true");
					menuAfterTutorial = menu;
					menu = GameObject.Find("Canvas").transform.Find("TutorialPattern").GetComponent<Menu>();
				}
			}

			if (menu.name == "SelectModels" && CurrentMenu.name == "CopyMenu")
			{
				GameObject.Find("ScriptsHolder").GetComponent<CopyMenager>().CloseCopyMenu();
			}

			// GameSettings and Alert open on top of the current menu without closing it.
			if (CurrentMenu != null && menu.name != "GameSettings" && menu.name != "Alert")
			{
				CurrentMenu.IsOpen = false;
			}

			menu.gameObject.SetActive(true);

			DisableEnableBackButton(menu);

			// Overlay menus close an open 3D scroll and remember it in openScroll, and Popup,
			// TextShare and Alert also hide the bottom bar. Any other menu reopens a remembered
			// scroll and shows the bottom bar.
			if (menu.name == "GameSettings" || menu.name == "Load" || menu.name == "Alert" || menu.name == "SharePicture" || menu.name == "Popup" || menu.name == "TextShare")
			{
				if (GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().scrollOpen)
				{
					GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().OpenScroll(false);
					openScroll = true;
				}

				if (menu.name == "Popup" || menu.name == "TextShare" || menu.name == "Alert")
				{
					HideBottomMenu(true);
				}
			}
			else
			{
				if (openScroll)
				{
					GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().OpenScroll(true);
					openScroll = false;
				}
				HideBottomMenu(false);
			}
			// Still checks the menu being left. Overlay menus are never recorded as LastMenu, so
			// Back falls through to the screen underneath.
			if (CurrentMenu.name != "GameSettings" && CurrentMenu.name != "Load" && CurrentMenu.name != "Alert" && CurrentMenu.name != "SharePicture" && CurrentMenu.name != "Popup" && CurrentMenu.name != "TextShare")
			{
				LastMenu = CurrentMenu;
			}
			CurrentMenu = menu;
			CurrentMenu.IsOpen = true;
			if (CurrentMenu.name == "SelectModels" && cameraManagerScript.moveOut)
			{
				arrowsToRotate.SetActive(true);
				HideShareDesignBtn(false);
				// Fetches the component from ScriptsHolder by lookup instead of using this
				// instance.
				GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().DisableLeftRightSleeveButtons();
			}
			if (CurrentMenu.name != "SelectModels")
			{
				arrowsToRotate.SetActive(false);
				HideShareDesignBtn(true);
			}
		}
	}

	public void SetBackMenuForTutorial()
	{
		ShowMenu(menuAfterTutorial);
	}

	public void DisableEnableBackButton(Menu menu)
	{
		if (menu != null && menu.name == "MainMenu")
		{
			if (GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("BackBtn") != null)
			{
				GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("BackBtn").Find("Back").gameObject.SetActive(false);
			}
		}
		else
		{
			if (GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("BackBtn") != null)
			{
				GameObject.Find("Canvas").transform.Find("OtherPartsOfMenu").Find("BottomMenu").Find("BackBtn").Find("Back").gameObject.SetActive(true);
			}
		}
	}

	public void BackToLastMenu()
	{
		// The click sound plays only when the "sound" pref exists and parses as true.
		if (PlayerPrefs.HasKey("sound"))
		{
			if (bool.Parse(PlayerPrefs.GetString("sound")) == true)
			{
				gameObject.GetComponent<AudioSource>().Play();
			}
		}

		string currentMenuName = CurrentMenu.name;
		Menu lastMenu = null;

		// Finds the parent menu for the current menu's name. hasKey stays false for menus with no
		// entry in previusMenu.
		List<string> keys = new List<string>(previusMenu.Keys);
		bool hasKey = false;
		foreach (string key in keys)
		{
			if (key == currentMenuName)
			{
				hasKey = true;
				lastMenu = previusMenu[key];
			}
		}

		// Leaving either edit-material menu for its parent slides the tile holder back and leaves
		// the slider as it is.
		if ((hasKey && lastMenu.name == "SelectModels" && CurrentMenu.name == "EditMaterialDress") || (hasKey && lastMenu.name == "EditAccessories" && CurrentMenu.name == "EditMaterialAccessories"))
		{
			OpenTileHolder(false, -1);
		}

		if (hasKey)
		{
			// Backing out of SelectModels while the camera is zoomed in only moves the camera out.
			// The menu does not change on this press.
			if (CurrentMenu.name == "SelectModels" && cameraManagerScript.moveIn && lastMenu.name == "MainMenu")
			{
				Debug.Log("BACK                 ++++++++++++");
				GlobalVariables.partToRefresh = string.Empty;
				cameraManagerScript.MoveCameraOut();
			}
			else
			{
				if (CurrentMenu.name == "ChangeAccessories")
				{
					GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().changeMesh = false;
				}
				// The camera stays in place for the accessory and edit-material screens and moves
				// out for the others.
				if (CurrentMenu.name != "EditMaterialAccessories" && CurrentMenu.name != "ChangeColorOfAccessories" && CurrentMenu.name != "ChangeAccessories" && CurrentMenu.name != "AddAccessories" && CurrentMenu.name != "EditMaterialDress" && CurrentMenu.name != "EditAccessories")
				{
					cameraManagerScript.MoveCameraOut();
				}
				if(CurrentMenu.name == "EditMaterialAccessories" || CurrentMenu.name == "ChangeColorOfAccessories" || CurrentMenu.name == "ChangeAccessories" || CurrentMenu.name == "AddAccessories")
				{
					GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().OpenScroll(false);
				}
				// The name is saved before ShowMenu replaces CurrentMenu, so the refresh below can
				// tell which screen was left.
				string curMenu = CurrentMenu.name;
				ShowMenu(lastMenu);
				if (CurrentMenu.name == "SelectModels")
				{
					if (curMenu == "EditAccessories" || curMenu == "EditMaterialDress")
					{
						GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().RefreshScroll(GlobalVariables.typeOfDressPart);
						// Returning to SelectModels from EditAccessories or EditMaterialDress
						// reloads the scroll for the current dress part and clears the accessory
						// type.
						GlobalVariables.typeOfAccessories = string.Empty;
					}
				}
			}

		}
		else
		{
			if (LastMenu != null)
			{
				ShowMenu(LastMenu);
			}
			else //ako je zadnji meni
			{
				ZenvirixCMS.Instance.StartCMSAction("exit");
			}
		}
	}

	/// <summary>
	/// Chooses the menu by the current screen: EditMaterialDress when that is current, otherwise
	/// EditMaterialAccessories. open drives the animator's MoveLeft bool. A setTile of -1 leaves
	/// the slider unchanged; any other value is written to it, for example 3 sets the slider to 3.
	/// </summary>
	public void OpenTileHolder(bool open, int setTile)
	{
		GameObject menu = null;
		Animator tileAnimator = null;
		if (CurrentMenu.name == "EditMaterialDress")
		{
			menu = GameObject.Find("Canvas").transform.Find("EditMaterialDress").gameObject;
		}
		else
		{
			menu = GameObject.Find("Canvas").transform.Find("EditMaterialAccessories").gameObject;
		}

		tileAnimator = menu.GetComponent<Animator>();

		if (tileAnimator != null)
		{
			tileAnimator.SetBool("MoveLeft", open);
		}
		if (setTile != -1)
		{
			menu.transform.Find("Holder").Find("Slider").GetComponent<Slider>().value = setTile;
		}
	}

	/// <summary>
	/// Flips the animator's IsOpen bool, so calling it twice returns the animator to its starting
	/// state. DisablePopUp checks the state first, so its call can only close.
	/// </summary>
	public void PlayStopAnimation(Animator animator)
	{
		if (animator.GetBool("IsOpen") == false)
		{
			animator.SetBool("IsOpen", true);
		}
		else
		{
			animator.SetBool("IsOpen", false);
		}
	}
}
