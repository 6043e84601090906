// Stands in for Unity's engine: Component and Behaviour.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_go;
        internal bool awoken, started;

        public GameObject gameObject => m_go;
        public Transform transform => m_go.transform;
        public override string name { get => m_go.name; set => m_go.name = value; }

        // Called by the frame loop after LateUpdate for each component of an active object (Behaviours only when enabled).
        internal virtual void EngineFrame() { }

        internal virtual void Kill() { destroyed = true; }

        public Component GetComponent(Type type) => m_go.GetComponent(type);
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => m_go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }
}
