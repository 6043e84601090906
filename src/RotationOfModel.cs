/*
 * Lets the user orbit a 3D model by dragging the mouse: horizontal drags spin the RotationHolder
 * about Y, and vertical drags tilt the CameraHolder between 6 and 40 degrees. A click with no drag
 * picks a model part and refreshes the dress scrolls for it. Each frame, Update also eases
 * RotationHolder toward a target yaw, either one set by dress part type or one computed to face
 * the current accessory. Awake looks up the scene objects by name and stores the starting
 * transforms that the Reset methods later restore.
 */
using UnityEngine;
using UnityEngine.UI;
public class RotationOfModel : MonoBehaviour
{
	Camera mainCamera;
	GameObject clickedItem;
	Vector3 lastPositionOfMouse = new Vector3 (0, 0, 0);
	bool isRotating = false;
	public Quaternion angleOfModel, angleToFocusAccessories;
	public bool rotateToFocusAcc = false;
	bool positiveRotToFocusAcc = false;
	Vector3 startRotationOfRotationHolder;
	Vector3 positionOfCamera;
	Vector3 rotaionOfCamera;
	GameObject rotationHolder;
	GameObject cameraHolder;
	ModelMenager modelMenagerScript;
	MenuMenager menuMengaerScript;
	AccessoriesMenager accessoriesMenagerScript;
	string previousTypeOfDress = string.Empty;
	bool enableHorisontalRotate = false;
	public bool disableBothRotations = false;
	public bool disableRotateForAcc = false;
    // Use this for initialization
    void Awake() {
		
		angleToFocusAccessories=new Quaternion ();
		if (GameObject.Find ("ScriptsHolder") != null) {
			modelMenagerScript = GameObject.Find ("ScriptsHolder").GetComponent<ModelMenager> ();
			menuMengaerScript = GameObject.Find ("ScriptsHolder").GetComponent<MenuMenager> ();
			accessoriesMenagerScript = GameObject.Find ("ScriptsHolder").GetComponent<AccessoriesMenager> ();
		}
		rotationHolder = GameObject.Find ("3dScene").transform.Find ("Model").Find ("RotationHolder").gameObject;
		cameraHolder = GameObject.Find ("3dScene").transform.Find ("CameraHolder").gameObject;
		mainCamera = GameObject.Find ("3dScene").transform.Find("CameraHolder").Find("3DCamera").GetComponent<Camera>();
		// Captures this component's own GameObject rotation; ResetRotateOfModel later writes it
		// onto rotationHolder.
		startRotationOfRotationHolder = transform.eulerAngles;
		positionOfCamera = mainCamera.transform.position;
		// Stores the CameraHolder angles; ResetRotaionOfCamera restores them through the camera's
		// parent, which the Find path makes CameraHolder.
		rotaionOfCamera = GameObject.Find("3dScene").transform.Find("CameraHolder").transform.eulerAngles;
		SetAngleForRotation ("StartPosition");
	




    }
 	
