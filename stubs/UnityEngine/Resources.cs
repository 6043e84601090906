// Stand-in for Unity's engine: Resources (files under <Application.dataPath>/Resources) and TextAsset.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // .xml or .txt give a TextAsset, .png a Texture2D; a missing file gives null, as Unity. The same path gives the same asset, which Destroy keeps.
        public static Object Load(string path)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            Object asset;
            if (loaded.TryGetValue(file, out asset) && asset != null)
                return asset;
            asset = null;
            if (File.Exists(file + ".xml"))
                asset = new TextAsset(File.ReadAllText(file + ".xml"));
            else if (File.Exists(file + ".txt"))
                asset = new TextAsset(File.ReadAllText(file + ".txt"));
            else if (File.Exists(file + ".png"))
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(file + ".png"));
                asset = texture;
            }
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                asset.isAsset = true;
            }
            return loaded[file] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static Object Load(string path, System.Type systemTypeInstance)
        {
            Object asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>
        /// Does nothing and returns nothing, so cached assets stay; Unity unloads unreferenced
        /// assets and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }
}
