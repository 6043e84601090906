// Stands in for Unity's engine: the base Object (names, destroy, instantiate, find, null-comparison of destroyed objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string m_name = "";
        internal bool destroyed;
        internal bool isAsset;

        public virtual string name { get => m_name; set => m_name = value; }

        // Clone hook: a shallow copy of every field; asset classes override it to copy their own contents.
        internal virtual Object EngineClone() => (Object)MemberwiseClone();

        // As Unity: an asset that Resources.Load handed out is not destroyed; an error says so.
        static bool Asset(Object obj)
        {
            if (obj.isAsset) Debug.LogError("Destroying assets is not permitted to avoid data loss");
            return obj.isAsset;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed || Asset(obj)) return;
            EngineHost.pendingDestroys.Add((obj, Time.time + t));
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is null || obj.destroyed || Asset(obj)) return;
            // A Transform passed here is ignored with no message, whereas Unity logs an error that
            // the Transform component can't be destroyed.
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component c && c is not Transform) c.gameObject.RemoveComponent(c);
            else if (!(obj is Transform)) obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object Instantiate(Object original)
        {
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo is null)
            {
                // A null original fails here with a NullReferenceException, whereas Unity's
                // Instantiate throws an ArgumentException for it.
                Object copy = original.EngineClone();
                copy.name = original.name + "(Clone)";
                copy.isAsset = false;
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var made = new List<Component>();
            GameObject clone = CloneTree(srcGo, null, map, made);
            clone.name = srcGo.name + "(Clone)";
            clone.transform.position = srcGo.transform.position;
            clone.transform.rotation = srcGo.transform.rotation;
            foreach (Component c in made) Remap(c, map);
            GameObject.WakeTree(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.activeSelfField = src.activeSelfField;
            go.layer = src.layer;
            go.tag = src.tag;
            go.transform.CopyPose(src.transform);
            if (parent != null) go.transform.SetParent(parent, false);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, private and non-serialized ones included.
                // Unity's Instantiate copies only serialized fields, and the others start as a
                // freshly constructed script would have them.
                Component n = (Component)c.EngineClone();
                n.m_go = go;
                n.awoken = n.started = false;
                go.components.Add(n);
                map[c] = n;
                made.Add(n);
            }
            foreach (Transform child in src.transform.children.ToArray())
                CloneTree(child.gameObject, go.transform, map, made);
            return go;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            if (!fieldCache.TryGetValue(c.GetType(), out List<FieldInfo> fields))
            {
                fields = new List<FieldInfo>();
                for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                            fields.Add(f);
                fieldCache[c.GetType()] = fields;
            }
            foreach (FieldInfo f in fields)
            {
                object v = f.GetValue(c);
                if (v is Object o) { if (map.TryGetValue(o, out Object m)) f.SetValue(c, m); }
                else if (v is Array a)
                {
                    Array n = (Array)a.Clone();
                    for (int i = 0; i < n.Length; i++)
                        if (n.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) n.SetValue(m, i);
                    f.SetValue(c, n);
                }
                else if (v is IList l)
                {
                    IList n = (IList)Activator.CreateInstance(f.FieldType);
                    foreach (object e in l) n.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                    f.SetValue(c, n);
                }
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }
}
