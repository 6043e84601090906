// Stands in for Unity's engine: GameObject (hierarchy activity, components, find by name/path/tag, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every live object sits in one static list that Find and FindGameObjectsWithTag scan. tag is
    /// a plain field that takes any string, and FindGameObjectsWithTag returns an empty array for a
    /// tag no object has, unlike Unity, which throws for a tag not defined in its tag list.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool keepOnLoad;
        Transform m_transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            m_transform.m_go = this;
            this.components.Add(m_transform);
            all.Add(this);
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (m_transform.parent is null || m_transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            List<GameObject> wasActive = ActiveList();
            activeSelfField = value;
            AfterActivityChange(wasActive);
        }

        internal List<GameObject> ActiveList()
        {
            var list = new List<GameObject>();
            foreach (Transform t in m_transform.Subtree()) if (t.gameObject.activeInHierarchy) list.Add(t.gameObject);
            return list;
        }

        internal void AfterActivityChange(List<GameObject> wasActive)
        {
            foreach (GameObject go in wasActive)
                if (!go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            WakeTree(this);
        }

        // Awake for every component of the active part of the tree that never had it (deferred while a scene is built)
        internal static void WakeTree(GameObject root)
        {
            if (EngineHost.building) return;
            foreach (Transform t in root.transform.Subtree())
                foreach (Component c in t.gameObject.components.ToArray())
                    if (!c.awoken && !c.destroyed && c.gameObject.activeInHierarchy)
                    {
                        c.awoken = true;
                        if (c is MonoBehaviour mb) mb.Message("Awake");
                    }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) is null) AddComponent(r.m_Type0);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(m_transform is RectTransform)) ToRectTransform();
                return m_transform;
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.m_go = this;
            components.Add(c);
            WakeTree(this);
            return c;
        }

        void ToRectTransform()
        {
            Transform old = m_transform;
            var r = new RectTransform { m_go = this, m_parent = old.m_parent };
            r.localRotation = old.localRotation;
            r.localScale = old.localScale;
            r.localPosition = old.localPosition;
            r.children.AddRange(old.children);
            foreach (Transform c in r.children) c.m_parent = r;
            if (r.m_parent != null) r.m_parent.children[r.m_parent.children.IndexOf(old)] = r;
            components[components.IndexOf(old)] = r;
            m_transform = r;
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
            c.Kill();
        }

        internal void DestroyTree()
        {
            foreach (Transform child in m_transform.children.ToArray()) child.gameObject.DestroyTree();
            if (m_transform.parent != null) m_transform.parent.children.Remove(m_transform);
            foreach (Component c in components) c.Kill();
            all.Remove(this);
            destroyed = true;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            foreach (Transform t in m_transform.Subtree())
                if (includeInactive || t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components) if (c is T x) list.Add(x);
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in all)
                if (go.name == parts[parts.Length - 1] && go.activeInHierarchy && go.MatchesPath(parts, rooted)) return go;
            return null;
        }

        bool MatchesPath(string[] parts, bool rooted)
        {
            Transform t = m_transform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t is null || t.name != parts[i]) return false;
            return !rooted || t is null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }
    }
}
