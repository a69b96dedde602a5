// Stand-in for the Unity engine (UnityEngine), not the product: JsonUtility with Unity's field rules, through Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static JsonSerializerSettings s_settings;

        internal static JsonSerializerSettings Settings
        {
            get
            {
                if (s_settings == null)
                    s_settings = UnityJson.Settings(new ObjectReferenceConverter());
                return s_settings;
            }
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null)
                return "";
            var serializer = JsonSerializer.Create(Settings);
            var writer = new StringWriter();
            using (var json = new JsonTextWriter(writer))
            {
                json.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                json.Indentation = 4;
                // Because the settings' converter claims every engine object, passing a
                // MonoBehaviour or ScriptableObject itself to ToJson writes only {"instanceID":
                // id} here, unlike Unity, which writes that object's serialized fields.
                serializer.Serialize(json, obj, obj.GetType());
            }
            return writer.ToString();
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json))
                return null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = Engine.CreateInstance(type);
            // Malformed JSON throws a Newtonsoft.Json exception here, where Unity's FromJson
            // throws an ArgumentException.
            JsonConvert.PopulateObject(json, obj, Settings);
            return obj;
        }

        /// <summary>A field holding an engine object is written as its instance id, as Unity does; it reads back as null.</summary>
        private sealed class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartObject();
                writer.WritePropertyName("instanceID");
                writer.WriteValue(value is Object obj && obj ? obj.GetInstanceID() : 0);
                writer.WriteEndObject();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                reader.Skip();
                return null;
            }
        }
    }

    /// <summary>Newtonsoft settings that follow Unity's serialization: the serialized fields only, made without constructors if need be.</summary>
    internal static class UnityJson
    {
        public static JsonSerializerSettings Settings(JsonConverter objectReferences)
        {
            var settings = new JsonSerializerSettings
            {
                ContractResolver = new FieldsResolver(),
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                MissingMemberHandling = MissingMemberHandling.Ignore,
                ReferenceLoopHandling = ReferenceLoopHandling.Serialize,
                FloatParseHandling = FloatParseHandling.Double,
            };
            settings.Converters.Add(objectReferences);
            return settings;
        }

        private sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return FieldRules.Fields(objectType).ConvertAll(f => (MemberInfo)f);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => Engine.CreateInstance(objectType);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                // Serializable classes and structs are objects made of their fields, even when they are enumerable.
                if (!objectType.IsPrimitive && objectType != typeof(string) && !objectType.IsArray && !objectType.IsEnum
                    && !(objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(List<>))
                    && Nullable.GetUnderlyingType(objectType) == null
                    && !typeof(Object).IsAssignableFrom(objectType)
                    && (objectType.IsDefined(typeof(SerializableAttribute), false) || FieldRules.IsEngineType(objectType))
                    && !objectType.Assembly.GetName().Name.StartsWith("System"))
                    return CreateObjectContract(objectType);
                return base.CreateContract(objectType);
            }
        }
    }
}
