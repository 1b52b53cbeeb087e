// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object
// (name, destroy, instantiate, find, null-compare of destroyed objects).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value ?? ""; }
        }

        public int GetInstanceID() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>
        /// Equals compares references only, so a destroyed object does not equal null here, unlike
        /// Unity, whose Equals treats a destroyed object as null just as == does.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null)) return IsNull(b);
            if (ReferenceEquals(b, null)) return IsNull(a);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) Placeholders.Keep(go.transform.root.gameObject);
        }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false); }
        public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, instantiateInWorldSpace); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Instantiate(original, parent, worldPositionStays); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            Object found = Engine.FindComponents(type, false).FirstOrDefault();
            // When the scene holds no object of the type, this stub hands back a placeholder
            // component, unlike Unity, which returns null; only types that Placeholders.Concrete
            // rejects still give null here.
            return found ?? Placeholders.ForFind(type);
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindComponents(typeof(T), false).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindComponents(type, false).Cast<Object>().ToArray(); }
    }
}
