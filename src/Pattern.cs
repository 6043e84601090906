/*
 * Describes the look of a dress part or accessory: up to three colours over a channel map, a
 * detail material, a tile, normal and ambient occlusion maps, and the material that gets the
 * generated textures. SetValues copies another pattern. ResetMaterial returns the look fields to
 * the start choices held in GlobalVariables. LoadTextures fills the maps from their names.
 * SetDiffusePropertiesToProcedualMat needs diffuseProcMat set first; it feeds that material the
 * channel map, the colours in use and the tile.
 */
using UnityEngine;

public class Pattern
{
    public string name;
    public int id;
    public bool unlocked;

    public int numOfColors;
    public MaterialColor color1;
    public MaterialColor color2;
    public MaterialColor color3;

    //own copy of a detail map
    public DressMaterial detailMap = new DressMaterial();

    public float startTile;
    int currentTileValue = -1;

    public string nameOfChannelMap;
    public Texture2D channelMap;
    public Texture2D channelMapPreview;

    public Texture2D normalMap;
    public Texture2D ambientOcclusionMap;
    public float aoIntensity;

    //target material of the generated textures
    public Material material;
    public string typeOfDress;
    public int idOfAccessory = -1;

    public bool generateDiffuse;
    public bool generateNormal;

    //progress of the generation in MaterialMenager
    public bool removeDiffuse;
    public bool removeNormal;
    public bool setPropToDiffuse;
    public ProceduralMaterial diffuseProcMat;

    //until set, the tile is the start tile
    public int currentTile
    {
        // For example, startTile 2.6 with nothing set reads as 3. After setting 5 it reads 5, and
        // setting any negative value makes it read 3 again.
        get { return currentTileValue < 0 ? Mathf.RoundToInt(startTile) : currentTileValue; }
        set { currentTileValue = value; }
    }

    /// <summary>
    /// Copies every field except name. Colours and textures become shared references, and the
    /// detail map's values go into this pattern's own DressMaterial. currentTileValue is copied
    /// raw, so an unset tile stays unset.
    /// </summary>
    public void SetValues(Pattern p)
    {
        id = p.id;
        unlocked = p.unlocked;
        numOfColors = p.numOfColors;
        color1 = p.color1;
        color2 = p.color2;
        color3 = p.color3;
        detailMap.SetValues(p.detailMap);
        startTile = p.startTile;
        currentTileValue = p.currentTileValue;
        nameOfChannelMap = p.nameOfChannelMap;
        channelMap = p.channelMap;
        channelMapPreview = p.channelMapPreview;
        normalMap = p.normalMap;
        ambientOcclusionMap = p.ambientOcclusionMap;
        aoIntensity = p.aoIntensity;
        material = p.material;
        typeOfDress = p.typeOfDress;
        idOfAccessory = p.idOfAccessory;
        generateDiffuse = p.generateDiffuse;
        generateNormal = p.generateNormal;
        removeDiffuse = p.removeDiffuse;
        removeNormal = p.removeNormal;
        setPropToDiffuse = p.setPropToDiffuse;
        diffuseProcMat = p.diffuseProcMat;
    }

    /// <summary>
    /// The channel map and its preview load only when nameOfChannelMap is non-empty; the detail map
    /// is asked to load either way.
    /// </summary>
    public void LoadTextures()
    {
        if (!string.IsNullOrEmpty(nameOfChannelMap))
        {
            channelMap = Resources.Load("Textures/" + nameOfChannelMap) as Texture2D;
            channelMapPreview = Resources.Load("Textures/" + nameOfChannelMap + "_Preview") as Texture2D;
        }
        detailMap.LoadTextures();
    }

    //start look: start pattern with the start colour and the start detail
    public void ResetMaterial()
    {
        // Lookups use the ids as string keys and throw KeyNotFoundException on a missing key. If
        // the colour or detail lookup fails, the fields assigned above it have already changed.
        Pattern startPattern = GlobalVariables.dicOfPatterns[GlobalVariables.startPatternId.ToString()];
        id = startPattern.id;
        numOfColors = startPattern.numOfColors;
        // Color1 comes from the start colour, not from the start pattern; colours two and three
        // come from the pattern.
        color1 = GlobalVariables.dicOfColors[GlobalVariables.startColorId.ToString()];
        color2 = startPattern.color2;
        color3 = startPattern.color3;
        startTile = startPattern.startTile;
        currentTileValue = startPattern.currentTileValue;
        nameOfChannelMap = startPattern.nameOfChannelMap;
        channelMap = startPattern.channelMap;
        channelMapPreview = startPattern.channelMapPreview;
        // Only look fields are reset. Name, lock state, normal and ambient occlusion maps,
        // material, accessory id and generation flags keep their values.
        detailMap.SetValues(GlobalVariables.dicOfDetailMaps[GlobalVariables.startDetailMaterial.ToString()]);
    }

    public void SetDiffusePropertiesToProcedualMat()
    {
        // Needs diffuseProcMat and color1 to be set.
        diffuseProcMat.SetProceduralTexture("ChannelMap", channelMap);
        diffuseProcMat.SetProceduralColor("Color1", color1.color);
        // Colours beyond numOfColors are not sent. With 2 colours, Color1 and Color2 are set and
        // Color3 keeps whatever the procedural material held.
        if (numOfColors >= 2)
        {
            diffuseProcMat.SetProceduralColor("Color2", color2.color);
        }
        if (numOfColors == 3)
        {
            diffuseProcMat.SetProceduralColor("Color3", color3.color);
        }
        // currentTile is passed as a float, so an unset tile sends the rounded start tile.
        diffuseProcMat.SetProceduralFloat("Tile", currentTile);
        // Rebuilt last, once every input has been set.
        diffuseProcMat.RebuildTextures();
    }

    //true when another accessory's pattern gives the same textures
    public bool IsSame(Pattern p)
    {
        // Two patterns of the same accessory never count as the same. Colours compare by
        // reference, and colours beyond numOfColors are ignored. For example, one-colour patterns
        // on accessories 3 and 5 with equal id, color1, tile, detail id and normal map match even
        // if color2 differs. Channel and ambient occlusion maps are not compared.
        return idOfAccessory != p.idOfAccessory && id == p.id && numOfColors == p.numOfColors
            && color1 == p.color1 && (numOfColors < 2 || color2 == p.color2) && (numOfColors < 3 || color3 == p.color3)
            && currentTile == p.currentTile && detailMap.id == p.detailMap.id && normalMap == p.normalMap;
    }
}
