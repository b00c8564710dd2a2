// Stand-in for the Unity engine: JsonUtility (plain re-implementation on Newtonsoft.Json for running the game's scripts without Unity).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Writes and reads the serialized fields of plain objects: instance fields that are public or
    /// carry [SerializeField] (not [NonSerialized], not readonly); properties never.
    /// </summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new SerializedFieldsResolver(),
            DateParseHandling = DateParseHandling.None,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            Formatting = Formatting.None,
        };

        /// <summary>The object's serialized fields as one line of JSON; "" for null.</summary>
        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            return JsonConvert.SerializeObject(obj, Settings);
        }

        /// <summary>
        /// A new T made by its constructor, with the fields named in the JSON set from it; fields the
        /// JSON leaves out keep their initial values.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default;
            }
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        private sealed class SerializedFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Base class fields first, each class's fields in declaration order.
                var chain = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    chain.Insert(0, t);
                }

                var members = new List<MemberInfo>();
                foreach (Type t in chain)
                {
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    foreach (FieldInfo field in t.GetFields(flags))
                    {
                        if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            continue;
                        }
                        if (field.IsPublic || field.IsDefined(typeof(SerializeFieldAttribute), false))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                Type fieldType = ((FieldInfo)member).FieldType;
                if (fieldType == typeof(string) || IsList(fieldType))
                {
                    // A string or list left null is written empty, as the engine's serializer does.
                    property.ValueProvider = new EmptyInsteadOfNull(property.ValueProvider, fieldType);
                }
                return property;
            }

            private static bool IsList(Type type) =>
                type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
        }

        private sealed class EmptyInsteadOfNull : IValueProvider
        {
            private readonly IValueProvider inner;
            private readonly Type type;

            public EmptyInsteadOfNull(IValueProvider inner, Type type)
            {
                this.inner = inner;
                this.type = type;
            }

            public object GetValue(object target)
            {
                object value = inner.GetValue(target);
                if (value != null)
                {
                    return value;
                }
                if (type == typeof(string))
                {
                    return "";
                }
                if (type.IsArray)
                {
                    return Array.CreateInstance(type.GetElementType(), 0);
                }
                return (IList)Activator.CreateInstance(type);
            }

            public void SetValue(object target, object value) => inner.SetValue(target, value);
        }
    }
}
