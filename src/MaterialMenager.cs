/*
 * Drives two jobs on dress materials from one component each physics step. It works through a
 * queue of patterns, building each one's diffuse, normal, occlusion and gloss settings over as
 * many FixedUpdate calls as its procedural diffuse needs. It also plays a one-off emission (or
 * base colour) flash on a clicked material. Awake fills the shared GlobalVariables.materials
 * lookup that the rest of the code reads, so it must run before any lookup. While the queue is not
 * empty the MenuMenager loading indicator is shown, and ClickedOfMaterial starts a flash that
 * FixedUpdate advances until it returns to its start colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaterialMenager : MonoBehaviour {
    /// <summary>
    /// Material being flashed; non-null means a flash is in progress, and FixedUpdate sets it back
    /// to null when the colour returns to startEmissionColor.
    /// </summary>
    private Material matForAnim;
    public AnimationCurve animCurve;
    public Color endEmissionColor;
    public Color startEmissionColor;
    /// <summary>
    /// Current lerp target: red on the way up, swapped to startEmissionColor once reached, then
    /// restored to endEmissionColor when the flash ends.
    /// </summary>
    Vector4 endEmissionVec;
    public bool animateMaterial = false;
    Texture2D blackTexture;

    /// <summary>
    /// When true the flash animates _Color instead of _EmissionColor and the shader is left
    /// unchanged.
    /// </summary>
    bool isRhinestone = false;
    /// <summary>
    /// Queue of patterns waiting for textures; only index 0 is worked on, and it is removed only
    /// once both its diffuse and normal are done.
    /// </summary>
    public List<Pattern> listForGenerateTextures;

    string typeOfDressPart;

    MenuMenager menuMenagerScript;

    Material patternMaterialForGenration;
    Material normalMaterialForGenration;

    private void Awake()
    {
        menuMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();
        blackTexture = Resources.Load("Textures/BlackTexture") as Texture2D;
        // LoadMaterials must come first, since the two lookups below read the dictionary it
        // builds; a missing name throws KeyNotFoundException.
        LoadMaterials();
        patternMaterialForGenration = GlobalVariables.materials["PatternRGBWin"];
        normalMaterialForGenration = GlobalVariables.materials["NormalBlendWin"];
        endEmissionColor = Color.red;
        endEmissionVec = new Vector4(endEmissionColor.r, endEmissionColor.g, endEmissionColor.b, endEmissionColor.a);
        listForGenerateTextures = new List<Pattern>();
        ProceduralMaterial.substanceProcessorUsage = ProceduralProcessorUsage.All;
    }

    /// <summary>
    /// Does one step of work on the first queued pattern, so the caller must check that the queue
    /// is not empty. A copy is worked on, then either dequeued when finished or written back with
    /// SetValues so progress flags such as setPropToDiffuse survive to the next call.
    /// </summary>
    void GenerateTextures()
    {
        Pattern pattern = new Pattern();
        pattern.SetValues(listForGenerateTextures[0]);
        bool copyDiffuseAndNormal = false;
        foreach (Accessories acc in GlobalVariables.dress.lisOfAccessories)
        {
            // Only the first matching accessory is looked at; the break below ends the search even
            // when its model has no bump map, and then textures are built from the pattern
            // instead.
            if (acc.refToDressMat.IsSame(pattern))
            {
                Material modelMaterial = acc.refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial;
                if (modelMaterial.GetTexture("_BumpMap") != null)
                {
                    pattern.material.EnableKeyword("_NORMALMAP");
						
                    pattern.material.color = acc.refToDressMat.material.color;
                    pattern.material.SetTexture("_MainTex", modelMaterial.GetTexture("_MainTex"));

                    pattern.material.SetTexture("_OcclusionMap", pattern.ambientOcclusionMap);
                    pattern.material.SetFloat("_OcclusionStrength", pattern.aoIntensity);
                    
                    pattern.material.SetTexture("_BumpMap", modelMaterial.GetTexture("_BumpMap"));
                    pattern.material.SetTexture("_DetailNormal", modelMaterial.GetTexture("_DetailNormal"));
                    pattern.material.SetTextureScale("_DetailNormal", modelMaterial.GetTextureScale("_DetailNormal"));
                    pattern.material.SetColor("_SpecColor", modelMaterial.GetColor("_SpecColor"));
                    pattern.material.SetFloat("_Glossiness", modelMaterial.GetFloat("_Glossiness"));
                    
                    pattern.material.SetTextureScale("_MainTex", modelMaterial.GetTextureScale("_MainTex"));
                    pattern.material.SetTextureScale("_BumpMap", modelMaterial.GetTextureScale("_BumpMap"));

                    // Both flags are set here, so the finishing branch below runs in this same
                    // call.
                    pattern.removeDiffuse = true;
                    pattern.removeNormal = true;
                    copyDiffuseAndNormal = true;
                }
                break;
            }
        }
        Debug.Log("COPY " + copyDiffuseAndNormal);
        if (!copyDiffuseAndNormal)
        {
            pattern.material.EnableKeyword("_NORMALMAP");
            // A one-colour pattern needs no generated diffuse: any old main texture is destroyed
            // and a flat colour is used instead.
            if (pattern.numOfColors == 1)
            {			
                if(pattern.material.mainTexture != null)
                    DestroyImmediate(pattern.material.mainTexture);
                pattern.material.SetColor("_Color", pattern.color1.color);
                pattern.material.SetTexture("_OcclusionMap", pattern.ambientOcclusionMap);
                pattern.material.SetFloat("_OcclusionStrength", pattern.aoIntensity);
                pattern.removeDiffuse = true;
            }
            else
                CreateDiffuse(pattern);
            // CreateNormal always sets removeNormal, so only a diffuse that is not yet done can
            // keep the pattern queued.
            CreateNormal(pattern);
        }

        if (pattern.removeNormal && pattern.removeDiffuse)
        {
            pattern.material.SetFloat("_Glossiness", pattern.detailMap.smoothness);
            pattern.material.SetColor("_SpecColor", pattern.detailMap.specularColor);
            listForGenerateTextures.RemoveAt(0);
            // Assigns the material's current shader back to itself once all textures and keywords
            // are set.
            pattern.material.shader = pattern.material.shader;
        }
        else
            listForGenerateTextures[0].SetValues(pattern);
        
    }

    void FixedUpdate()
    {
        if (listForGenerateTextures.Count == 0)
            menuMenagerScript.HideLoading(true);
        else
        {
            menuMenagerScript.HideLoading(false);
            GenerateTextures();
        }
        // Flash step: t is animCurve evaluated at Time.deltaTime * 8, e.g. 0.16 for a 0.02 s fixed
        // step. Since each step lerps from the current colour, the colour closes a share of the
        // remaining gap and reaches the target only through Unity's approximate equality. If the
        // curve gives 0 there, the colour stays black and the flash ends at once.
        if (matForAnim != null)
        {
            animateMaterial = true;
            matForAnim.EnableKeyword("_EMISSION");
            Color color;
            if (isRhinestone)
                color = matForAnim.GetColor("_Color");
            else
                color = matForAnim.GetColor("_EmissionColor");
            Vector4 newColor = Vector4.Lerp(color, endEmissionVec, animCurve.Evaluate(Time.deltaTime * 8));
            color = Parser.Vec4ToColor(newColor);
            if (isRhinestone)
                matForAnim.SetColor("_Color", color);
            else
                matForAnim.SetColor("_EmissionColor", color);

            if (newColor == endEmissionVec)
                endEmissionVec = Parser.ColorToVec4(startEmissionColor);
            // Back at the start colour: restore the part's usual shader, stop the flash and reset
            // the target to red for the next click.
            if (color == startEmissionColor)
            {
                animateMaterial = false;
                if (!isRhinestone)
                {
                    if (typeOfDressPart == "DressTops" || typeOfDressPart == "DressBelts" || typeOfDressPart == "DressBottoms")
                        matForAnim.shader = GlobalVariables.materials["StandardSpecularSetup"].shader;
                    else
                        matForAnim.shader = GlobalVariables.materials["StandardSpecularSetupCullOff"].shader;
                }
                matForAnim = null;
                endEmissionVec = Parser.ColorToVec4(endEmissionColor);
            }
        }
    }


    /// <summary>
    /// Assigns the pattern's normal, detail normal and occlusion maps, then marks the normal as
    /// done. Detail tiling is uniform, so a detailNormalMapTile of 4 gives a scale of (4, 4).
    /// </summary>
    public void CreateNormal(Pattern dressMat)
    {
        dressMat.material.SetTexture("_DetailNormal", dressMat.detailMap.detailNormalMap);
        dressMat.material.SetTextureScale("_DetailNormal", new Vector2(dressMat.detailMap.detailNormalMapTile, dressMat.detailMap.detailNormalMapTile));
        dressMat.material.SetTexture("_BumpMap", dressMat.normalMap);
        dressMat.material.SetTexture("_OcclusionMap", dressMat.ambientOcclusionMap);
        dressMat.material.SetFloat("_OcclusionStrength", dressMat.aoIntensity);
		
        dressMat.removeNormal = true;

    }

    /// <summary>
    /// May need several calls. The first starts the procedural diffuse once, guarded by
    /// setPropToDiffuse. While diffuseProcMat is still processing, nothing further happens and
    /// removeDiffuse stays false, so GenerateTextures keeps the pattern queued and calls again.
    /// </summary>
    public void CreateDiffuse(Pattern dressMat)
    {
        if (!dressMat.diffuseProcMat.isProcessing && !dressMat.removeDiffuse && !dressMat.setPropToDiffuse)
        {
				
            Debug.Log("CreateDiffuse");
            dressMat.SetDiffusePropertiesToProcedualMat();
            dressMat.setPropToDiffuse = true;
        }
        if (!dressMat.diffuseProcMat.isProcessing)
        {
            // Copies the first generated texture's pixels into a plain Texture2D; Apply uploads
            // them to the GPU.
            ProceduralTexture protext = dressMat.diffuseProcMat.GetGeneratedTexture(dressMat.diffuseProcMat.GetGeneratedTextures()[0].name);
            Texture2D texture = new Texture2D(protext.width, protext.height);
            texture.SetPixels32(protext.GetPixels32(0, 0, protext.width, protext.height));
            texture.Apply();

            if (dressMat.material.GetTexture("_MainTex") != null)
            {
                // Clearing the old main texture before UnloadUnusedAssets lets it be freed if
                // nothing else refers to it.
                dressMat.material.SetTexture("_MainTex", null);
            }			
            Resources.UnloadUnusedAssets();
            dressMat.material.color = Color.white;
            dressMat.material.SetTexture("_MainTex", texture);
            dressMat.material.SetTexture("_OcclusionMap", dressMat.ambientOcclusionMap);
            dressMat.material.SetFloat("_OcclusionStrength", dressMat.aoIntensity);
            dressMat.removeDiffuse = true;
        }
    }

    /// <summary>
    /// Starts a flash on materialForAnim from black, which FixedUpdate raises to red and brings
    /// back. Tops, belts and bottoms get the standard specular shader, and other parts get the
    /// cull-off variant. Rhinestones keep their shader and flash their base colour.
    /// </summary>
    public void ClickedOfMaterial(Material materialForAnim, bool isRhinestone, string typeOfDress)
    {
        typeOfDressPart = typeOfDress;
        this.isRhinestone = isRhinestone;
        matForAnim = materialForAnim;
        if (!isRhinestone)
        {
            if (typeOfDressPart == "DressTops" || typeOfDressPart == "DressBelts" || typeOfDressPart == "DressBottoms")
                matForAnim.shader = GlobalVariables.materials["StandardSpecularSetup"].shader;
            else
                matForAnim.shader = GlobalVariables.materials["StandardSpecularSetupCullOff"].shader;
            // A black _Illum texture and black emission give the flash its starting point.
            matForAnim.SetTexture("_Illum", blackTexture);
            startEmissionColor = Color.black;
            matForAnim.SetColor("_EmissionColor", startEmissionColor);
        }
        else
        {
            startEmissionColor = Color.black;
            matForAnim.SetColor("_Color", startEmissionColor);
        }
    }

    /// <summary>
    /// Rebuilds GlobalVariables.materials from the MaterialsHolder renderer, keyed by material
    /// name; null slots are skipped, and two materials with the same name make Add throw.
    /// </summary>
    void LoadMaterials()
    {
        GlobalVariables.materials = new Dictionary<string, Material>();
        MeshRenderer materialsHolder = GameObject.Find("MaterialsHolder").GetComponent<MeshRenderer>();
        foreach (Material mat in materialsHolder.sharedMaterials)
        {
            if (mat != null)
            {
                GlobalVariables.materials.Add(mat.name, mat);
            }
        }
    }
    /// <summary>
    /// Returns an instance of the named material from MaterialsHolder. Renderer.materials hands out
    /// per-renderer copies whose slots match sharedMaterials, so the index found there is used. The
    /// last match wins; with no match, index stays -1 and the array access throws.
    /// </summary>
    public Material IntantiateMaterial(string matName)
    {
        MeshRenderer materialsHolder = GameObject.Find("MaterialsHolder").GetComponent<MeshRenderer>();
        int index = -1;
        int i = 0;
        foreach (Material mat in materialsHolder.sharedMaterials)
        {
            if (mat != null && mat.name == matName)
            {
                index = i;
            }
            i++;
        }
        return materialsHolder.materials[index];
    }

}
