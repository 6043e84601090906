/*
 * Drives the 3D camera on every LateUpdate. It eases the camera's local position toward a named
 * preset, turns the camera toward the selected dress part's look-at anchor or the selected
 * accessory, and blends the field of view between a wide and a narrow value. MoveCameraIn and
 * MoveCameraOut are the entry points from the UI: they pick the target preset from
 * GlobalVariables.cameraPositions, swap the zoom buttons and toggle menu elements through
 * MenuMenager. GlobalVariables.typeOfDressPart and currentAccessories decide what is looked at,
 * and the shifting flag set by MoveCamera keeps LookAt re-aiming while the camera travels. Start
 * must run first, because every method uses the references it finds by scene path.
 */
using UnityEngine;

public class CameraMenager : MonoBehaviour
{
    //refernce to Camera
    public Camera mainCamera;

    //positions for moving camera
    private Vector3 currentPosition;
    /// <summary>
    /// Target local position read from GlobalVariables.cameraPositions; MoveCamera eases
    /// currentPosition toward it every frame.
    /// </summary>
    private Vector3 endPosition;
    public AnimationCurve animCurve;
	/// <summary>
	/// True while MoveCamera is still travelling; LookAtDressPart keeps re-aiming during that time
	/// because the view direction changes as the camera moves, even after the look-at point has
	/// settled.
	/// </summary>
	public bool shifting;

    public bool moveOut,moveIn,zoomIn,cameraFollow;

	/// <summary>
	/// Start sets these to 65 (wide) and 42 (narrow); Zoom blends fieldOfView toward one of them.
	/// </summary>
	public float startFOV, endFOV,currentFOV;
	/// <summary>
	/// currentLookAt is the point the camera actually faces and trails endLookAt; Dress.SetDesign
	/// writes it directly to snap the view onto the belt.
	/// </summary>
	public Vector3 currentLookAt, endLookAt;

    private GameObject zoomOutBtn,zoomInBtn;
    MenuMenager menuMenagerScript;
	AccessoriesMenager accessoriesMenagerScript;

	//refernce to gameObject
	GameObject lookAtTop,lookAtBottom,lookAtBelt,lookAtSleeves;
    
    
	// Use this for initialization
	void Start () {
		//define start FOV
		startFOV = 65;
		endFOV = 42;

        //get a refernce to cameraHolder and get a refernce to 3DCamera from it
        GameObject cameraHolder = GameObject.Find("3dScene").transform.Find("CameraHolder").gameObject;
        // These objects are found by path under 3dScene; if any of them is renamed, Find returns
        // null and the chained calls throw.
        mainCamera = cameraHolder.transform.Find("3DCamera").GetComponent<Camera>();

        //get a refernce to LookAtHolder and the all sub look at objects from it
        GameObject lookAtHolder = GameObject.Find("3dScene").transform.Find("LookAtHolder").gameObject;
        lookAtTop = lookAtHolder.transform.Find("LookAtTop").gameObject;
        lookAtBottom = lookAtHolder.transform.Find("LookAtBottom").gameObject;
        lookAtBelt = lookAtHolder.transform.Find("LookAtBelt").gameObject;
        lookAtSleeves = lookAtHolder.transform.Find("LookAtSleeves").gameObject;

		//get a refernce to local position of mainCamera to current postion for moving camera
        currentPosition = mainCamera.transform.localPosition;

		//get a refernce to AccessoriesManager script from ScriptsHolder
		accessoriesMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>();
		//get a refernce to MenuMestager script from ScriptsHolder
		menuMenagerScript =  GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();
        

        zoomOutBtn = GameObject.Find("Canvas").transform.Find("SelectModels").Find("ZoomPanel").Find("ZoomOut").gameObject;
        zoomInBtn = GameObject.Find("Canvas").transform.Find("SelectModels").Find("ZoomPanel").Find("ZoomIn").gameObject;

        // Only the zoom-in button is visible at start because the camera begins at the wide start
        // position.
        zoomOutBtn.SetActive(false);

		//rest camera position to the start one
		ResetCameraPoistion();

        
                                     
        // The belt is the default selection whenever nothing else is chosen, so LookAt aims at its
        // anchor.
        GlobalVariables.typeOfDressPart = "DressBelts";

        moveOut = true;
        moveIn = false;

    
		shifting = false;
     
	   
}


