/*
 * Base of every dress part: it links a part's model, thumbnail model and material to a Pattern
 * describing its look. Show and Hide switch the model and the show flag together.
 * MatchMaterialAndPatternWith builds a new pattern from another part and hands it to
 * SetRefToDressMaterial, which fills in this part's material and ambient occlusion intensity.
 */
using UnityEngine;
using System.Collections.Generic;

public class DressParts
{
    public int id;
    public string name;
    public bool unlocked;
    public bool show;
    public bool isDressPart = true;

    public GameObject refToModel;
    public GameObject refToThumbModel;
    public Material refToMaterial;

    //colours, pattern and detail of this part
    public Pattern refToDressMat = new Pattern();

    public string nameOfNormalMap;
    public string nameOfAmbientOcclusionMap;
    public Texture2D normalMap;
    public Texture2D ambientOcclusionMap;
    public float aoIntensity;

    public List<Accessories> listOfAccessories = new List<Accessories>();

    public DressParts()
    {
    }

    /// <summary>
    /// Sets only the id, name and three references. Texture names and maps stay empty until they
    /// are set and loaded.
    /// </summary>
    public DressParts(int id, string name, GameObject obj, GameObject refToThumbModel, Material mat)
    {
        this.id = id;
        this.name = name;
        refToModel = obj;
        this.refToThumbModel = refToThumbModel;
        refToMaterial = mat;
    }

    /// <summary>
    /// Needs refToModel, which the parameterless constructor leaves null.
    /// </summary>
    public void Show()
    {
        show = true;
        refToModel.SetActive(true);
    }

    public void Hide()
    {
        show = false;
        refToModel.SetActive(false);
    }

    /// <summary>
    /// A null or empty name leaves its map as it was. A name with no texture under
    /// Resources/Textures gives null.
    /// </summary>
    public void LoadTextures_AO_N()
    {
        if (!string.IsNullOrEmpty(nameOfNormalMap))
        {
            normalMap = Resources.Load("Textures/" + nameOfNormalMap) as Texture2D;
        }
        if (!string.IsNullOrEmpty(nameOfAmbientOcclusionMap))
        {
            ambientOcclusionMap = Resources.Load("Textures/" + nameOfAmbientOcclusionMap) as Texture2D;
        }
    }

    //the one way a changed pattern reaches the model: it is queued for MaterialMenager to generate the textures
    public virtual void SetRefToDressMaterial(Pattern p)
    {
        // The pattern object itself is kept, so later edits to p are edits to this part's pattern.
        refToDressMat = p;
        p.material = refToMaterial;
        p.aoIntensity = aoIntensity;
        p.LoadTextures();
        // Each request starts with the three progress flags cleared.
        p.removeDiffuse = false;
        p.removeNormal = false;
        p.setPropToDiffuse = false;
        p.diffuseProcMat = GlobalVariables.materials["PatternRGBWin"] as ProceduralMaterial;
        // Needs a scene object named ScriptsHolder with a MaterialMenager. Without one, this line
        // throws a NullReferenceException.
        GameObject.Find("ScriptsHolder").GetComponent<MaterialMenager>().listForGenerateTextures.Add(p);
    }

    public void ResetMaterial()
    {
        refToDressMat.ResetMaterial();
    }

    //takes colours, pattern, detail and tile of the source, keeps its own maps, material and intensity
    public void MatchMaterialAndPatternWith(DressParts source)
    {
        // A new pattern, so the source part's pattern object is neither shared nor changed.
        Pattern pattern = new Pattern();
        pattern.SetValues(source.refToDressMat);

        // Loaded first, because the next two lines read the fields this call fills.
        LoadTextures_AO_N();
        pattern.normalMap = normalMap;
        pattern.ambientOcclusionMap = ambientOcclusionMap;
        pattern.aoIntensity = aoIntensity;
        // Overwrites the typeOfDress that SetValues took from the source.
        pattern.typeOfDress = refToDressMat.typeOfDress;

        SetRefToDressMaterial(pattern);
    }
}
