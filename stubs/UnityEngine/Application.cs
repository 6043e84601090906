// Stands in for Unity's engine: Application and UnityEngine.SceneManagement (scenes built by EngineHost's registry).
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Application and SceneManager read and queue scene state in EngineHost; OpenURL only records
    /// and prints its line in EngineHost.nativeCalls, unlike Unity, which opens the URL.
    /// </summary>
    public static class Application
    {
        internal static string m_dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        internal static string m_persistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");

        public static string dataPath => m_dataPath;
        public static string persistentDataPath { get { Directory.CreateDirectory(m_persistentDataPath); return m_persistentDataPath; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;

        public static AsyncOperation LoadLevelAsync(int index) => SceneManagement.SceneManager.LoadSceneAsync(index);
        public static AsyncOperation LoadLevelAsync(string name) => SceneManagement.SceneManager.LoadSceneAsync(name);

        public static void OpenURL(string url) => EngineHost.NativeCall("Application.OpenURL " + url);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = EngineHost.loadedName };

        // Loads at the end of the current frame, as Unity loads in the following frame.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            EngineHost.pendingLoads.Add((op, sceneBuildIndex));
            return op;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            foreach (var s in EngineHost.scenes)
                if (s.Value.name == sceneName) return LoadSceneAsync(s.Key);
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return null;
        }
    }
}
