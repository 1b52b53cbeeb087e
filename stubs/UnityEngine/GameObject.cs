// Stand-in for the Unity engine: GameObject (components, active state, tag, layer, Find).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the Transform first in components and works out activeInHierarchy by walking up the
    /// parents on every read. AddComponent and SetActive go to Engine, which sends the lifecycle
    /// messages.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool active = true;
        string objectTag = "Untagged";
        internal bool keepOnLoad;   // DontDestroyOnLoad (set on root objects)
        internal bool placeholder;  // made by the host in place of scene/prefab contents (copied to clones)
        internal bool asset;        // a prefab asset: not part of the scene, never awakened
        internal bool gone;         // destruction carried out (removed from the scene)
        internal readonly List<GameObject> made = new List<GameObject>();   // placeholders made for its fields

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            Attach(rect ? new RectTransform() : new Transform());
            Engine.Register(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool rect, bool asset)
        {
            this.name = name;
            this.asset = asset;
            Attach(rect ? new RectTransform() : new Transform());
            if (!asset) Engine.Register(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            if (c is Transform t)
            {
                if ((object)tr != null) components.Remove(tr);
                tr = t;
                components.Insert(0, t);
            }
            else components.Add(c);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }

        /// <summary>
        /// This stub stores any int, while Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return objectTag; }
            // This stub accepts any string as a tag, while Unity throws for a tag not defined in
            // the project; null is stored as "Untagged".
            set { objectTag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag) { return objectTag == tag; }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (asset || gone) return false;
                for (Transform t = tr; (object)t != null; t = t.parent)
                    if (!t.gameObject.active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Refresh(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // Where Unity returns null when no component matches, this stub hands the search on to
            // Placeholders.ForGetComponent.
            return Placeholders.ForGetComponent(this, type);
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject go in Hierarchy(includeInactive))
                foreach (Component c in go.components)
                    if (!c.destroyed && c is T found) return found;
            return placeholder ? GetComponent<T>() : default(T);   // a placeholder answers with its own (made if missing)
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Hierarchy(includeInactive).SelectMany(go => go.components)
                .Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; (object)t != null; t = t.parent)
                foreach (Component c in t.gameObject.components)
                    if (!c.destroyed && c is T found) return found;
            return placeholder ? GetComponent<T>() : default(T);   // a placeholder answers with its own (made if missing)
        }

        // this object and its descendants, depth first (inactive ones only when asked)
        internal IEnumerable<GameObject> Hierarchy(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy && !asset) yield break;
            yield return this;
            foreach (Transform child in tr.children.ToArray())
                if (includeInactive || child.gameObject.activeSelf)
                    foreach (GameObject go in child.gameObject.Hierarchy(includeInactive))
                        yield return go;
        }

        // ---- finding ----

        // an active object by name
        public static GameObject Find(string name)
        {
            // a named scene object that is not here is a blank placeholder, made once for the scene
            return Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy)
                ?? Engine.Live().FirstOrDefault(g => g.name == name && g.placeholder) ?? Placeholders.NewObject(name);
        }
    }
}
