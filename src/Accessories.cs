/*
 * Keeps one placed decoration's state on top of DressParts: whether it is a rhinestone, its z
 * rotation, its scale and the last pose it held without a collision. SetValues or
 * SetValuesForInstantiate copy a template into a new instance, which keeps its own instantiateId
 * and gets its own Pattern. While stopMove is false the SetLast methods record the current pose;
 * each ReturnToModelLast method moves the model one step back toward that record and returns true
 * once there, so a caller repeats it frame by frame until true. SetModel swaps the placed object
 * for a clone of another template.
 */
using UnityEngine;
using System.Collections.Generic;

public class Accessories : DressParts
{
    public bool isRhinestone;
    public float rotationZ;
    public float scale;

    //own id of each accessory, never copied
    public int instantiateId;

    //names of the accessories it collides with
    public List<string> collidedWith = new List<string>();
    /// <summary>
    /// While true, every SetLast call leaves the recorded pose as it was.
    /// </summary>
    public bool stopMove;

    public string placedOnDressPart;

    //last pose without collision
    public Vector3 position;
    public Vector3 localEulerAngles;
    public Quaternion rotationForLerping = Quaternion.identity;
    /// <summary>
    /// Grows by one with each position SetLastPosition records.
    /// </summary>
    public int numOfUndosForPosition;
    /// <summary>
    /// Targets for ReturnToModelLastRot and ReturnToModelLastScale, set by SetValues and by
    /// SetLastRotation and SetLastScale.
    /// </summary>
    float lastRotationZ;
    float lastScale;

    public bool isRhinestoneValue
    {
        get { return isRhinestone; }
        set { isRhinestone = value; }
    }

    public float rotationZValue
    {
        get { return rotationZ; }
        set { rotationZ = value; }
    }

    public float scaleValue
    {
        get { return scale; }
        set { scale = value; }
    }

    public Accessories(int id, string name, GameObject obj, GameObject refToThumbModel, Material mat) : base(id, name, obj, refToThumbModel, mat)
    {
        isDressPart = false;
        // Post-increment: this instance takes the counter's current value and the counter moves on
        // by one.
        instantiateId = GlobalVariables.id++;
    }

    public Accessories() : base()
    {
        isDressPart = false;
        instantiateId = GlobalVariables.id++;
    }

    /// <summary>
    /// Copies the template's settings but not instantiateId, position, localEulerAngles,
    /// collidedWith or stopMove; the last rotation and scale start equal to the copied ones, so a
    /// return right after copying does not move the model.
    /// </summary>
    public void SetValues(Accessories a)
    {
        id = a.id;
        name = a.name;
        unlocked = a.unlocked;
        refToModel = a.refToModel;
        refToThumbModel = a.refToThumbModel;
        refToMaterial = a.refToMaterial;
        nameOfNormalMap = a.nameOfNormalMap;
        nameOfAmbientOcclusionMap = a.nameOfAmbientOcclusionMap;
        normalMap = a.normalMap;
        ambientOcclusionMap = a.ambientOcclusionMap;
        aoIntensity = a.aoIntensity;
        isRhinestone = a.isRhinestone;
        scale = a.scale;
        rotationZ = a.rotationZ;
        lastScale = scale;
        lastRotationZ = rotationZ;
        placedOnDressPart = a.placedOnDressPart;

        //own copy: the material is changed right after and the template must not change with it
        Pattern pattern = new Pattern();
        pattern.SetValues(a.refToDressMat);
        // The copy is tagged with this instance's id.
        pattern.idOfAccessory = instantiateId;
        refToDressMat = pattern;
    }

    public void SetValuesForInstantiate(Accessories a)
    {
        // Adds the template's recorded position and angles to what SetValues copies.
        SetValues(a);
        position = a.position;
        localEulerAngles = a.localEulerAngles;
    }

    public void SetMaterial()
    {
        SetRefToDressMaterial(refToDressMat);
    }

    //rhinestones are not generated: their colour goes to the material directly
    public override void SetRefToDressMaterial(Pattern p)
    {
        if (isRhinestone)
        {
            // The pattern points at this accessory's own material, and its first colour becomes
            // that material's _BaseColor.
            refToDressMat = p;
            p.material = refToMaterial;
            refToMaterial.SetColor("_BaseColor", p.color1.color);
        }
        else
        {
            base.SetRefToDressMaterial(p);
        }
    }

