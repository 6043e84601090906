/*
 * A dress part that can copy its accessories onto the opposite sleeve. It does this by switching
 * GlobalVariables to the other side, placing each copy through AccessoriesMenager, then restoring
 * the globals.
 */
using UnityEngine;

public class Sleeve : DressParts
{
    public Sleeve(int id, string name, GameObject obj, GameObject refToThumbModel, Material mat) : base(id, name, obj, refToThumbModel, mat)
    {
    }

    public Sleeve() : base()
    {
    }

    //places a mirrored copy of each accessory of this sleeve on the other sleeve
    public void MatchSleeveAccessories(string otherSide)
    {
        // The loop rewrites these three globals for each copy, so they are saved here and put back
        // at the end.
        string lastTypeOfDressPart = GlobalVariables.typeOfDressPart;
        Accessories lastAccessories = GlobalVariables.currentAccessories;
        Accessories lastAccessoriesForPlaceing = GlobalVariables.dress.currentAccesoriesForPlaceing;
        AccessoriesMenager accessoriesMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>();

        GlobalVariables.typeOfDressPart = otherSide;
        foreach (Accessories acc in listOfAccessories)
        {
            //removed accessories stay in the part list
            if (GlobalVariables.dress.lisOfAccessories.Contains(acc))
            {
                // A new Accessories takes the original's values, leaving the original unchanged;
                // its z rotation is negated for the mirror.
                GlobalVariables.dress.currentAccesoriesForPlaceing = new Accessories();
                GlobalVariables.dress.currentAccesoriesForPlaceing.SetValuesForInstantiate(acc);
                GlobalVariables.dress.currentAccesoriesForPlaceing.rotationZ = -acc.rotationZ;
                // Cleared before placing; the lines below read the placed copy back from
                // currentAccessories.
                GlobalVariables.currentAccessories = null;
                accessoriesMenagerScript.InstantiateCurrentAccessoriesForPlaceing(true, false);

                //mirror across the x = 0 plane of the holder
                Vector3 pos = acc.refToModel.transform.localPosition;
                Quaternion rot = acc.refToModel.transform.localRotation;
                Transform mirrored = GlobalVariables.currentAccessories.refToModel.transform;
                mirrored.localPosition = new Vector3(-pos.x, pos.y, pos.z);
                // Position (0.1, 0.2, 0.3) becomes (-0.1, 0.2, 0.3). Negating the quaternion's y
                // and z turns 30 degrees about y into -30 and leaves a turn about x as it was.
                mirrored.localRotation = new Quaternion(rot.x, -rot.y, -rot.z, rot.w);
                GlobalVariables.currentAccessories.SetLastPosition();
                GlobalVariables.currentAccessories.SetLastGlobalRotation();
            }
        }

        GlobalVariables.typeOfDressPart = lastTypeOfDressPart;
        GlobalVariables.currentAccessories = lastAccessories;
        GlobalVariables.dress.currentAccesoriesForPlaceing = lastAccessoriesForPlaceing;
    }
}
