// Stand-in for Unity's engine: Shader and Material (a named bag of properties, no rendering).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Shader.Find makes a new Shader for any name, unlike Unity, which returns null when no such
    /// shader exists.
    /// </summary>
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            shader = mat.shader;
            Copy(mat.textures, textures);
            Copy(mat.colors, colors);
            Copy(mat.floats, floats);
            Copy(mat.scales, scales);
            keywords.Clear();
            keywords.UnionWith(mat.keywords);
        }

        static void Copy<T>(Dictionary<string, T> from, Dictionary<string, T> to)
        {
            to.Clear();
            foreach (KeyValuePair<string, T> p in from)
                to[p.Key] = p.Value;
        }

        internal override Object EngineClone()
        {
            return new Material(this);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public bool HasProperty(string name)
        {
            // True only for names already set on this material, unlike Unity, which checks the
            // properties its shader declares.
            return textures.ContainsKey(name) || colors.ContainsKey(name) || floats.ContainsKey(name);
        }

        static T Get<T>(Dictionary<string, T> d, string name, T def)
        {
            T v;
            return d.TryGetValue(name, out v) ? v : def;
        }

        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return Get(textures, name, null); }
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return Get(colors, name, name == "_Color" ? Color.white : new Color(0, 0, 0, 0)); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return Get(floats, name, 0f); }
        public void SetTextureScale(string name, Vector2 value) { scales[name] = value; }
        public Vector2 GetTextureScale(string name) { return Get(scales, name, new Vector2(1, 1)); }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
    }
}