    // Update is called once per frame
	void Update () {
		if (enableHorisontalRotate) {
			// Eases the camera pitch back to 6 degrees, e.g. from 30 with deltaTime 0.02 (t = 0.2)
			// to 25.2, and stops within 0.1 degree.
			if (Mathf.Abs (cameraHolder.transform.eulerAngles.x - 6) > 0.1f) {
				float angle = Mathf.Lerp(cameraHolder.transform.eulerAngles.x,6,Time.deltaTime*10);

				Vector3 newEulerAng=new Vector3(angle,0,0);
				cameraHolder.transform.eulerAngles=newEulerAng;
			}
			else{
				enableHorisontalRotate=false;
			}
				
		}
		RotateModelHolder ();
		RotateModelHolderAcc ();

		// Mouse input is ignored while a GUI element is held or the Load, Alert or Options menu is
		// open.
		if (!GlobalVariables.clickedOnGUI && menuMengaerScript.CurrentMenu.name != "Load" && menuMengaerScript.CurrentMenu.name != "Alert" && menuMengaerScript.CurrentMenu.name != "Options") {

			if (Input.GetMouseButtonDown (0)) {
				lastPositionOfMouse = Input.mousePosition;
				isRotating = false;
				clickedItem = Parser.RaycastFunction (Input.mousePosition, 4096, mainCamera);
				
				
			}

			// A release counts as a click only if the mouse hasn't moved or rotated since the
			// press, no accessory is being placed or selected, and SelectModels is showing.
			if (Input.GetMouseButtonUp (0) && lastPositionOfMouse == Input.mousePosition && !isRotating &&
				GlobalVariables.dress.currentAccesoriesForPlaceing == null &&
				menuMengaerScript.CurrentMenu.name == "SelectModels" &&
				GlobalVariables.currentAccessories == null) {
				GameObject clickedOnModelPart = Parser.RaycastFunction (Input.mousePosition, 256, mainCamera);

				if (clickedOnModelPart != null) {
					// The hit object's parent name is used as the dress part type.
					string type = clickedOnModelPart.transform.parent.name;



					if (menuMengaerScript.CurrentMenu.name != "SelectModels") {

					
						menuMengaerScript.ShowMenu (GameObject.Find ("Canvas").transform.Find ("SelectModels").GetComponent<Menu>());
					}

					if (GlobalVariables.typeOfDressPart != type && lastPositionOfMouse == Input.mousePosition) {

						modelMenagerScript.Refresh3DSrolls (type);
					}

				}

			}


		
			
			if (!disableBothRotations) {
				// Integer pixel thresholds, e.g. 1080 / 200 = 5 for tilting and 1920 / 50 = 38 for
				// spinning; tilting measures from the press point, while spinning measures from
				// the last spin because RotateModel resets lastPositionOfMouse.
				if (Input.GetMouseButton (0) && Vector2.Distance (lastPositionOfMouse, Input.mousePosition) > Screen.height / 200) {	// Threshold for moving mouth in pixels
					HorisontalRotation ();
				}
				if (Input.GetMouseButton (0) && Vector2.Distance (lastPositionOfMouse, Input.mousePosition) > Screen.width / 50) {	// Threshold for moving mouth in pixels

					RotateModel ();
				}

	
			}
		}


	}
	public void HorisontalRotation ()
	{
		rotateToFocusAcc = false;
		GameObject cameraHolder = GameObject.Find ("3dScene").transform.Find ("CameraHolder").gameObject;
		// Example: 100 px up at aspect 1.78 gives about 56.2, so 90 * 56.2 * 0.0008 ≈ 4.05
		// degrees.
		float sensetivity =( Input.mousePosition.y - lastPositionOfMouse.y)/mainCamera.aspect;
		float rotationAngle=Quaternion.Euler(90, 0, 0).eulerAngles.x;
		float currentAngle = cameraHolder.transform.eulerAngles.x;
		rotationAngle = rotationAngle * sensetivity * 0.0008f; 
		// A step that would leave the 6 to 40 degree range is skipped entirely instead of clamped.
		if (currentAngle - rotationAngle< 40 && currentAngle - rotationAngle > 6) {
			cameraHolder.transform.Rotate(-rotationAngle,0,0);
		}
		

	}
	public void RotateDress() {
	
		SetAngleForRotation (GlobalVariables.typeOfDressPart);
	}
	public void RotateModelHolder()
	{
		// Easing toward angleOfModel runs only while previousTypeOfDress is set, and the field is
		// cleared once the angle is within 0.1 degree.
		if (previousTypeOfDress != string.Empty && Quaternion.Angle (angleOfModel, rotationHolder.transform.rotation) > 0.1f) {
			


            Quaternion newRotation = Quaternion.Lerp(rotationHolder.transform.rotation,angleOfModel, Time.deltaTime * 10);
            rotationHolder.transform.rotation = newRotation;
		} else {
			previousTypeOfDress=string.Empty;
		}
	}
	public void RotateModelHolderAcc()
	{
		if (GlobalVariables.currentAccessories!=null && !disableRotateForAcc) {
		
			// Compares the target's Y angle with the holder's local Y and stops within 0.4
			// degrees.
			if ((Mathf.Abs(angleToFocusAccessories.eulerAngles.y-rotationHolder.transform.localEulerAngles.y)>0.4f) && rotateToFocusAcc) {





				Quaternion newRotation = Quaternion.Lerp(rotationHolder.transform.rotation,angleToFocusAccessories, Time.deltaTime * 7);
				rotationHolder.transform.rotation = newRotation;
			} else {
				rotateToFocusAcc=false;
			}
		}
	}
	public void RotateModelToCurrentAccessories()
	{
		if (GlobalVariables.currentAccessories != null && !disableRotateForAcc) {
			Vector3 accsDef= -GlobalVariables.currentAccessories.refToModel.transform.forward;
			Vector3 frontDir=new Vector3(0,0,1);
			// Drops the vertical part so only the heading about Y counts.
			accsDef=new Vector3(accsDef.x,0,accsDef.z);





			float angleOfModel = Parser.Angle360 (accsDef, frontDir, new Vector3 (0, 1, 0));
			// Example: local Y 30 and a returned angle of 90 give 30 - (180 - 90) = -60, stored by
			// Unity as 300.
			float rotation = rotationHolder.transform.localEulerAngles.y - (180-angleOfModel);
			angleToFocusAccessories.eulerAngles = new Vector3(0,rotation,0);
		
			rotateToFocusAcc = true;
		}
	}


