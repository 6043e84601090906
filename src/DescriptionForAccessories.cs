/*
 * Flags a placed accessory as wrongly positioned while it overlaps another accessory, and clears
 * the flag once every overlap ends. SetAccessories tags each instance with an accessory's
 * instantiate id and model name. The trigger handlers act only when that id equals
 * GlobalVariables.currentAccessories.instantiateId. Entering another object that carries this
 * component records the other's parent name in currentAccessories.collidedWith and sets stopMove.
 * Exiting removes the name, and when the list is empty it clears stopMove and restores the look.
 * AccessoriesMenager.ANIMATE_WRONG_POSITION chooses whether that look is an Animator bool or a
 * material swap, and Start must run before the first trigger.
 */
using UnityEngine;
using ExtensionMethods;
using System.Collections.Generic;
using System;

public class DescriptionForAccessories : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until SetAccessories copies the accessory's instantiateId; trigger handling
    /// requires it to equal the id of the accessory currently being placed.
    /// </summary>
    public int ID = -1;
    /// <summary>
    /// Every handler, including ChangeMaterialForBlink, checks this first, so an instance whose
    /// name was never set ignores triggers and blink calls.
    /// </summary>
    public string NAME_OF_ACC = string.Empty;

    private Material wrongPositionMaterial;
    private Material wrongPositionMaterialForBlink;
    /// <summary>
    /// The model's own shared material, used to restore it after a wrong-position swap or blink;
    /// the first overlap fills it only if it is still null, so a value assigned beforehand is kept.
    /// </summary>
    public Material currentMaterial;

    private AccessoriesMenager accessoriesMenagerScript;


	// Use this for initialization
	void Start () {
        // Instantiate gives this component its own copy of the "WrongPosition" material, while the
        // blink material below is the shared dictionary entry itself.
        wrongPositionMaterial = Instantiate(GlobalVariables.materials["WrongPosition"]);
        wrongPositionMaterialForBlink = GlobalVariables.materials["WrongPosChangeColor"];



        accessoriesMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>();
	}
	
	// Update is called once per frame
	void Update () {

	}

    void OnTriggerEnter(Collider other)
    {
        // The other collider's parent name is the key in collidedWith, so several colliders under
        // one parent count as a single overlap.
        string colliderParentName = other.transform.parent.name;

        // Acts only for the accessory being placed, only against objects that also carry this
        // component, and only for a parent not yet recorded, so repeated enters from the same
        // parent add nothing.
        if (NAME_OF_ACC != string.Empty && GlobalVariables.currentAccessories != null
            && other.transform.GetComponent<DescriptionForAccessories>() != null
            && GlobalVariables.currentAccessories.instantiateId == ID
            && !GlobalVariables.currentAccessories.collidedWith.Contains(colliderParentName))
        {
            // Movement stays frozen until every recorded parent has exited again.
            GlobalVariables.currentAccessories.collidedWith.Add(colliderParentName);
            GlobalVariables.currentAccessories.stopMove = true;

            // Captured before the swap below; read afterwards, sharedMaterial would already be the
            // wrong-position material and could not be restored.
            if (currentMaterial == null)
            {
                currentMaterial = GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial;
            }

            if (GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().ANIMATE_WRONG_POSITION)
            {
                transform.GetComponent<Animator>().SetBool("WrongPos", true);
            }
            else
            {
                GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial = wrongPositionMaterial;
            }
        }

    }

    void OnTriggerExit(Collider other)
    {
        string colliderParentName = other.transform.parent.name;

        if (NAME_OF_ACC != string.Empty && GlobalVariables.currentAccessories != null
            && other.transform.GetComponent<DescriptionForAccessories>() != null
            && GlobalVariables.currentAccessories.instantiateId == ID)
        {
            // The guard skips parents that were never recorded by OnTriggerEnter.
            if (GlobalVariables.currentAccessories.collidedWith.Contains(colliderParentName))
            {
                GlobalVariables.currentAccessories.collidedWith.Remove(colliderParentName);
            }


            // Example: overlapping parents A and B give [A, B]; leaving A leaves [B] and movement
            // stays stopped; leaving B empties the list, so stopMove clears and the original
            // material or animation state returns.
            if (GlobalVariables.currentAccessories.collidedWith.Count == 0)
            {
                GlobalVariables.currentAccessories.stopMove = false;

                if (GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().ANIMATE_WRONG_POSITION)
                {
                    transform.GetComponent<Animator>().SetBool("WrongPos", false);
                }
                else
                {
                    GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial = currentMaterial;
                }
            }
        }
    }

    public void ChangeMaterialForBlink()
    {
        if (NAME_OF_ACC != string.Empty)
        {
            // Compares material references, so each call flips between the shared blink material
            // and currentMaterial; calling it repeatedly makes the model blink.
            if(GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial != wrongPositionMaterialForBlink)
            {
                GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial = wrongPositionMaterialForBlink;
            }
            else
            {
                 GlobalVariables.dress.dicOfAccessories[NAME_OF_ACC].refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial = currentMaterial;   
            }
        }
    }

    /// <summary>
    /// Binds this component to an accessory; until it is called, ID and name keep their defaults
    /// and trigger handling stays inactive.
    /// </summary>
    public void SetAccessories(Accessories acc)
    {
        ID = acc.instantiateId;
        NAME_OF_ACC = acc.refToModel.name;
    }
}
