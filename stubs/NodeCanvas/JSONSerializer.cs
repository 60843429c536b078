// Replacement for NodeCanvas (ParadoxNotion.Serialization): JSONSerializer - JSON of the fields Unity serializes (public or [SerializeField]), over Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace ParadoxNotion.Serialization
{
    /// <summary>
    /// Converts objects to and from JSON through Newtonsoft.Json, using a contract resolver that
    /// takes instance fields along the base-type chain that are public or marked SerializeField,
    /// skipping NonSerialized ones.
    /// </summary>
    public static class JSONSerializer
    {
        class UnityFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new UnityFields() };

        /// <summary>The instance's JSON as the given type; indented when pretty.</summary>
        public static string Serialize(Type type, object instance, bool pretty = false)
        {
            return JsonConvert.SerializeObject(instance, type, pretty ? Formatting.Indented : Formatting.None, settings);
        }

        /// <summary>A new T from the JSON; default(T) for an empty string.</summary>
        public static T Deserialize<T>(string serializedState)
        {
            return JsonConvert.DeserializeObject<T>(serializedState, settings);
        }
    }
}
