/*
 * Lets the user place, select, move, rotate, scale, copy and remove decorative accessories on a
 * dress model using mouse raycasts against the scene. Each frame, Update routes input into one of
 * two modes. With no accessory pending, a click and release on one opens it for editing. With a
 * pending template in GlobalVariables.dress.currentAccesoriesForPlaceing, a click on the current
 * dress part creates a new instance there. New instances get a cloned or fresh material, a unique
 * name, and entries in the dress-part list, the flat list and the name dictionary, which next,
 * previous and remove rely on staying in step. The state lives in GlobalVariables, so call order
 * matters: the template must be set before instantiating and cleared afterwards to leave placement
 * mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccessoriesMenager : MonoBehaviour {

    public Camera mainCamera;

    /// <summary>
    /// Shared by Update, FindAccessories, MoveAccessories and SetTypeOfOperation; it tells a click
    /// from a drag and lets MoveAccessories skip positions it has already applied.
    /// </summary>
    private Vector3 lastMousePostion;
    private CameraMenager cameraMenagerScript;
    private ScrollMenager selectDressPartCardsManagerScript;
    private MenuMenager menuMenagerScript;
    private MaterialMenager materialMenagerScript;
    private RotationOfModel rotationOfModelScript;
    /// <summary>
    /// Shared raycast result, overwritten by Update, FindAccessories and MoveAccessories, so it
    /// only holds the latest of those casts.
    /// </summary>
    private RaycastHit hit;

    public bool ANIMATE_WRONG_POSITION;
    private GameObject moveControl;
    private GameObject moveControlHolder;
    private UnityEngine.UI.Button rotateBtn;
    /// <summary>
    /// Set by SetTypeOfOperation but cleared by Update on every frame the pointer is not over GUI,
    /// so it only drives the switch in Update while a GUI control is held.
    /// </summary>
    public string typeOfOperation;
    /// <summary>
    /// Same value as typeOfOperation but never cleared by Update, so after release it still tells
    /// the reset logic which kind of change to undo.
    /// </summary>
    public string currentTypeOfOperation;
    public bool changeMesh; // if change MESH canot place accessoris
    private Accessories lastAccessoriesForPlaceing;
    private int numberOfMovesInRedZone;
    /// <summary>
    /// When true, Update calls the accessory's ReturnToModelLast... methods on each frame until
    /// they all report true.
    /// </summary>
    private bool resetPosScaleRot;
    private Accessories selectedAccessories; // this is accessories which user clicked on scene to enter on edit mode of that accessories

    /// <summary>
    /// False while the GUI move control is dragged; ResetMoveControl uses it to re-aim the model at
    /// the accessory once after the drag ends.
    /// </summary>
    private bool focusAccessory;
  private Vector3 posOfPoint;

  private GameObject selectionRingHolder;
  private Animator selectionRingAnimator;
	// Use this for initialization
    void Start () {
        // Each lookup in Start follows a fixed hierarchy path; Transform.Find returns null for a
        // missing name, so renaming any object on a path makes the next call in the chain throw.
        selectionRingHolder = GameObject.Find("3dScene").transform.Find("Model").Find("RotationHolder").Find("SelectionRingHolder").gameObject;
    selectionRingAnimator = selectionRingHolder.transform.Find("SelectionRing").GetComponent<Animator>();
		changeMesh = false;
        resetPosScaleRot = false;
		menuMenagerScript = GameObject.Find ("ScriptsHolder").GetComponent<MenuMenager>();
		cameraMenagerScript = GameObject.Find ("ScriptsHolder").GetComponent<CameraMenager>();
		selectDressPartCardsManagerScript = GameObject.Find ("3DScroll").transform.Find ("ScrollHolder").GetComponent<ScrollMenager> ();
		materialMenagerScript = GameObject.Find ("ScriptsHolder").GetComponent<MaterialMenager> ();
		rotationOfModelScript = GameObject.Find ("ScriptsHolder").GetComponent<RotationOfModel> ();
		mainCamera = GameObject.Find ("3dScene").transform.Find ("CameraHolder").Find ("3DCamera").GetComponent<Camera>();
        // Replaces the dictionary, so any accessories registered before Start are dropped from
        // name lookup.
        GlobalVariables.dress.dicOfAccessories = new Dictionary<string, Accessories>();
        Transform tmp = GameObject.Find("Canvas").transform.Find("EditAccessories");
        moveControl = tmp.Find("Controls").Find("MoveControls").Find("MoveControl").gameObject;
        moveControlHolder = tmp.Find("Controls").Find("MoveControls").Find("MoveControlHolder").gameObject;
	}

	// Update is called once per frame
	void Update () {
        // Selection mode: pointer not over GUI, menu named "SelectModels" current, and no template
        // pending placement.
        if (GlobalVariables.clickedOnGUI == false && menuMenagerScript.CurrentMenu.name == "SelectModels" && GlobalVariables.dress.currentAccesoriesForPlaceing == null)
        {
            FindAccessories();
            // Mouse-up at the same position FindAccessories recorded on mouse-down counts as a
            // click; any drag between them changes the position and skips editing.
            if (Input.GetMouseButtonUp(0) && lastMousePostion == Input.mousePosition)
            {
                LookAtSelectedAccessories();
            }
        }
        // Placement mode: a template is pending, the mesh is not being changed, and the cursor
        // area is not already covered by another accessory according to HitAccessories.
        if (GlobalVariables.clickedOnGUI == false && GlobalVariables.typeOfAccessories != string.Empty && changeMesh == false && Input.GetMouseButtonDown(0) && GlobalVariables.dress.currentAccesoriesForPlaceing != null 
            && !HitAccessories(Input.mousePosition))
        {
            // Mask 1 << 8 limits the ray to layer 8, the layer whose hits are compared against
            // dress part names.
            if (Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, 1 << 8))
            {
                if (OnCurrentDressPart(hit))
                {
                    // Creates the accessory, then moves it to the clicked point and turns the
                    // model so it faces the viewer.
                    ClickedOnDressPartToPlaceAccessoris(hit);
                    MoveAccessories(Input.mousePosition);
                    rotationOfModelScript.RotateModelToCurrentAccessories();
                }
            }
            else
            {
                Debug.Log("MENA MESTAAAAA");
            }
        }

        // While GUI is clicked, the mouse position is kept current so a later mouse-up is not
        // mistaken for a scene click; otherwise the GUI operation ends.
        if (GlobalVariables.clickedOnGUI == true)
        {
            lastMousePostion = Input.mousePosition;
        }
        else
        {
            typeOfOperation = string.Empty;
        }
        

        // "Scale" has no case here and does nothing on this path; an empty value eases the move
        // control back to centre.
        switch (typeOfOperation)
        {
        case "Rotate":
          RotateCurrentAccess();
          break;
        case "Move":
          MoveAccessoriesWithGUI();
          break;
        case "":
          ResetMoveControl();
          break;
        }

        if (GlobalVariables.currentAccessories != null)
        {
          cameraMenagerScript.zoomIn = true;
        }

        // Releasing the mouse on an accessory flagged stopMove starts reverting the last change.
        if (Input.GetMouseButtonUp(0) && GlobalVariables.currentAccessories != null && GlobalVariables.currentAccessories.stopMove)
        {
          resetPosScaleRot = true;
        }
        
        if (resetPosScaleRot)
        {
          rotationOfModelScript.disableRotateForAcc = true;
          if(currentTypeOfOperation == "Rotate")
          {
            // && short-circuits, so once the flag is false the later Return call is skipped.
            resetPosScaleRot = resetPosScaleRot && GlobalVariables.currentAccessories.ReturnToModelLastRot();
          }
          if(currentTypeOfOperation == "Scale")
          {
            resetPosScaleRot = resetPosScaleRot && GlobalVariables.currentAccessories.ReturnToModelLastScale();
          }
          if (currentTypeOfOperation == "Move")
          {
            // The single & evaluates both Return calls on every frame, so position and rotation
            // both step back together even if one finishes first.
            resetPosScaleRot = resetPosScaleRot & GlobalVariables.currentAccessories.ReturnToModelLastPosition() & GlobalVariables.currentAccessories.ReturnToModelLastGlobalRot();
          }
          // The flag is true here only when every Return call made reported true, so inverting it
          // ends the reset. Otherwise the flag stays true and the calls repeat next frame. With no
          // matching operation the flag is also cleared at once.
          resetPosScaleRot = !resetPosScaleRot;
          if(resetPosScaleRot == false)
          {
            rotationOfModelScript.disableRotateForAcc = false;
            rotationOfModelScript.RotateModelToCurrentAccessories();
          }
        }
        else
        {
          rotationOfModelScript.disableRotateForAcc = false;
        }

        // Runs every frame, so the ring follows the current accessory and closes as soon as none
        // is selected.
        ShowSlectionRing();
    }
    /// <summary>
    /// Compares only object names: the hit transform must carry the same name as the dress part
    /// selected in GlobalVariables.typeOfDressPart.
    /// </summary>
    public bool OnCurrentDressPart(RaycastHit hit)
    {
        if(hit.transform.name == GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).name)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Reports whether placing the pending template at this screen point would overlap an accessory
    /// on layer 9. It casts one ray to the dress, then nine line casts from the camera to the hit
    /// point and to eight points around it. Those points are offset in world x and y by 55% of the
    /// template collider's bounds size. Example: bounds 0.02 by 0.04 gives offsets of 0.011 and
    /// 0.022. Requires a non-null placement template. It returns false when the ray misses or hits
    /// another dress part.
    /// </summary>
    public bool HitAccessories(Vector3 mousePosition)
    {
        bool accHit = false;
        RaycastHit hit2;
        if (Physics.Raycast(mainCamera.ScreenPointToRay(mousePosition), out hit2, Mathf.Infinity, 1 << 8))
        {
            if (OnCurrentDressPart(hit2))
            {
                posOfPoint = hit2.point;
              float distance = Vector3.Distance(mainCamera.transform.position, hit2.point);
              Transform modelTransform = GlobalVariables.dress.currentAccesoriesForPlaceing.refToModel.transform.Find("Model").transform;
              Vector3 pointTmp = hit2.point;
              float sizeOfRayX = modelTransform.GetComponent<Collider>().bounds.size.x * 0.55f;
              float sizeOfRayY = modelTransform.GetComponent<Collider>().bounds.size.y * 0.55f;
              Vector3 middleRightPoint = pointTmp;
              Vector3 middleLeftPoint = pointTmp;
              Vector3 middleTopPoint = pointTmp;
              Vector3 middleBottomPoint = pointTmp;
              Vector3 topRightPoint = pointTmp;
              Vector3 topLeftPoint = pointTmp;
              Vector3 bottomRightPoint = pointTmp;
              Vector3 bottomLeftPoint = pointTmp;
              middleRightPoint.x = pointTmp.x + sizeOfRayX;
              middleLeftPoint.x = pointTmp.x - sizeOfRayX;
              middleTopPoint.y = pointTmp.y + sizeOfRayY;
              middleBottomPoint.y = pointTmp.y - sizeOfRayY;
              topRightPoint.x = pointTmp.x + sizeOfRayX;
              topRightPoint.y = pointTmp.y + sizeOfRayY;
              bottomRightPoint.x = pointTmp.x + sizeOfRayX;
              bottomRightPoint.y = pointTmp.y - sizeOfRayY;
              bottomLeftPoint.x = pointTmp.x - sizeOfRayX;
              bottomLeftPoint.y = pointTmp.y - sizeOfRayY;
              topLeftPoint.x = pointTmp.x - sizeOfRayX;
              topLeftPoint.y = pointTmp.y + sizeOfRayY;
              RaycastHit hit3 = new RaycastHit();
              // The first line cast that is blocked by a layer 9 collider ends the chain; the
              // order only changes which test stops it.
              if (Physics.Linecast(mainCamera.transform.position, pointTmp, out hit3, 1 << 9))
              {
                accHit = true;
              }
              else if (Physics.Linecast(mainCamera.transform.position, middleTopPoint, out hit3, 1 << 9))
              {
                accHit = true;
              }
              else if (Physics.Linecast(mainCamera.transform.position, topRightPoint, out hit3, 1 << 9))
              {
                accHit = true;
              }
              else if (Physics.Linecast(mainCamera.transform.position, middleRightPoint, out hit3, 1 << 9))
              {
                accHit = true;
              }
              else if (Physics.Linecast(mainCamera.transform.position, bottomRightPoint, out hit3, 1 << 9))
              {
                accHit = true;
              }
              else if (Physics.Linecast(mainCamera.transform.position, middleBottomPoint, out hit3, 1 << 9))
              {
                accHit = true;
              }
              else if (Physics.Linecast(mainCamera.transform.position, bottomLeftPoint, out hit3, 1 << 9))
              {
                accHit = true;
              }
              else if (Physics.Linecast(mainCamera.transform.position, middleLeftPoint, out hit3, 1 << 9))
              {
                accHit = true;
              }
              else if (Physics.Linecast(mainCamera.transform.position, topLeftPoint, out hit3, 1 << 9))
              {
                accHit = true;
              }
            }
            
          }
        return accHit;
      }
    /// <summary>
    /// Setting the current accessory as the pending template makes the selection branch in Update
    /// skip it, and the changeMesh flag blocks the placement branch, so clicks neither select nor
    /// place until this is called with false.
    /// </summary>
    public void ChangeMesh(bool change)  // if i change mesh canot place select or place accessoris on dress
    {
        if (change)
        {
            GlobalVariables.dress.currentAccesoriesForPlaceing = GlobalVariables.currentAccessories;
        }
        else
        {
            GlobalVariables.dress.currentAccesoriesForPlaceing = null;
        }
        changeMesh = change;
    }
    /// <summary>
    /// Duplicates the current accessory beside itself. It tries four points at the collider centre
    /// plus or minus 1.4 times the bounds size, in the order right, top, bottom, left. The first
    /// point whose screen ray lands on the current dress part and passes HitAccessories is used.
    /// Example: centre x 0.5 and width 0.1 give a right point at x 0.64. It does nothing while the
    /// model is turning to focus an accessory.
    /// </summary>
    public void CopyCurrentAccessory()
    {
        if(GlobalVariables.currentAccessories != null && rotationOfModelScript.rotateToFocusAcc == false)
        {
            Transform modelTransform = GlobalVariables.currentAccessories.refToModel.transform.Find("Model").transform;
            Vector3 centerPoint = modelTransform.GetComponent<Collider>().bounds.center;
            float sizeOfX = modelTransform.GetComponent<Collider>().bounds.size.x * 1.4f;
            float sizeOfY = modelTransform.GetComponent<Collider>().bounds.size.y * 1.4f;
            Vector3 middleRightPoint = centerPoint;
            Vector3 middleLeftPoint = centerPoint;
            Vector3 middleTopPoint = centerPoint;
            Vector3 middleBottomPoint = centerPoint;
            middleRightPoint.x = centerPoint.x + sizeOfX;
            middleLeftPoint.x = centerPoint.x - sizeOfX;
            middleTopPoint.y = centerPoint.y + sizeOfY;
            middleBottomPoint.y = centerPoint.y - sizeOfY;
            // The template holds the copied values and is read by HitAccessories and
            // InstantiateCurrentAccessoriesForPlaceing; it is cleared again once the method
            // finishes.
            GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
            GlobalVariables.dress.currentAccesoriesForPlaceing.SetValues(GlobalVariables.currentAccessories);
            RaycastHit hit2 = new RaycastHit();
            bool go = false;
            Debug.Log("****************************");
            // Each test re-casts into hit2, so when a point passes, hit2 holds that point's dress
            // hit, and MoveAccessories later uses it.
            if (Physics.Raycast(mainCamera.ScreenPointToRay(mainCamera.WorldToScreenPoint(middleRightPoint)), out hit2, Mathf.Infinity, 1 << 8) && !HitAccessories(mainCamera.WorldToScreenPoint(middleRightPoint)) && OnCurrentDressPart(hit2))
            {
              go = true;
            }
            else if (Physics.Raycast(mainCamera.ScreenPointToRay(mainCamera.WorldToScreenPoint(middleTopPoint)), out hit2, Mathf.Infinity, 1 << 8) && !HitAccessories(mainCamera.WorldToScreenPoint(middleTopPoint)) && OnCurrentDressPart(hit2))
            {
              go = true;
            }
            else if (Physics.Raycast(mainCamera.ScreenPointToRay(mainCamera.WorldToScreenPoint(middleBottomPoint)), out hit2, Mathf.Infinity, 1 << 8) && !HitAccessories(mainCamera.WorldToScreenPoint(middleBottomPoint)) && OnCurrentDressPart(hit2))
            {
              go = true;
            }
            else if (Physics.Raycast(mainCamera.ScreenPointToRay(mainCamera.WorldToScreenPoint(middleLeftPoint)), out hit2, Mathf.Infinity, 1 << 8) && !HitAccessories(mainCamera.WorldToScreenPoint(middleLeftPoint)) && OnCurrentDressPart(hit2))
            {
              go = true;
            }
            if (go)
            {
                GlobalVariables.currentAccessories = null;
                // copy is true, so the new instance takes its material properties from the
                // template rather than from the dress part.
                InstantiateCurrentAccessoriesForPlaceing(false, true);
                MoveAccessories(mainCamera.WorldToScreenPoint(hit2.point));
                rotationOfModelScript.RotateModelToCurrentAccessories();
                AnimateSelectionRing();
            }
            else
            {
                // No free spot was found around the accessory; a popup message is shown and
                // nothing is created.
                menuMenagerScript.ShowMessageOnPopup(3);
            }
            GlobalVariables.dress.currentAccesoriesForPlaceing = null;
        }
        
    }
    /// <summary>
    /// On mouse-down, remembers which accessory was clicked (layer 9) by looking up its
    /// DescriptionForAccessories name in the flat list. Clicking a layer 9 object without that
    /// component clears the selection. A click that hits nothing leaves both the selection and
    /// lastMousePostion unchanged.
    /// </summary>
    public void FindAccessories()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity,1<<9))
            {
                GameObject hitGameObject = hit.transform.gameObject;
                if(hitGameObject != null)
                {
                    if(hitGameObject.GetComponent<DescriptionForAccessories>() != null)
                    {
                        string tmpName = hitGameObject.GetComponent<DescriptionForAccessories>().NAME_OF_ACC;
                        int index = GlobalVariables.dress.ReturnIndexForAccessories(tmpName);
                        selectedAccessories = GlobalVariables.dress.lisOfAccessories[index];
                    }
                    else
                    {
                        selectedAccessories = null;
                    }
                    
                    lastMousePostion = Input.mousePosition;
                }
                
            } 
        }
    }
    /// <summary>
    /// Enters edit mode for the accessory picked in FindAccessories. It closes the scroll, shows
    /// the EditAccessories menu, and sets the accessory type and dress part from the accessory. It
    /// then points the camera at that part and rotates the model toward it. The selection is
    /// cleared afterwards so a later release does not reopen it.
    /// </summary>
    public void LookAtSelectedAccessories()
    {
      if (selectedAccessories != null)
      {
            GlobalVariables.currentAccessories = selectedAccessories;
            GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().OpenScroll(false);
            Menu menu = GameObject.Find("Canvas").transform.Find("EditAccessories").GetComponent<Menu>();
            menuMenagerScript.ShowMenu(menu);
            menuMenagerScript.HideAddAccessoriesEditMaterial(true);
            HideMaterialButton();
            if (GlobalVariables.currentAccessories.isRhinestone)
            {
                GlobalVariables.typeOfAccessories = "Rhinestones";
            }
            else
            {
                GlobalVariables.typeOfAccessories = "Ribbons";
            }
            GlobalVariables.typeOfDressPart = GlobalVariables.currentAccessories.placedOnDressPart;
            cameraMenagerScript.SetEndPosition(GlobalVariables.typeOfDressPart);
            cameraMenagerScript.zoomIn = true;
            AnimateClickOnCurrentAccessories();
            selectedAccessories = null;
            rotationOfModelScript.RotateModelToCurrentAccessories();
        }
	}
    /// <summary>
    /// Runs while no GUI operation is active. After a drag it re-aims the model once. It then eases
    /// the move knob toward the centre with factor deltaTime * 2, about 3.3% of the remaining
    /// distance per frame at 60 fps, and stops within 0.1 units.
    /// </summary>
    public void ResetMoveControl()
    {
        if(focusAccessory == false)
        {
          rotationOfModelScript.RotateModelToCurrentAccessories();
          focusAccessory = true;
        }
        RectTransform rtMoveControl = (RectTransform)moveControl.transform;
        if (Vector2.Distance(rtMoveControl.anchoredPosition, Vector2.zero) > 0.1f)
        {
            rtMoveControl.anchoredPosition = Vector2.Lerp(rtMoveControl.anchoredPosition, Vector2.zero, Time.deltaTime * 2);
        }
    }
    /// <summary>
    /// Joystick-style moving. The knob and its holder follow the cursor, and the accessory moves to
    /// the dress point under the screen centre plus 0.9 times the holder's anchored offset.
    /// Example: on a 1920 by 1080 screen with holder offset (100, -50), the target is (1050, 495).
    /// The knob is then held within a radius of 120.
    /// </summary>
    public void MoveAccessoriesWithGUI()
    {
        Canvas tmpCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        // Switches to overlay mode so assigning Input.mousePosition to a RectTransform position
        // places it in screen pixels. The mode is set back to ScreenSpaceCamera at the end of the
        // method.
        tmpCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        focusAccessory = false;
        RectTransform rt = (RectTransform)moveControl.transform;
        RectTransform rtm = (RectTransform)moveControlHolder.transform;
        Vector2 lastPosition = rt.anchoredPosition;
        rt.position = Input.mousePosition;
        rtm.position = Input.mousePosition;
        Vector3 moveALittle = Vector3.zero;
        moveALittle.x = Screen.width / 2f;
        moveALittle.y = Screen.height / 2f;
        moveALittle.x += rtm.anchoredPosition.x * 0.9f;
        moveALittle.y += rtm.anchoredPosition.y * 0.9f;
        MoveAccessories(moveALittle);
        if (!IsInCircle(rt.anchoredPosition,120.0f))
        {
            // Puts the knob back on the 120 circle at the angle Parser.Angle360 returns for its
            // position, measured from the x axis, using cos and sin.
            float angleBetweenPoints = Parser.Angle360(new Vector3(120.0f,0.0f,0.0f), rt.anchoredPosition, new Vector3(0.0f,0.0f,10.0f));
          float newX = Mathf.Cos(angleBetweenPoints * Mathf.Deg2Rad) * 120.0f;
          float newY = Mathf.Sin(angleBetweenPoints * Mathf.Deg2Rad) * 120.0f;
          Vector2 newVector = new Vector2(newX, newY);
          rt.anchoredPosition = newVector;
      }
        tmpCanvas.renderMode = RenderMode.ScreenSpaceCamera;
    }
    /// <summary>
    /// Clearing the template ends placement mode, so Update stops creating accessories on click.
    /// </summary>
    public void ClearAccForInstantiate()
    {
        GlobalVariables.dress.currentAccesoriesForPlaceing = null;
    }
    /// <summary>
    /// Repositions the current accessory on the current dress part under a screen point. Repeated
    /// calls with an unchanged point do nothing. The point is recorded only after a successful
    /// move, so a miss is retried on the next call.
    /// </summary>
    public void MoveAccessories(Vector3 mousePosition)
    {
        if (lastMousePostion != mousePosition)
        {
            if(Physics.Raycast(mainCamera.ScreenPointToRay(mousePosition), out hit, Mathf.Infinity, 1 << 8))
            {
                if (OnCurrentDressPart(hit))
                {
                    ChangeAccesoriesPosition(hit);
                    lastMousePostion = mousePosition;
                }
                
            }
            
        }
        
    }
    /// <summary>
    /// Finds the point on the circle at the angle Parser.Angle360 gives for the position. It
    /// returns false when the position lies beyond that point on both axes in the same quadrant.
    /// Example: radius 120 and an angle of 45 give about (84.85, 84.85), so (100, 100) is outside
    /// and (50, 50) is inside. When either coordinate of the circle point is exactly 0, no branch
    /// matches and the result is true.
    /// </summary>
    public bool IsInCircle(Vector2 position, float radius)
    {

      float angleBetweenPoints = Parser.Angle360(new Vector3(radius, 0.0f, 0.0f),position , new Vector3(0.0f, 0.0f, 10.0f));
      float newX = Mathf.Cos(angleBetweenPoints * Mathf.Deg2Rad) * radius;
      float newY = Mathf.Sin(angleBetweenPoints * Mathf.Deg2Rad) * radius;
      if(newX > 0 && newY > 0 && position.x > newX && position.y > newY ||
        newX < 0 && newY < 0 && position.x < newX && position.y < newY ||
        newX < 0 && newY > 0 && position.x < newX && position.y > newY ||
        newX > 0 && newY < 0 && position.x > newX && position.y < newY)
      {
            return false;
      }
      return true;
    }

    /// <summary>
    /// Clearing the template right after creating the instance leaves placement mode, so each click
    /// places one accessory.
    /// </summary>
    public void ClickedOnDressPartToPlaceAccessoris(RaycastHit hit) 
    {
        GameObject hitGameObject = hit.transform.gameObject;
        if (hitGameObject != null)
        {
            InstantiateCurrentAccessoriesForPlaceing(false,false);
            GlobalVariables.dress.currentAccesoriesForPlaceing = null;
        }
    }

    /// <summary>
    /// Builds a live accessory from the pending template, which must be non-null throughout. The
    /// model is cloned under the rhinestone or ribbon root and given a unique name and a fresh
    /// material. Scale and rotation come from the template, and the accessory is registered in all
    /// lists. Its material then comes from the dress part for new placements or from the template
    /// for copies. Finally the edit menu is updated. fromSave skips opening the menu.
    /// </summary>
    public void InstantiateCurrentAccessoriesForPlaceing(bool fromSave, bool copy)
    {
        // Counted before the new accessory is added: with at least one existing, there will be two
        // or more afterwards, so next and previous buttons are shown.
        if(GlobalVariables.dress.dicOfAccessories.Count >= 1)
        {
            menuMenagerScript.HideNextPreviousAcc(false);
        }
        else
        {
            menuMenagerScript.HideNextPreviousAcc(true);
        }
        Accessories newAcc = new Accessories();
        // InstantiateModel later replaces newAcc.refToModel with the clone, so currentAccessories,
        // built from newAcc, refers to the scene instance and not the template model.
        newAcc.SetValues(GlobalVariables.dress.currentAccesoriesForPlaceing);
        newAcc.placedOnDressPart = GlobalVariables.typeOfDressPart;
        /************************************/
        // instantiate new accesoris
        /*********/
        // instantiate material
        // first get mat
        Material newMat = GetMatForAccForIntntiate(newAcc.isRhinestoneValue);
        // then get root of current accessories
        Transform root = GetRootForAccForIntntiate(newAcc.isRhinestoneValue);
        // then instantiate model on the end set material for that model and give root, and give that model as refererence to current accessories
        GameObject newObject = InstantiateModel(newAcc,root);
        // then set name of material same as model name
        newMat.name = newObject.name;
        /*******/
        GlobalVariables.currentAccessories = new Accessories();
        // From here on, the helpers work on GlobalVariables.currentAccessories, so it must be
        // assigned before they run.
        GlobalVariables.currentAccessories.SetValues(newAcc);
        // nesetty scale and rotaton
        SetScaleAndRotZToCurrentAcc();
        // set mat and model for current accessories ref
        SetMatAndModelToCurrentAcc(newObject, newMat);
        // add description text script for name
        AddDrescriptrionForCurrentAcc();
        // add current accessories to list
        AddCurrentAccToList();
        // set matreial from dress part

        if(copy == false)
        {
          // With copy false this call always takes the SetMaterial branch.
          SetMaterialForInstantiatedAcc(copy, GlobalVariables.currentAccessories.isRhinestoneValue);
        }
        else if (GlobalVariables.currentAccessories.isRhinestone)
        {
            // The model's shared material is newMat at this point, set by
            // SetMatAndModelToCurrentAcc, so the template's material properties are copied into
            // the new instance only.
            GlobalVariables.currentAccessories.refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial.CopyPropertiesFromMaterial(GlobalVariables.dress.currentAccesoriesForPlaceing.refToMaterial);
        }
        else
        {
            // For a ribbon copy, selected Standard Specular properties and textures are copied
            // from the template model's material into the fresh material, which so far has only
            // its shader.
            Material matTmp = GlobalVariables.dress.currentAccesoriesForPlaceing.refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial;
            newMat.EnableKeyword("_NORMALMAP");
            newMat.SetColor("_SpecColor", matTmp.GetColor("_SpecColor"));
            newMat.SetFloat("_Glossiness", matTmp.GetFloat("_Glossiness"));
            newMat.SetTexture("_MainTex", matTmp.GetTexture("_MainTex"));
            newMat.SetTexture("_BumpMap", matTmp.GetTexture("_BumpMap"));
            newMat.SetTexture("_OcclusionMap", matTmp.GetTexture("_OcclusionMap"));
            newMat.color = matTmp.color;
            newMat.SetTexture("_DetailNormal", matTmp.GetTexture("_DetailNormal"));
            newMat.SetTextureScale("_DetailNormal", matTmp.GetTextureScale("_DetailNormal"));
        }
        
        ShowMenuWhenIsInstantiated(fromSave,GlobalVariables.currentAccessories.isRhinestoneValue);
        
    }

    public void SetMaterialForInstantiatedAcc(bool copy, bool isRhinestone)
    {
        if (copy == true && isRhinestone == true)
        {
            GlobalVariables.currentAccessories.refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial.CopyPropertiesFromMaterial(GlobalVariables.dress.currentAccesoriesForPlaceing.refToMaterial);
        }
        else
        {
            GlobalVariables.currentAccessories.SetMaterial();
        }
    }
    public void ShowMenuWhenIsInstantiated(bool fromSave, bool isRhinestone)
    {
        if (fromSave == false)
        {
            GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().OpenScroll(false);
            Menu menu = GameObject.Find("Canvas").transform.Find("EditAccessories").GetComponent<Menu>();
            menuMenagerScript.ShowMenu(menu);
            menuMenagerScript.HideAddAccessoriesEditMaterial(true);
        }
         
        if(isRhinestone == true)
        {
            menuMenagerScript.HideMaterialButtonAccEdit(true);
            menuMenagerScript.HideChangeColorofAccButton(false);
        }
        else
        {
            menuMenagerScript.HideMaterialButtonAccEdit(false);
            menuMenagerScript.HideChangeColorofAccButton(true);
        }
    }
    /// <summary>
    /// Adds the DescriptionForAccessories component only when missing, then links it to the
    /// accessory, so FindAccessories can map a clicked collider back to it.
    /// </summary>
    public void AddDrescriptrionForCurrentAcc()
    {
        if (GlobalVariables.currentAccessories.refToModel.transform.Find("Model").gameObject.GetComponent<DescriptionForAccessories>() == null)
        {
            GlobalVariables.currentAccessories.refToModel.transform.Find("Model").gameObject.AddComponent<DescriptionForAccessories>();
        }
        GlobalVariables.currentAccessories.refToModel.transform.Find("Model").GetComponent<DescriptionForAccessories>().SetAccessories(GlobalVariables.currentAccessories);
    }
    /// <summary>
    /// The template's Z rotation and scale are applied to the inner Model child, leaving the outer
    /// object free for the surface position and facing set by ChangeAccesoriesPosition.
    /// </summary>
    public void SetScaleAndRotZToCurrentAcc()
    {
        GlobalVariables.currentAccessories.refToModel.transform.Find("Model").localEulerAngles = new Vector3(0.0f, 0.0f, GlobalVariables.dress.currentAccesoriesForPlaceing.rotationZValue);
        float tmpScale = GlobalVariables.dress.currentAccesoriesForPlaceing.scaleValue;
        GlobalVariables.currentAccessories.refToModel.transform.Find("Model").localScale = new Vector3(tmpScale, tmpScale, tmpScale);
    }
    /// <summary>
    /// Registers the accessory in the dress part's list, the flat list and the name dictionary.
    /// Dictionary.Add throws on a duplicate name, so names must stay unique; InstantiateModel
    /// ensures this with FindMaxId. NextAccessories and PreviousAccessories assume the flat list
    /// and dictionary have the same count.
    /// </summary>
    public void AddCurrentAccToList()
    {
        if (GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).listOfAccessories == null)
        {
            GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).listOfAccessories = new List<Accessories>();
        }
        GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).listOfAccessories.Add(GlobalVariables.currentAccessories);
        string objName = GlobalVariables.currentAccessories.refToModel.name;
        GlobalVariables.dress.lisOfAccessories.Add(GlobalVariables.currentAccessories);
        GlobalVariables.dress.dicOfAccessories.Add(objName, GlobalVariables.currentAccessories);
    }
    /// <summary>
    /// Clones the template model and names it as its text before the first underscore, plus an
    /// underscore and the next free number under root. Example: a template "Pearl_x" with children
    /// "Pearl_0" and "Pearl_2" yields "Pearl_3". The acc passed in is changed to point to the
    /// clone.
    /// </summary>
    public GameObject InstantiateModel(Accessories acc,Transform root)
    {
        GameObject inst = GameObject.Instantiate(acc.refToModel);
        string nameOfAcc = acc.refToModel.name;
        nameOfAcc.Remove(nameOfAcc.Length - 7, 7);
        nameOfAcc = nameOfAcc.Split('_')[0] + "_" + FindMaxId(nameOfAcc,root);
        inst.name = nameOfAcc;
        inst.transform.SetParent(root);
        acc.refToModel = inst;
        return inst;
    }
    /// <summary>
    /// The same material goes on the renderer and into both references, and the occlusion and
    /// normal maps are taken from the template.
    /// </summary>
    public void SetMatAndModelToCurrentAcc(GameObject refToModel,Material mat)
    {
        // sest component -> MeshRenderer -> material
        GlobalVariables.currentAccessories.refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial = mat;
        GlobalVariables.currentAccessories.refToMaterial = mat;
        GlobalVariables.currentAccessories.refToDressMat.material = mat;
        GlobalVariables.currentAccessories.refToDressMat.ambientOcclusionMap = GlobalVariables.dress.currentAccesoriesForPlaceing.ambientOcclusionMap;
        GlobalVariables.currentAccessories.refToDressMat.normalMap = GlobalVariables.dress.currentAccesoriesForPlaceing.normalMap;
    }
    /// <summary>
    /// Rhinestones and ribbons get separate parents, so FindMaxId numbers each kind only against
    /// siblings of the same kind.
    /// </summary>
    public Transform GetRootForAccForIntntiate(bool isRhinestone)
    {
        Transform root = GameObject.Find("3dScene").transform.Find("Model").Find("RotationHolder").Find("DecorationsCreated").transform;

        // check if it is rhistone other wise it is ribbons
        if (isRhinestone) { root = root.Find("Rhinestones"); }
        else { root = root.Find("Ribbons"); }
        return root;
    }
    /// <summary>
    /// Rhinestones clone the stored material with all its settings; ribbons get a new material that
    /// only shares the shader, and their properties are filled in later. A missing key in
    /// GlobalVariables.materials throws KeyNotFoundException.
    /// </summary>
    public Material GetMatForAccForIntntiate(bool isRhinestone)
    {
        Material newMat = null;
        // if isRhinestone shader is different if is not rhinestone
        if (isRhinestone)
        {
            newMat = GameObject.Instantiate(GlobalVariables.materials["RhinestoneShader"]);
        }
        else
        {
            newMat = new Material(GlobalVariables.materials["StandardSpecularSetup"].shader);
        }
        return newMat;
    }
    public void AnimateSelectionRing()
    {
      selectionRingAnimator.SetTrigger("Click");
    }
    /// <summary>
    /// Places the ring at the accessory and faces it toward the camera. The 180 degree turn about
    /// local x reverses its forward axis, so the local -0.2 translation moves it 0.2 units toward
    /// the camera. It then matches the ring's scale to the inner model.
    /// </summary>
    public void ShowSlectionRing()
    {
      if (GlobalVariables.currentAccessories != null)
      {
        selectionRingAnimator.SetBool("IsOpen", true);
        selectionRingHolder.transform.position = GlobalVariables.currentAccessories.refToModel.transform.position;
        selectionRingHolder.transform.LookAt(mainCamera.transform.position);
        selectionRingHolder.transform.Rotate(new Vector3(1.0f, 0.0f, 0.0f), 180.0f);
        selectionRingHolder.transform.Translate(0f, 0f, -0.2f);
        selectionRingHolder.transform.localScale = GlobalVariables.currentAccessories.refToModel.transform.Find("Model").transform.localScale;
      }
      else
      {
        selectionRingAnimator.SetBool("IsOpen", false);
      }
    }
    /// <summary>
    /// Scans the direct children of parent whose text before the first underscore matches name's
    /// and returns one above the largest number after the last underscore. The result is 0 when
    /// none match. int.Parse throws if a matching child's last segment is not an integer.
    /// </summary>
    public int FindMaxId(string name,Transform parent)
    {
        int maxValue = -1;
        foreach (Transform child in parent)
        {
            string[] tmpName = child.name.Split('_');
            if (child.name.Split('_')[0] == name.Split('_')[0])
            {
                
                int tmp = int.Parse(tmpName[tmpName.Length - 1]);
                if(tmp > maxValue)
                {
                    maxValue = tmp;
                }
            }
        }
        maxValue++;
        return maxValue;
    }
    /// <summary>
    /// Primes the scale or rotation slider with the accessory's current value, so the first frame
    /// of the operation leaves it unchanged. The rotation is read from localEulerAngles, so it lies
    /// in 0 to 360.
    /// </summary>
    public void SetTypeOfOperation(string op)
    {
        if (op == "Scale")
        {
            UnityEngine.UI.Slider scaleRotate = menuMenagerScript.measureScaleSlider.GetComponent<UnityEngine.UI.Slider>();
            scaleRotate.value = GlobalVariables.currentAccessories.refToModel.transform.Find("Model").transform.localScale.x;
            menuMenagerScript.SelectScaleAcc(true);
        }
        if(op == "Rotate")
        {
            UnityEngine.UI.Slider scaleRotate = menuMenagerScript.measureRotateSlider.GetComponent<UnityEngine.UI.Slider>();
            scaleRotate.value = GlobalVariables.currentAccessories.refToModel.transform.Find("Model").transform.localEulerAngles.z;
            menuMenagerScript.SelectRotateAcc(true);
        }
        typeOfOperation = op;
        currentTypeOfOperation = op;
        lastMousePostion = Input.mousePosition;
    }
    /// <summary>
    /// Called every frame while "Rotate" is active. It stores the previous rotation for undo, then
    /// sets the inner model's Z angle to the slider value.
    /// </summary>
    public void RotateCurrentAccess()
    {
        // get the value of slider bar and change rotationZValue od current accessories
        if(GlobalVariables.currentAccessories != null)
        {
           
          GlobalVariables.currentAccessories.SetLastRotation();
            float tmp = menuMenagerScript.measureRotateSlider.GetComponent<UnityEngine.UI.Slider>().value;
            Vector3 newRotation = Vector3.zero;
            newRotation.y = 0.0f;
            newRotation.x = 0.0f;
            newRotation.z = tmp;
            GlobalVariables.currentAccessories.refToModel.transform.Find("Model").localEulerAngles = newRotation;
            GlobalVariables.currentAccessories.rotationZ = newRotation.z;
        }
    }
    /// <summary>
    /// Stores the previous scale for undo, then scales the inner model uniformly to the slider
    /// value.
    /// </summary>
    public void ScaleCurrentAccess()
    {
        // get the value of slider bar and change scale value of current accessories
        if(GlobalVariables.currentAccessories != null)
        {
            float tmp = menuMenagerScript.measureScaleSlider.GetComponent<UnityEngine.UI.Slider>().value;
            GlobalVariables.currentAccessories.SetLastScale();
            Vector3 newScale = new Vector3(tmp, tmp, tmp);
            GlobalVariables.currentAccessories.refToModel.transform.Find("Model").transform.localScale = newScale;
            GlobalVariables.currentAccessories.scale = newScale.x;
        }
    }
    /// <summary>
    /// Deletes the current accessory unless a material animation is running. For ribbons, its
    /// textures are detached first so UnloadUnusedAssets can release them. PreviousAccessories
    /// picks the accessory that becomes current; if it returns the same one, nothing is left to
    /// select. Unity's Destroy is deferred to the end of the frame, so the model's name can still
    /// be read for RemoveFromList after the call.
    /// </summary>
    public void RemoveCurrentAccessories()
    {

        if (GlobalVariables.currentAccessories != null && materialMenagerScript.animateMaterial == false)
        {
            if(GlobalVariables.currentAccessories.isRhinestone == false)
            {
                if(GlobalVariables.currentAccessories.refToMaterial.GetTexture("_BumpMap") != null)
                {
                    GlobalVariables.currentAccessories.refToMaterial.SetTexture("_BumpMap", null);
                }
                if (GlobalVariables.currentAccessories.refToMaterial.GetTexture("_MainTex") != null)
                {
                    GlobalVariables.currentAccessories.refToMaterial.SetTexture("_MainTex", null);
                }
                if (GlobalVariables.currentAccessories.refToMaterial.GetTexture("_OcclusionMap") != null)
                {
                    GlobalVariables.currentAccessories.refToMaterial.SetTexture("_OcclusionMap", null);
                    GlobalVariables.currentAccessories.ambientOcclusionMap = null;
                }
                Resources.UnloadUnusedAssets();
            }
            
            // Also unregisters the accessories held in the current accessory's own
            // listOfAccessories.
            foreach(Accessories acc in GlobalVariables.currentAccessories.listOfAccessories)
            {
                GlobalVariables.dress.RemoveFromList(acc.refToModel.name);
            }
            Accessories oldCurrentAccesories = GlobalVariables.currentAccessories;
            PreviousAccessories();
            Accessories currentAccesories = GlobalVariables.currentAccessories;
            if(oldCurrentAccesories == currentAccesories)
            {
                GlobalVariables.currentAccessories = null;
            }
            GlobalVariables.dress.lisOfAccessories.RemoveAt(GlobalVariables.dress.ReturnIndexForAccessories(oldCurrentAccesories.refToModel.name));
            Destroy(oldCurrentAccesories.refToModel);
            GlobalVariables.dress.RemoveFromList(oldCurrentAccesories.refToModel.name);
            if (GlobalVariables.currentAccessories == null)
            {
                GlobalVariables.typeOfAccessories = string.Empty;
                menuMenagerScript.BackToLastMenu();
            }
            // The next and previous buttons stay visible only while more than one entry remains in
            // the name dictionary.
            if(GlobalVariables.dress.dicOfAccessories.Count > 1)
            {
                menuMenagerScript.HideNextPreviousAcc(false);
            }
            else
            {
                menuMenagerScript.HideNextPreviousAcc(true);
            }
        }
        
    }
    /// <summary>
    /// Selects the accessory after the current one in the flat list and wraps to the start.
    /// Example: with 3 accessories and current index 2, the index becomes 3 and then wraps to 0.
    /// With none current it starts from 0, so index 1 is chosen, or 0 when only one exists. It then
    /// syncs the type, dress part, camera and model rotation.
    /// </summary>
    public void NextAccessories()
    {
        if(materialMenagerScript.animateMaterial == false)
        {
            // provjerava da li ima nesto u parentu
            if (GlobalVariables.dress.dicOfAccessories.Count >= 1) // ovde se gleda parent da bi znao da li ima uopste nesta u njemu ako ima onda nalazi currentAccessories i pomerase za jedan anad
            {
                int id = 0;
                if (GlobalVariables.currentAccessories != null)
                {
                    id = GlobalVariables.dress.ReturnIndexForAccessories(GlobalVariables.currentAccessories.refToModel.name);
                }
                id++;
                if (id == GlobalVariables.dress.dicOfAccessories.Count)
                {
                    id = 0;
                }
                GlobalVariables.currentAccessories = GlobalVariables.dress.lisOfAccessories[id];
                GlobalVariables.typeOfDressPart = GlobalVariables.currentAccessories.placedOnDressPart;
                if (GlobalVariables.currentAccessories.isRhinestone)
                {
                    GlobalVariables.typeOfAccessories = "Rhinestones";
                }
                else
                {
                    GlobalVariables.typeOfAccessories = "Ribbons";
                }
            }
            // u currenAccessories stavlja
            if (GlobalVariables.currentAccessories != null)
            {
                rotationOfModelScript.RotateModelToCurrentAccessories();
                if (GlobalVariables.currentAccessories.isRhinestone)
                {
                    GlobalVariables.typeOfAccessories = "Rhinestones";
                }
                else
                {
                    GlobalVariables.typeOfAccessories = "Ribbons";
                }
                GlobalVariables.typeOfDressPart = GlobalVariables.currentAccessories.placedOnDressPart;
                cameraMenagerScript.SetEndPosition(GlobalVariables.typeOfDressPart);
                AnimateSelectionRing();
            }
            AnimateClickOnCurrentAccessories();
        }
        
    }
    /// <summary>
    /// Selects the accessory before the current one and wraps to the last index. Example: current
    /// index 0 becomes -1, then Count - 1. With none current it also starts at -1 and lands on the
    /// last one. With one accessory it picks that one; with none it clears the selection.
    /// </summary>
    public void PreviousAccessories()
      {
     
        if (materialMenagerScript.animateMaterial == false)
        {
            if (GlobalVariables.dress.lisOfAccessories.Count > 1)
            {
                int id = 0;
                if (GlobalVariables.currentAccessories != null)
                {
                    id = GlobalVariables.dress.ReturnIndexForAccessories(GlobalVariables.currentAccessories.refToModel.name);
                }
                id--;
                if (id == -1)
                {
                    id = GlobalVariables.dress.dicOfAccessories.Count - 1;
                }

                GlobalVariables.currentAccessories = GlobalVariables.dress.lisOfAccessories[id];
                
            }
            else if (GlobalVariables.dress.lisOfAccessories.Count == 1)
            {
                GlobalVariables.currentAccessories = GlobalVariables.dress.lisOfAccessories[0];
            }
            else
            {
                GlobalVariables.currentAccessories = null;
            }
            if (GlobalVariables.currentAccessories != null)
            {
                rotationOfModelScript.RotateModelToCurrentAccessories();
                if (GlobalVariables.currentAccessories.isRhinestone)
                {
                    GlobalVariables.typeOfAccessories = "Rhinestones";
                }
                else
                {
                    GlobalVariables.typeOfAccessories = "Ribbons";
                }
                GlobalVariables.typeOfDressPart = GlobalVariables.currentAccessories.placedOnDressPart;
                cameraMenagerScript.SetEndPosition(GlobalVariables.typeOfDressPart);
                AnimateSelectionRing();
            }
            AnimateClickOnCurrentAccessories();
        }
    }
    /// <summary>
    /// Sends the current accessory's shared material to MaterialMenager as clicked and plays its
    /// selection animation unless it is flagged stopMove.
    /// </summary>
    void AnimateClickOnCurrentAccessories()
    {
        if (GlobalVariables.currentAccessories != null)
        {
            Material tmpMat = GlobalVariables.currentAccessories.refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial;
            GameObject.Find("ScriptsHolder").GetComponent<MaterialMenager>().ClickedOfMaterial(tmpMat, GlobalVariables.currentAccessories.isRhinestone, string.Empty);
            if(GlobalVariables.currentAccessories.stopMove == false)
            {
                GlobalVariables.currentAccessories.refToModel.GetComponent<Animation>().Play("SelectAccessories");
            }
        }
    }

    /// <summary>
    /// Rhinestones show the colour button and hide the material button; ribbons show the reverse.
    /// </summary>
    public void HideMaterialButton()
    {
        if (GlobalVariables.currentAccessories != null)
        {
            if (GlobalVariables.currentAccessories.isRhinestone == true)
            {
                menuMenagerScript.HideMaterialButtonAccEdit(true);
                menuMenagerScript.HideChangeColorofAccButton(false);
            }
            else
            {
                menuMenagerScript.HideMaterialButtonAccEdit(false);
                menuMenagerScript.HideChangeColorofAccButton(true);
            }
        }
    }

    /// <summary>
    /// Puts the accessory 0.0015 units above the hit along the surface normal and turns its forward
    /// axis into the surface. Example: point (0.2, 1.1, 0.05) with normal (0, 0, 1) gives (0.2,
    /// 1.1, 0.0515). When the undo count is nonzero the pose before the move is saved. When it is 0
    /// the new pose is saved instead, so the first record is the placed position.
    /// </summary>
    public void ChangeAccesoriesPosition(RaycastHit hit)
    {
        if(GlobalVariables.currentAccessories != null)
        {
            if(GlobalVariables.currentAccessories.numOfUndosForPosition != 0)
            {
                GlobalVariables.currentAccessories.SetLastPosition();
                GlobalVariables.currentAccessories.SetLastGlobalRotation();
            }

            GlobalVariables.currentAccessories.refToModel.transform.position = hit.point + (hit.normal * 0.0015f);
            GlobalVariables.currentAccessories.refToModel.transform.forward = -hit.normal;

            // this set last position
            if (GlobalVariables.currentAccessories.numOfUndosForPosition == 0)
            {
                GlobalVariables.currentAccessories.SetLastPosition();
                GlobalVariables.currentAccessories.SetLastGlobalRotation();
            }
        }
    }
}