    //the placed accessory takes a clone of the new template at the same place, with the same name
    public void SetModel(GameObject template)
    {
        Transform oldRoot = refToModel.transform;
        Transform oldModel = oldRoot.Find("Model");
        GameObject newObject = Object.Instantiate(template);
        newObject.name = refToModel.name;
        // The clone takes the old root's parent, local position and rotation, and the Model
        // child's angles and scale, all read before the old object is destroyed; Destroy takes
        // effect at the end of the frame.
        newObject.transform.SetParent(oldRoot.parent);
        newObject.transform.localPosition = oldRoot.localPosition;
        newObject.transform.localRotation = oldRoot.localRotation;

        Transform model = newObject.transform.Find("Model");
        model.localEulerAngles = oldModel.localEulerAngles;
        model.localScale = oldModel.localScale;
        model.GetComponent<MeshRenderer>().sharedMaterial = refToMaterial;

        Object.Destroy(refToModel);
        refToModel = newObject;
        model.gameObject.AddComponent<DescriptionForAccessories>().SetAccessories(this);
    }

    public void SetLastRotation()
    {
        if (!stopMove)
        {
            lastRotationZ = refToModel.transform.Find("Model").localEulerAngles.z;
        }
    }

    public void SetLastScale()
    {
        if (!stopMove)
        {
            lastScale = refToModel.transform.Find("Model").localScale.x;
        }
    }

    public void SetLastPosition()
    {
        if (!stopMove)
        {
            position = refToModel.transform.localPosition;
            numOfUndosForPosition++;
        }
    }

    public void SetLastGlobalRotation()
    {
        if (!stopMove)
        {
            rotationForLerping = refToModel.transform.rotation;
        }
    }

    //each ReturnToModelLast* eases one step back and answers true once it is there
    public bool ReturnToModelLastRot()
    {
        Transform model = refToModel.transform.Find("Model");
        // DeltaAngle gives the shortest signed turn: from 350 to 10 it is 20, so at deltaTime 0.02
        // one call moves 20 × 0.02 × 10 = 4 degrees, to 354; within 0.5 degrees it snaps.
        float delta = Mathf.DeltaAngle(model.localEulerAngles.z, lastRotationZ);
        if (Mathf.Abs(delta) > 0.5f)
        {
            rotationZ = model.localEulerAngles.z + delta * Time.deltaTime * 10f;
            model.localEulerAngles = new Vector3(0f, 0f, rotationZ);
            return false;
        }
        rotationZ = lastRotationZ;
        model.localEulerAngles = new Vector3(0f, 0f, rotationZ);
        return true;
    }

    public bool ReturnToModelLastScale()
    {
        Transform model = refToModel.transform.Find("Model");
        if (Mathf.Abs(model.localScale.x - lastScale) > 0.01f)
        {
            // Each call covers deltaTime × 10 of the gap: from 2 toward 1 at deltaTime 0.02 that
            // is 20%, giving 1.8; within 0.01 it snaps to the target.
            scale = Mathf.Lerp(model.localScale.x, lastScale, Time.deltaTime * 10f);
            model.localScale = new Vector3(scale, scale, scale);
            return false;
        }
        scale = lastScale;
        model.localScale = new Vector3(scale, scale, scale);
        return true;
    }

    public bool ReturnToModelLastPosition()
    {
        Transform t = refToModel.transform;
        // Snaps once within 0.001 units; before that each call moves deltaTime × 10 of the way in
        // local space.
        if (Vector3.Distance(t.localPosition, position) > 0.001f)
        {
            t.localPosition = Vector3.Lerp(t.localPosition, position, Time.deltaTime * 10f);
            return false;
        }
        t.localPosition = position;
        return true;
    }

    public bool ReturnToModelLastGlobalRot()
    {
        Transform t = refToModel.transform;
        // Works on the world rotation and snaps once within 0.5 degrees.
        if (Quaternion.Angle(t.rotation, rotationForLerping) > 0.5f)
        {
            t.rotation = Quaternion.Lerp(t.rotation, rotationForLerping, Time.deltaTime * 10f);
            return false;
        }
        t.rotation = rotationForLerping;
        return true;
    }
}