	/// <summary>
	/// Runs after every Update, so the camera reacts to selections changed in the same frame; the
	/// order is move, then aim from the new position, then field of view.
	/// </summary>
	void LateUpdate(){
		//Move Camera in defined position with animation
		MoveCamera();

        //look at object that is currently selected
        LookAt();


		//zoom in or zoom out camera
		Zoom();
	}

    

    /// <summary>
    /// An accessory selection takes priority over the dress part; without one, the anchor for
    /// typeOfDressPart is followed.
    /// </summary>
    public void  LookAt(){
       if(GlobalVariables.currentAccessories != null)
       {
          LookAtAccessories();
       }
       else
       {
          LookAtDressPart(GlobalVariables.typeOfDressPart);
       }
    }

	private void LookAtDressPart(string typeOfDressPart)
	{
		// Unknown or empty part names give null here, and then the camera is not turned.
		GameObject dressPartLookAt = ReturnLookAtHolder(GlobalVariables.typeOfDressPart);
		if(dressPartLookAt != null)
		{
			endLookAt = dressPartLookAt.transform.position;

			// Each frame the look point covers deltaTime*5 of the remaining gap, about 8% at 60
			// fps (0.0167*5), so it approaches smoothly; it stops once within 0.00003 units unless
			// the camera is still moving.
			if(Vector3.Distance(currentLookAt,endLookAt) > 0.00003f || shifting)
			{
			
                cameraFollow = true;
				currentLookAt = Vector3.Lerp(currentLookAt,endLookAt,Time.deltaTime * 5);
				mainCamera.transform.LookAt(currentLookAt);
			}
			else
			{
                cameraFollow = false;
			}
		}
	}

    //return look at holder object form holder in 3d scene
    public GameObject ReturnLookAtHolder(string partOfDress)
    {
               
        // Both sleeve names map to the single sleeves anchor; any other name, including an empty
        // one, returns null.
        GameObject lookAtHolder = null;

        // check the name of the dress and return  referecne to the look at object
        switch (partOfDress)
        {
			//bottom of dress
            case "DressBottoms":
                lookAtHolder = lookAtBottom;
                break;
			//top of dress
            case "DressTops":
                lookAtHolder = lookAtTop;
                break;
			//belt
            case "DressBelts":
                lookAtHolder = lookAtBelt;
                break;
			//Left sleeve
            case "DressLeftSleeves":
                lookAtHolder = lookAtSleeves;
                break;
			//Right sleeve
            case "DressRightSleeves":
                lookAtHolder = lookAtSleeves;
                break;
        }

        return lookAtHolder;
    }

    //look at selected accessories
    private void LookAtAccessories()
    {    
        
        // The camera only follows the accessory while AccessoriesMenager.typeOfOperation is empty;
        // while an operation is set, the camera is not turned here.
        if(GlobalVariables.currentAccessories != null && accessoriesMenagerScript.typeOfOperation == string.Empty )
        {
            endLookAt = GlobalVariables.currentAccessories.refToModel.transform.position;

            // Uses a looser stop distance, 0.00008, than the dress-part case, and ignores
            // shifting.
            if(Vector3.Distance(currentLookAt,endLookAt) > 0.00008f )
            {
               
                cameraFollow = true;
                currentLookAt = Vector3.Lerp(currentLookAt,endLookAt,Time.deltaTime * 5);
                mainCamera.transform.LookAt(currentLookAt);
            }
            else
            {
                
                   cameraFollow = false;
            }
        }
    }

    //set end position for moving Camera by the name of the camera position
    public void SetEndPosition(string positionOfCamera)
    {
        // Unknown names are ignored, and the previous target stays.
        if(positionOfCamera != null && GlobalVariables.cameraPositions.ContainsKey(positionOfCamera))
        {
            endPosition = GlobalVariables.cameraPositions[positionOfCamera];
        }
    }
    
