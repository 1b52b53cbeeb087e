// Stand-in for the Unity engine: Instantiate. Clones a GameObject hierarchy with its components: serialized
// fields are copied (engine parts: all their fields), references to objects inside the cloned hierarchy
// point to the clones, and the clones get Awake/OnEnable as Unity gives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)source == null) return CloneAsset(original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            Transform from = source.tr, to = root.tr;
            if ((object)parent == null || worldPositionStays)
            {
                if ((object)parent != null) { to.parentTr = parent; parent.children.Add(to); }
                to.position = from.position;
                to.eulerAngles = from.eulerAngles;
                if ((object)parent == null) to.localScale = from.lossyScale;
            }
            else { to.parentTr = parent; parent.children.Add(to); }

            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            foreach (KeyValuePair<object, object> pair in map)
                if (pair.Value is MonoBehaviour mb) Placeholders.Fill(mb);
            Engine.Refresh(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject g, Dictionary<object, object> map)
        {
            GameObject c = new GameObject(g.name, g.tr is RectTransform, false);
            c.active = g.active;
            c.tag = g.tag;
            c.layer = g.layer;
            c.placeholder = g.placeholder;
            map[g] = c;
            map[g.tr] = c.tr;
            c.tr.localPosition = g.tr.localPosition;
            c.tr.localEulerAngles = g.tr.localEulerAngles;
            c.tr.localScale = g.tr.localScale;
            if (g.tr is RectTransform a && c.tr is RectTransform b)
            {
                b.anchorMin = a.anchorMin;
                b.anchorMax = a.anchorMax;
                b.pivot = a.pivot;
                b.sizeDelta = a.sizeDelta;
            }
            foreach (Component comp in g.components)
            {
                if (comp is Transform || comp.destroyed) continue;
                Component k;
                try { k = (Component)Activator.CreateInstance(comp.GetType(), true); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); continue; }
                if (comp is Behaviour cb) ((Behaviour)k).isEnabled = cb.isEnabled;
                c.Attach(k);
                map[comp] = k;
            }
            foreach (Transform child in g.tr.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map);
                cc.tr.parentTr = c.tr;
                c.tr.children.Add(cc.tr);
            }
            return c;
        }

        static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, null, 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        // the engine's own parts copy every field; the game's types copy what Unity serializes
        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (engine ? f.IsInitOnly : !Placeholders.Serialized(f) || !Serializable(f.FieldType)) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map, depth));
                }
            }
        }

        static bool Serializable(Type type)
        {
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || Placeholders.IsPlain(type);
        }

        static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o)
            {
                object clone;
                return map != null && map.TryGetValue(o, out clone) ? clone : o;
            }
            // A list or array is judged by its element type, so a list of lists or a jagged array
            // counts as copyable here, and any value type passes. Unity, unlike this stub,
            // serializes neither nested lists nor jagged arrays, nor a game struct without
            // [Serializable].
            if (depth >= MaxDepth) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(Copy(item, map, depth + 1));
                return copy;
            }
            if (Placeholders.IsPlain(type))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }
    }
}
