// Stand-in for Unity's engine: Substance's ProceduralMaterial and ProceduralTexture; it keeps its inputs, no Substance engine runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ProceduralProcessorUsage { All }

    public class ProceduralTexture : Texture
    {
        internal ProceduralTexture(string name, Texture2D source)
        {
            this.name = name;
            width = source == null ? 1 : source.width;
            height = source == null ? 1 : source.height;
            pixels = source == null ? new Color32[1] : source.GetPixels32();
        }
    }

    public class ProceduralMaterial : Material
    {
        public static ProceduralProcessorUsage substanceProcessorUsage;
        readonly Dictionary<string, object> inputs = new Dictionary<string, object>();
        Texture2D inputTexture;
        ProceduralTexture generated;

        public ProceduralMaterial(Shader shader) : base(shader)
        {
        }

        public bool isProcessing
        {
            // Always false, whereas Unity reports true while a rebuild is still running.
            get { return false; }
        }

        public void SetProceduralTexture(string inputName, Texture2D value)
        {
            inputs[inputName] = value;
            inputTexture = value;
        }

        public void SetProceduralFloat(string inputName, float value) { inputs[inputName] = value; }
        public float GetProceduralFloat(string inputName) { return (float)(Get(inputName) ?? 0f); }
        public void SetProceduralColor(string inputName, Color value) { inputs[inputName] = value; }
        public Color GetProceduralColor(string inputName) { return (Color)(Get(inputName) ?? new Color(0, 0, 0, 0)); }

        object Get(string inputName)
        {
            object v;
            return inputs.TryGetValue(inputName, out v) ? v : null;
        }

        // The one generated texture: the size (and pixels) of the last input texture.
        public void RebuildTextures()
        {
            // Builds at once, whereas Unity's RebuildTextures starts an asynchronous rebuild.
            generated = new ProceduralTexture(name + "_diffuse", inputTexture);
        }

        public Texture[] GetGeneratedTextures()
        {
            if (generated == null)
                RebuildTextures();
            return new Texture[] { generated };
        }

        public ProceduralTexture GetGeneratedTexture(string textureName)
        {
            return GetGeneratedTextures()[0].name == textureName ? generated : null;
        }
    }
}
