/*
 * One detail material: lock state, shading values and a detail normal map found by name. Pattern
 * keeps its own copy of one as detailMap.
 */
using UnityEngine;

public class DressMaterial
{
    public string name;
    public int id;
    public bool unlocked;
    public float intensity;
    public Color specularColor;
    public float smoothness;
    public float detailNormalMapTile;
    public string nameOfDetalNormalMap;
    public Texture2D detailNormalMap;
    public Texture2D detailNormalMapPreview;

    /// <summary>
    /// An empty name leaves both textures as they were. A name with no texture under
    /// Resources/Textures gives null through the as cast.
    /// </summary>
    public void LoadTextures()
    {
        if (!string.IsNullOrEmpty(nameOfDetalNormalMap))
        {
            detailNormalMap = Resources.Load("Textures/" + nameOfDetalNormalMap) as Texture2D;
            detailNormalMapPreview = Resources.Load("Textures/" + nameOfDetalNormalMap + "_Preview") as Texture2D;
        }
    }

    /// <summary>
    /// Texture fields copy references, so both objects then share the same Texture2D objects.
    /// </summary>
    public void SetValues(DressMaterial d)
    {
        name = d.name;
        id = d.id;
        unlocked = d.unlocked;
        intensity = d.intensity;
        specularColor = d.specularColor;
        smoothness = d.smoothness;
        detailNormalMapTile = d.detailNormalMapTile;
        nameOfDetalNormalMap = d.nameOfDetalNormalMap;
        detailNormalMap = d.detailNormalMap;
        detailNormalMapPreview = d.detailNormalMapPreview;
    }
}