    //move camera towards end position
    public void MoveCamera()
    {
        if(Vector3.Distance(currentPosition,endPosition) > 0.01f)
        {
            // The curve is sampled at deltaTime*2 (about 0.033 at 60 fps), and the result is the
            // lerp fraction, so the curve's shape near zero sets the speed; movement stops within
            // 0.01 units without snapping the rest of the way.
            currentPosition = Vector3.Lerp(currentPosition,endPosition,animCurve.Evaluate(Time.deltaTime * 2));  
            mainCamera.transform.localPosition = currentPosition;
            shifting = true;
        }
        else
        {
            shifting = false;
        }
    }

    //move camera in with name of dress part that should be look on
       public void MoveCameraIn()
    {
        
        // The selected part's name is also the camera preset key, so cameraPositions needs an
        // entry for each part name.
        zoomOutBtn.SetActive(true);
        zoomInBtn.SetActive(false);
        moveIn = true;
        moveOut = false;
        SetEndPosition(GlobalVariables.typeOfDressPart);

        menuMenagerScript.HideShareDesignBtn(true);

        // The rotation arrows are hidden only when the SelectModels menu is current.
        if(menuMenagerScript.CurrentMenu.name == "SelectModels")
        {
            menuMenagerScript.arrowsToRotate.SetActive(false);
        }
    }

    //move camera out to initial position
    public void MoveCameraOut()
    {
        zoomOutBtn.SetActive(false);
        zoomInBtn.SetActive(true);
        

        
        // Clears the selection; the two scroll calls below run while typeOfDressPart is empty, and
        // the belt default is restored after them.
        GlobalVariables.currentAccessories = null;
        GlobalVariables.typeOfDressPart = string.Empty;
		GlobalVariables.typeOfAccessories = string.Empty;

        GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().ChangeSelectionOnMap();
        GameObject.Find("3DScroll").transform.Find("ScrollHolder").GetComponent<ScrollMenager>().OpenScroll(false);

		GlobalVariables.typeOfDressPart = "DressBelts";


        SetEndPosition("StartPosition");
       
        // zoomIn is cleared as well, so Zoom returns the field of view to 65.
        moveIn = false;
        moveOut = true;
        zoomIn = false;

		menuMenagerScript.HideAddAccessoriesEditMaterial(true);

		menuMenagerScript.HideShareDesignBtn(false);

        
		if(menuMenagerScript.CurrentMenu.name == "SelectModels"){
			GlobalVariables.partToRefresh = string.Empty;
		
		}

		if(menuMenagerScript.CurrentMenu.name == "SelectModels"){
			menuMenagerScript.arrowsToRotate.SetActive(true);
		}
    }

    //move camera to initial position
    public void ResetCameraPoistion()
    {
        SetEndPosition("StartPosition");
    }

    //disable zoomIn after zoom out
    public void ZoomOut()
    {
        zoomIn = false;
    }

    //zooom in or zoom out camera
    public void Zoom()
    {
       
        
        // The view narrows only when zoomIn is set and the selected part is not the belt;
        // otherwise it widens back. At 60 fps the fraction is about 0.167, so from 65 toward 42
        // the first step gives about 61.2; within 0.2 degrees the value snaps to the target.
        if(zoomIn && GlobalVariables.typeOfDressPart != "DressBelts")
        {
           
            if(Mathf.Abs(mainCamera.fieldOfView - endFOV) > 0.2f ){
               
                mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView,endFOV,Time.deltaTime*10);
            }
            else
            {
                mainCamera.fieldOfView = endFOV;
                
            }
           
        }
        else
        {
          

            if(Mathf.Abs(mainCamera.fieldOfView - startFOV) > 0.2f)
            {
                 mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView,startFOV,Time.deltaTime*10);
            }
            else
            {
                 mainCamera.fieldOfView = startFOV;
            }
          
            
        }
    }
}
