// Stand-in for the Unity engine: JsonUtility, with Unity's serialization rules, handing the JSON text work to
// Newtonsoft.Json. Rules: only fields (public, or non-public with [SerializeField]); no properties, static,
// readonly or [NonSerialized] fields; field types are primitives, strings, enums (as numbers), [Serializable]
// classes and structs, and one-level arrays / List<T> of those; everything else (dictionaries, interfaces,
// engine objects, non-[Serializable] classes) is skipped. Writing puts "" for a null string, [] for a null
// array or list and an object of defaults for a null nested object. Reading keeps the initial value of
// fields missing from the JSON, ignores unknown keys and never leaves a nested object field null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Unity's JsonUtility also has FromJsonOverwrite, which fills an existing object in place;
    /// this stub offers only ToJson and FromJson, so every read here makes a new object.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly UnityContractResolver resolver = new UnityContractResolver();

        private static JsonSerializer CreateSerializer()
        {
            return JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = resolver,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
                TypeNameHandling = TypeNameHandling.None,
                DateParseHandling = DateParseHandling.None,
                Culture = System.Globalization.CultureInfo.InvariantCulture,
            });
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        /// <summary>JSON of the object's serializable fields; pretty printing indents by four spaces. Null gives "".</summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            if (obj is Object && !(obj is MonoBehaviour))
                throw new ArgumentException("JsonUtility.ToJson does not support engine types.");
            var sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture);
            using (var writer = new JsonTextWriter(sw))
            {
                writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                writer.Indentation = 4;
                CreateSerializer().Serialize(writer, obj, obj.GetType());
            }
            return sw.ToString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        /// <summary>A new object of the type filled from the JSON; null or empty text gives null.</summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            if (type == null)
                throw new ArgumentNullException("type");
            if (type.IsAbstract || type.IsSubclassOf(typeof(Object)))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)))
                {
                    object result = CreateSerializer().Deserialize(reader, type);
                    if (result == null)
                        result = UnityContractResolver.CreateInstance(type);
                    return result;
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        /// <summary>Which fields Unity serializes, and the null rules on writing and reading.</summary>
        private sealed class UnityContractResolver : DefaultContractResolver
        {
            private const int MaxDepth = 10;

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            /// <summary>The serialized fields, base class first, each class in declaration order.</summary>
            private static List<FieldInfo> SerializedFields(Type objectType)
            {
                var chain = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                    chain.Insert(0, t);
                var members = new List<FieldInfo>();
                foreach (Type t in chain)
                {
                    var fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .OrderBy(f => f.MetadataToken);
                    foreach (FieldInfo f in fields)
                    {
                        if (IsSerializedField(f))
                            members.Add(f);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                var field = (FieldInfo)member;
                p.PropertyName = field.Name;
                p.Readable = true;
                p.Writable = true;
                p.Ignored = false;
                p.ValueProvider = new UnityValueProvider(field);
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                c.OnDeserializedCallbacks.Add((o, ctx) => FillNullObjects(o, 0));
                return c;
            }

            private static bool IsSerializedField(FieldInfo f)
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute), false))
                    return false;
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                    return false;
                return IsSupportedType(f.FieldType);
            }

            private static bool IsSupportedType(Type t)
            {
                if (IsCollection(t))
                {
                    Type e = ElementType(t);
                    return !IsCollection(e) && IsSupportedType(e);
                }
                return IsLeaf(t) || IsNestedObject(t);
            }

            private static bool IsLeaf(Type t)
            {
                return t == typeof(string) || t.IsEnum || t == typeof(bool) || t == typeof(char)
                    || t == typeof(byte) || t == typeof(sbyte) || t == typeof(short) || t == typeof(ushort)
                    || t == typeof(int) || t == typeof(uint) || t == typeof(long) || t == typeof(ulong)
                    || t == typeof(float) || t == typeof(double);
            }

            /// <summary>A [Serializable] class or struct of the project (not an engine object, delegate or collection).</summary>
            internal static bool IsNestedObject(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t.IsInterface || t.IsAbstract || t.IsPointer || t == typeof(string))
                    return false;
                if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || IsCollection(t))
                    return false;
                if (Nullable.GetUnderlyingType(t) != null || t.Namespace == "System" || (t.Namespace != null && t.Namespace.StartsWith("System.", StringComparison.Ordinal)))
                    return false;
                return t.IsDefined(typeof(SerializableAttribute), false);
            }

            private static bool IsCollection(Type t)
            {
                return (t.IsArray && t.GetArrayRank() == 1) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
            }

            private static Type ElementType(Type t)
            {
                return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            }

            internal static object CreateInstance(Type t)
            {
                if (t.IsValueType)
                    return Activator.CreateInstance(t);
                ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
            }

            /// <summary>Unity leaves no serialized nested object null after reading: make one of defaults.</summary>
            private static void FillNullObjects(object o, int depth)
            {
                if (o == null || depth >= MaxDepth)
                    return;
                foreach (FieldInfo f in SerializedFields(o.GetType()))
                {
                    if (f.FieldType.IsValueType || !IsNestedObject(f.FieldType) || f.GetValue(o) != null)
                        continue;
                    object child = CreateInstance(f.FieldType);
                    f.SetValue(o, child);
                    FillNullObjects(child, depth + 1);
                }
            }

            /// <summary>Reads and writes a field; on writing, nulls become "", [] or an object of defaults.</summary>
            private sealed class UnityValueProvider : IValueProvider
            {
                private readonly FieldInfo field;

                public UnityValueProvider(FieldInfo field)
                {
                    this.field = field;
                }

                public object GetValue(object target)
                {
                    object v = field.GetValue(target);
                    if (v != null)
                        return v;
                    Type t = field.FieldType;
                    if (t == typeof(string))
                        return "";
                    if (t.IsArray)
                        return Array.CreateInstance(t.GetElementType(), 0);
                    if (IsCollection(t))
                        return Activator.CreateInstance(t);
                    return CreateInstance(t);
                }

                public void SetValue(object target, object value)
                {
                    field.SetValue(target, value);
                }
            }
        }
    }
}
