/*
 * Runs the copy/paste menu that moves material and pattern from one dress part to another on the
 * model. Update raycasts mouse releases onto part buttons on layer 15. The first click on a button
 * makes it the source and animates its spline walkers; each later click on a different button
 * copies the source's material and pattern onto that part. A button is the hit collider's
 * grandparent transform, and its name is used as the dress-part key for
 * GlobalVariables.dress.GetPartOfDress. ShowMenuForCopy shows or hides the whole holder and locks
 * model rotation while it is open, and CloseCopyMenu resets the animations and hides the holder
 * after a delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class CopyMenager : MonoBehaviour 
{
    Camera mainCamera;
    MenuMenager menuMenagerScript;
    GameObject copyMenyHolder;
    RotationOfModel rotationOfModelScript;
    /// <summary>
    /// Filled by the raycast in Update and read right after it.
    /// </summary>
    RaycastHit hit;

    /// <summary>
    /// Source button while a source is chosen, null otherwise; its name must match a dress-part key
    /// such as DressTops.
    /// </summary>
    public Transform currentButton;
    /// <summary>
    /// Keeps the last chosen button after currentButton is cleared, so CloseCopyMenu can still
    /// reach its spline walkers.
    /// </summary>
    Transform currentButtonBackUp;

	
	// Use this for initialization
	void Start () 
    {
        mainCamera =  GameObject.Find("3dScene").transform.Find("CameraHolder").Find("3DCamera").GetComponent<Camera>();
        rotationOfModelScript = GameObject.Find("ScriptsHolder").GetComponent<RotationOfModel>();
        menuMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();
        copyMenyHolder = GameObject.Find("3dScene").transform.Find("Model").Find("RotationHolder").Find("CopyMenuHolder").gameObject;

        // Stays hidden until ShowMenuForCopy(true) is called.
        copyMenyHolder.SetActive(false);
	}

    void Update()
    {
       
        // Acts on mouse-button release and only against colliders on layer 15 (mask 1 << 15).
        if (Input.GetMouseButtonUp(0) && Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, 1 << 15))
        {
          
            // Sound plays only when the sound preference exists and parses as true; a stored
            // string other than true or false makes bool.Parse throw.
            if (PlayerPrefs.HasKey("sound") && bool.Parse(PlayerPrefs.GetString("sound")))
            {
                gameObject.GetComponent<AudioSource>().Play();
            }
               
            
            // Runs when no source is chosen or the same button is clicked again, toggling that
            // button's menu; clicking a different button while a source is set skips this block
            // and pastes below.
            if (currentButton == null || currentButton.name == hit.transform.parent.parent.name)
            {
                
                currentButton = hit.transform.parent.parent;
                currentButtonBackUp = currentButton;
                
                bool opening = false;
                foreach (SplineWalker sw in GetSplineWalkers(currentButton))
                {
                    sw.ShowHide();
                    // opening takes the state of the last walker in the list; an empty list leaves
                    // it false, which is handled as closing.
                    opening = !sw.finished;
                }

                foreach (Transform parentTransform in currentButton.parent.transform)
                {
                    Transform imageHolder = parentTransform.Find("ImageHolder").transform;
                    Transform copy = imageHolder.Find("CopyImage").transform;
                    Transform paste = imageHolder.Find("PasteImage").transform;

                    // While opening, the source shows its copy image and every other button shows
                    // paste; when closing, all buttons go back to copy.
                    if (opening)
                    {
                        if (parentTransform.name != currentButton.name)
                        {
                            copy.GetComponent<Animator>().SetBool("IsOpen", false);
                            paste.GetComponent<Animator>().SetBool("IsOpen", true);
                        }
                        else
                        {
                            copy.GetComponent<Animator>().SetBool("IsOpen", true);
                            paste.GetComponent<Animator>().SetBool("IsOpen", false);

                        }

                    }
                    else
                    {
                        copy.GetComponent<Animator>().SetBool("IsOpen", true);
                        paste.GetComponent<Animator>().SetBool("IsOpen", false);
                    }


                }

                if (!opening)
                {
                    // Closing clears the source, so the next click picks a new one.
                    currentButton = null;
                }
                
            }

            // When the block above ran, currentButton now equals the hit button, so a paste never
            // happens on the click that chose the source. Example: click DressTops, then
            // DressBottoms, and the bottom takes the top's material and pattern; the top stays the
            // source for further pastes.
            if (currentButton != null && currentButton.name != hit.transform.parent.parent.name)
            {
                GlobalVariables.dress.GetPartOfDress(hit.transform.parent.parent.name).MatchMaterialAndPatternWith(GlobalVariables.dress.GetPartOfDress(currentButton.name));
            }
        }
    }

    public List<SplineWalker> GetSplineWalkers(Transform currentButton)
    {
        List<SplineWalker> splineWalkers = new List<SplineWalker>();
        foreach (Transform child in currentButton.transform)
        {
            // ImageHolder holds the copy and paste images and is never collected. Sleeve walkers
            // are added only for a sleeve that exists and is shown; every other child is added.
            if (child.name != "ImageHolder")
            {
                if (child.name == "DressRightSleeves" || child.name == "DressLeftSleeves")
                {

                    if (child.name == "DressRightSleeves" && GlobalVariables.dress.sleeveRight!= null && GlobalVariables.dress.sleeveRight.show)
                    {
                       
                        splineWalkers.Add(child.GetComponent<SplineWalker>());
                    }

                    if (child.name == "DressLeftSleeves" && GlobalVariables.dress.sleeveLeft != null && GlobalVariables.dress.sleeveLeft .show)
                    {
                       
                       splineWalkers.Add(child.GetComponent<SplineWalker>());
                    }

                }
                else
                {
                 
                    splineWalkers.Add (child.GetComponent<SplineWalker>());
                }
            }
        }

        return splineWalkers;
    }

    public void CloseCopyMenu()
    {
    
       
        // Calls ShowHide only on walkers that report finished, using the backup because
        // currentButton may already be null.
        if (currentButtonBackUp != null)
        {
            SplineWalker[] splineWalker = currentButtonBackUp.GetComponentsInChildren<SplineWalker>();
            foreach (SplineWalker sp in splineWalker)
            {
                if (sp.finished)
                {
                    sp.ShowHide();
                }
            }
        }

        foreach (Transform parentTransform in copyMenyHolder.transform)
        {
            Transform imageHolder = parentTransform.Find("ImageHolder").transform;
            Transform copy = imageHolder.Find("CopyImage").transform;
            Transform paste = imageHolder.Find("PasteImage").transform;
           
            copy.GetComponent<Animator>().SetBool("IsOpen", false);
           
            paste.GetComponent<Animator>().SetBool("IsOpen", false);

        }


        currentButton = null;
        // Invoke finds HideMenuForCopy by name, so renaming that method breaks the hide; the 0.6 s
        // delay lets the animators play before the holder is deactivated.
        Invoke("HideMenuForCopy", 0.6f);

                                             
    }


    private void HideMenuForCopy()
    {
        ShowMenuForCopy(false);
    }

    public void MatchOtherSleeve()
    {
        // The opposite sleeve is looked up by the same id, as a string key, in the other side's
        // dictionary; a missing key throws KeyNotFoundException. After that sleeve is set and
        // shown, it takes the selected sleeve's material and pattern, and accessories are mirrored
        // only when the selected sleeve has some.
        if (GlobalVariables.typeOfDressPart == "DressRightSleeves")
        {
            GlobalVariables.dress.SetLeftSleeve(GlobalVariables.dicOfDressLeftSleeves[GlobalVariables.dress.sleeveRight.id.ToString()]);
            GlobalVariables.dress.sleeveLeft.Show();
            GlobalVariables.dress.sleeveLeft.MatchMaterialAndPatternWith(GlobalVariables.dress.sleeveRight);

            if (GlobalVariables.dress.sleeveRight.listOfAccessories != null && GlobalVariables.dress.sleeveRight.listOfAccessories.Count != 0)
            {
                GlobalVariables.dress.sleeveRight.MatchSleeveAccessories("DressLeftSleeves");
            }
        }

        
        if (GlobalVariables.typeOfDressPart == "DressLeftSleeves")
        {
            GlobalVariables.dress.SetRightSleeve(GlobalVariables.dicOfDressRightSleeves[GlobalVariables.dress.sleeveLeft.id.ToString()]);
            GlobalVariables.dress.sleeveRight.Show();
            GlobalVariables.dress.sleeveRight.MatchMaterialAndPatternWith(GlobalVariables.dress.sleeveLeft);

            if (GlobalVariables.dress.sleeveLeft.listOfAccessories != null && GlobalVariables.dress.sleeveLeft.listOfAccessories.Count != 0)
            {
                GlobalVariables.dress.sleeveLeft.MatchSleeveAccessories("DressRightSleeves");
            }
        }
    }



    public void ShowMenuForCopy(bool show)
    {

        // The copy button and the settings button take opposite states, and model rotation is
        // disabled while the menu is shown.
        menuMenagerScript.HideCopyModelsBtn(show);

        menuMenagerScript.settingBtn.SetActive(!show);

        copyMenyHolder.SetActive(show);
        rotationOfModelScript.disableBothRotations = show;
        ShowHideButtonsForSleeves();

        // On opening, the model is turned back to the StartPosition angle and its horizontal
        // rotation is restored.
        if (show)
        {
            rotationOfModelScript.SetAngleForRotation("StartPosition");
            rotationOfModelScript.ResotreHorisontalRotation();
        }
    }


    public void ShowHideButtonsForSleeves()
    {

        // Both sleeve buttons follow only the left sleeve's visibility.
        if (GlobalVariables.dress.sleeveLeft!= null  && GlobalVariables.dress.sleeveLeft.show)
        {
            copyMenyHolder.transform.Find("DressRightSleeves").gameObject.SetActive(true);
            copyMenyHolder.transform.Find("DressLeftSleeves").gameObject.SetActive(true);
        }
        else
        {
            copyMenyHolder.transform.Find("DressRightSleeves").gameObject.SetActive(false);
            copyMenyHolder.transform.Find("DressLeftSleeves").gameObject.SetActive(false);
        }

    }
}
