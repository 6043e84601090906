// Stands in for Unity's engine: what Unity's player does around the scripts (scenes, the frame loop, input), for the host program and the tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scenes given to RegisterScene and the frame loop in place of Unity's player, which
    /// takes its scenes from the build settings; mouse and key presses given here count as Down
    /// only during the next Frame, since they are stamped with frameCount + 1.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static string loadedName = "";
        internal static bool building;
        internal static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();
        internal static readonly List<(AsyncOperation op, int index)> pendingLoads = new List<(AsyncOperation, int)>();

        public static readonly List<string> nativeCalls = new List<string>();
        public static readonly List<string> log = new List<string>();

        public static void SetPaths(string dataPath, string persistentDataPath)
        {
            Application.m_dataPath = Path.GetFullPath(dataPath).TrimEnd('/', '\\');
            Application.m_persistentDataPath = Path.GetFullPath(persistentDataPath).TrimEnd('/', '\\');
            PlayerPrefs.Reload();
        }

        public static void RegisterScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent is null && !go.keepOnLoad && !go.destroyed) go.DestroyTree();
            loadedName = scenes[buildIndex].name;
            building = true;
            try { scenes[buildIndex].build(); }
            finally { building = false; }
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent is null && !go.destroyed) GameObject.WakeTree(go);
        }

        internal static void NativeCall(string line)
        {
            nativeCalls.Add(line);
            Console.WriteLine(line);
        }

        public static Vector3 mousePosition { set => Input.mouse = value; }

        public static void SetMouseButton(int button, bool down)
        {
            if (Input.held[button] == down) return;
            Input.held[button] = down;
            if (down) Input.downFrame[button] = Time.frameCount + 1;
            else Input.upFrame[button] = Time.frameCount + 1;
        }

        public static void PressKey(KeyCode key) => Input.keyFrame[key] = Time.frameCount + 1;

        public static GameObject FindPath(string path)
        {
            foreach (GameObject go in GameObject.all)
                if (go.transform.parent is null && go.name == path.Split('/')[0])
                {
                    Transform t = path.Contains('/') ? go.transform.Find(path.Substring(path.IndexOf('/') + 1)) : go.transform;
                    if (t != null) return t.gameObject;
                }
            return null;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static void Send(List<MonoBehaviour> list, string message, bool needStarted = true)
        {
            foreach (MonoBehaviour mb in list)
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && (mb.started || !needStarted))
                    mb.Message(message);
        }

        public static void Frame()
        {
            Time.frameCount++;
            List<MonoBehaviour> list = Behaviours();
            foreach (MonoBehaviour mb in list)
                if (mb.awoken && !mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    mb.Message("Start");
                }
            Send(list, "Update");
            Coroutine.RunPhase();
            MonoBehaviour.RunInvokes();
            Send(Behaviours(), "LateUpdate");
            // FixedUpdate runs exactly once per frame here, after LateUpdate, unlike Unity, which
            // runs it on a fixed timestep before Update, zero or more times a frame.
            Send(Behaviours(), "FixedUpdate");
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (!c.destroyed && (!(c is Behaviour b) || b.enabled))
                        {
                            try { c.EngineFrame(); }
                            catch (Exception e) { Debug.LogException(e); }
                        }
            Coroutine.RunWaiting<WaitForEndOfFrame>();
            // Pending destroys take effect only here, after WaitForEndOfFrame coroutines have
            // resumed, while Unity destroys objects before rendering, so before those coroutines
            // resume.
            foreach (var d in pendingDestroys.ToArray())
                if (d.due <= Time.time)
                {
                    pendingDestroys.Remove(d);
                    Object.DestroyImmediate(d.obj);
                }
            // Physics steps before the next Update, as Unity's does: objects destroyed this frame take no trigger.
            Physics.RunTriggers();
            foreach (var l in pendingLoads.ToArray())
            {
                if (l.op.progress < 0.9f) { l.op.progress = 0.9f; continue; }
                pendingLoads.Remove(l);
                LoadScene(l.index);
                l.op.progress = 1f;
                l.op.isDone = true;
            }
            Time.time += Time.deltaTime;
        }

        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent is null && !go.destroyed) go.DestroyTree();
            GameObject.all.Clear();
            Coroutine.running.Clear();
            MonoBehaviour.invocations.Clear();
            pendingDestroys.Clear();
            pendingLoads.Clear();
            Physics.overlaps.Clear();
            Input.mouse = Vector3.zero;
            Array.Clear(Input.held);
            Input.keyFrame.Clear();
            for (int i = 0; i < 3; i++) Input.downFrame[i] = Input.upFrame[i] = -1;
            log.Clear();
            nativeCalls.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            loadedName = "";
        }
    }
}