    public void SetAngleForRotation(string typeOfDressPart)
    {
		if (typeOfDressPart != string.Empty) {

			// Sets the target yaw from the lookup, and setting previousTypeOfDress starts the
			// easing in RotateModelHolder.
			SetAngleForRotation (GlobalVariables.angelsForRotation [typeOfDressPart]);

            Quaternion newRotation=new Quaternion();
			newRotation.eulerAngles=new Vector3(0,GlobalVariables.angelsForRotation[typeOfDressPart],0);
			angleOfModel = newRotation;
			previousTypeOfDress=typeOfDressPart;
		}
    }
	/// <summary>
	/// Sets only the target, so easing runs only if previousTypeOfDress is already non-empty.
	/// </summary>
	public void SetAngleForRotation(float angle)
	{
        Quaternion newRotation = new Quaternion();
		newRotation.eulerAngles=new Vector3(0,angle,0);
		angleOfModel = newRotation;
	}
	public void ResotreHorisontalRotation()
	{
		// Update then eases the camera pitch back to 6 degrees.
		enableHorisontalRotate = true;
	}
	public void ResetRotateOfModel ()
	{
		rotationHolder.transform.eulerAngles = startRotationOfRotationHolder;

	}
	public void ResetPostionOfCamera()
	{
		mainCamera.transform.position = positionOfCamera;
	}
	public void ResetRotaionOfCamera()
	{
		mainCamera.transform.parent.transform.eulerAngles = rotaionOfCamera;
	}

	public void RotateModel()
	{
   
		rotateToFocusAcc = false;
		// Keeps the coming mouse release from being treated as a part-selection click.
		isRotating = true;

		float sensetivity =( Input.mousePosition.x - lastPositionOfMouse.x)/mainCamera.aspect;

        lastPositionOfMouse = Input.mousePosition;

        sensetivity*=2;
		
		// Uses the quaternion's y component, sin(5°) ≈ 0.0872, not an angle in degrees.
		float angle=Quaternion.Euler(0,10,0).y;

        Vector3 newEulerAng = rotationHolder.transform.localEulerAngles;
		
        newEulerAng.x = 0;
        // Example: 50 px at aspect 1.78 gives 28.1, doubled to 56.2, times 0.0872 times 0.75,
        // which is about 3.67 degrees of yaw.
        newEulerAng.y -= (sensetivity *(angle)*0.75f);
        newEulerAng.z = 0;
        rotationHolder.transform.localEulerAngles = newEulerAng;
		
      
		
	
    }
   


   
   

 
  
}
