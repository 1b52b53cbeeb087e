// Stand-in for the Unity engine: the scene and prefab contents are not here, so the host hands blank
// placeholders where the scripts reach into them: null serialized fields of a new MonoBehaviour,
// GetComponent on a placeholder object (or its clone), and FindObjectOfType when the scene holds no such object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        const int MaxDepth = 10;   // Unity's nesting limit for serialized plain classes
        static readonly Dictionary<Type, Component> forFind = new Dictionary<Type, Component>();

        // a blank scene object (RectTransform, so UI and world code both find what they ask for)
        internal static GameObject NewObject(string name)
        {
            GameObject go = new GameObject(name, true, false);
            go.placeholder = true;
            return go;
        }

        static bool Concrete(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && !type.ContainsGenericParameters
                && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour);
        }

        internal static Component ForGetComponent(GameObject go, Type type)
        {
            if (!go.placeholder || go.destroyed) return null;
            // a prefab placeholder named after a class of the type asked for (a "GoblinBoss" prefab, its clone) holds that class
            string name = go.name.Replace("(Clone)", "");
            foreach (Type t in type.Assembly.GetTypes())
                if (t.Name == name && type.IsAssignableFrom(t) && Concrete(t)) return go.AddComponent(t);
            return Concrete(type) ? go.AddComponent(type) : null;
        }

        internal static Component ForFind(Type type)
        {
            if (!Concrete(type)) return null;
            Component c;
            if (forFind.TryGetValue(type, out c) && c) return c;
            c = NewObject(type.Name).AddComponent(type);
            forFind[type] = c;
            return c;
        }

        internal static void Clear() { forFind.Clear(); }

        // Unity serializes public fields and [SerializeField] ones; not static, readonly or [NonSerialized]
        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        // a [Serializable] class or struct of the project (not an engine object, delegate or system type)
        internal static bool IsPlain(Type type)
        {
            if (!type.IsDefined(typeof(SerializableAttribute), false) || type.IsAbstract || type.IsInterface || type.IsPrimitive || type.IsEnum) return false;
            if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return false;
            if (type.Assembly == typeof(object).Assembly || (type.Namespace ?? "").StartsWith("System")) return false;
            return type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        static bool IsList(Type type) { return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>); }

        // fills the null serialized fields of a new behaviour of the game (before its Awake)
        internal static void Fill(MonoBehaviour mb)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly) continue;   // the engine's own parts set their own defaults
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (!Serialized(f)) continue;
                    object value = f.GetValue(mb);
                    if (value == null) value = ForField(f.FieldType, f.Name, mb);
                    else if (f.FieldType.IsValueType && IsPlain(f.FieldType)) FillPlain(value, 1);
                    else continue;
                    if (value != null) f.SetValue(mb, value);
                }
            }
        }

        // The scene's arrays and lists of objects are not here either: an art table (Sprite[], AudioClip[]…) holds
        // ArtCount blank assets, as many as the largest table the scripts index (a sound per SoundManager.SOUND);
        // an array or list of scene objects holds SceneCount placeholders of its own (one per stage, the most the
        // scene's object lists hold).
        const int ArtCount = 64, SceneCount = 5;

        static object Elements(Type type, string name, MonoBehaviour owner)
        {
            Type e = type.IsArray ? type.GetElementType() : IsList(type) ? type.GetGenericArguments()[0] : null;
            if (e == null || !typeof(Object).IsAssignableFrom(e) || e.IsAbstract) return null;
            bool scene = e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e);
            if (scene && e != typeof(GameObject) && !Concrete(e)) return null;
            int count = scene ? SceneCount : ArtCount;
            Array items = Array.CreateInstance(e, count);
            for (int i = 0; i < count; i++)
            {
                string n = name + i;
                items.SetValue(scene ? Own(e, n, owner) : Blank(e, n), i);
            }
            return type.IsArray ? items : Activator.CreateInstance(type, items);
        }

        static object ForField(Type type, string name, MonoBehaviour owner)
        {
            object plain = Elements(type, name, owner) ?? Empty(type, 0);
            if (plain != null) return plain;
            if (type == typeof(GameObject)) return Own(type, name, owner);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (!Concrete(type)) return null;
                if (typeof(Transform).IsAssignableFrom(type)) return Own(type, name, owner);   // a transform of its own, never another object's
                // a game component reuses the scene's object of that type; an engine part (Text, Image…) and a widget
                // that takes pointer events (each button of a scene is its own object) are the field's own, and so is
                // the game's list scroller (XScrollManager: each list view has its own scroll view and rows)
                if (type.Assembly != typeof(Object).Assembly && !typeof(EventSystems.IEventSystemHandler).IsAssignableFrom(type)
                    && type.Name != "XScrollManager")
                    foreach (Component c in Engine.FindComponents(type, true))
                        if (c.GetType() == type) return c;
                return Own(type, name, owner);
            }
            if (typeof(Object).IsAssignableFrom(type)) return Blank(type, name);
            return null;
        }

        // a placeholder of the field's (or element's) own: a blank scene object, its transform, or a component added to it
        static object Own(Type type, string name, MonoBehaviour owner)
        {
            GameObject go = Made(owner, NewObject(name));
            return type == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(type) ? (object)go.transform : go.AddComponent(type);
        }

        // placeholders made for an object's fields go with it when it is kept by DontDestroyOnLoad
        static GameObject Made(MonoBehaviour owner, GameObject go)
        {
            GameObject root = owner.transform.root.gameObject;
            root.made.Add(go);
            if (root.keepOnLoad) Keep(go);
            return go;
        }

        internal static void Keep(GameObject root)
        {
            if (root.keepOnLoad && root.made.Count == 0) return;
            root.keepOnLoad = true;
            GameObject[] made = root.made.ToArray();
            root.made.Clear();
            foreach (GameObject go in made) Keep(go.transform.root.gameObject);
        }

        // a blank asset (Sprite, AudioClip, Material…); null for abstract types
        internal static Object Blank(Type type, string name)
        {
            if (type.IsAbstract) return null;
            try
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException) { return null; }
        }

        // string → "", arrays and lists → empty, plain serializable classes → a new instance (filled likewise)
        static object Empty(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (IsList(type)) return Activator.CreateInstance(type);
            if (!type.IsValueType && IsPlain(type) && depth < MaxDepth)
            {
                object o = Activator.CreateInstance(type, true);
                FillPlain(o, depth + 1);
                return o;
            }
            return null;
        }

        static void FillPlain(object o, int depth)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = o.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (!Serialized(f)) continue;
                    object value = f.GetValue(o);
                    if (value == null) value = Empty(f.FieldType, depth);
                    else if (f.FieldType.IsValueType && IsPlain(f.FieldType) && depth < MaxDepth) FillPlain(value, depth + 1);
                    else continue;
                    if (value != null) f.SetValue(o, value);
                }
        }
    }
}
