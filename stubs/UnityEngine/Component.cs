// Stand-in for the Unity engine: Component (a part of a GameObject) and Behaviour (a component that can be enabled).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Component passes its tag and component lookups to the owning GameObject, and its name too,
    /// falling back to its own name when there is no owner; Behaviour also keeps Awake, OnEnable
    /// and Start delivery flags, and a real change of enabled goes to Engine.Refresh.
    /// </summary>
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return (object)owner != null ? owner.name : base.name; }
            set { if ((object)owner != null) owner.name = value; else base.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awoken;        // Awake delivered
        internal bool onEnabled;     // OnEnable delivered and OnDisable not yet
        internal bool started;       // Start delivered (or under way)

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.Refresh(this);
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && (object)owner != null && owner.activeInHierarchy; } }
    }
}
