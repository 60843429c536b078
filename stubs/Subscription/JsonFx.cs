// Replacement for the JsonFx copy bundled with the Subscription SDK (Subscription.Serialization.JsonFx): working, JsonWriter and JsonReader over Newtonsoft.Json, with JsonFx's members (public fields, public read-write properties), JsonName and JsonIgnore; reading runs the setters.
using System;
using System.Reflection;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using NJ = Newtonsoft.Json;

namespace Subscription.Serialization.JsonFx
{
    /// <summary>The name of the member in JSON.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class JsonNameAttribute : Attribute
    {
        public JsonNameAttribute(string jsonName) { Name = jsonName; }

        public string Name { get; private set; }
    }

    /// <summary>The member is neither written nor read.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class JsonIgnoreAttribute : Attribute { }

    public static class JsonWriter
    {
        /// <summary>Writes the value as compact JSON (enums by name).</summary>
        public static string Serialize(object value) { return NJ.JsonConvert.SerializeObject(value, JsonFxContract.Settings); }
    }

    public static class JsonReader
    {
        /// <summary>Reads the JSON into a new T, calling its setters (a collection member gets a new collection through
        /// its setter, not the getter's one filled); empty text gives default(T).</summary>
        public static T Deserialize<T>(string value)
        {
            if (string.IsNullOrEmpty(value)) return default(T);
            return NJ.JsonConvert.DeserializeObject<T>(value, JsonFxContract.Settings);
        }
    }

    class JsonFxContract : DefaultContractResolver
    {
        internal static readonly NJ.JsonSerializerSettings Settings = new NJ.JsonSerializerSettings
        {
            ContractResolver = new JsonFxContract(),
            ObjectCreationHandling = NJ.ObjectCreationHandling.Replace,
            Converters = { new StringEnumConverter() }
        };

        protected override JsonProperty CreateProperty(MemberInfo member, NJ.MemberSerialization memberSerialization)
        {
            JsonProperty p = base.CreateProperty(member, memberSerialization);
            PropertyInfo property = member as PropertyInfo;
            if (property != null && (property.GetGetMethod() == null || property.GetSetMethod() == null)) p.Ignored = true;
            if (member.IsDefined(typeof(JsonIgnoreAttribute), true)) p.Ignored = true;
            var name = (JsonNameAttribute)Attribute.GetCustomAttribute(member, typeof(JsonNameAttribute), true);
            if (name != null && !string.IsNullOrEmpty(name.Name)) p.PropertyName = name.Name;
            return p;
        }
    }
}
