// Part of the stand-in for Unity's serialization (Unity engine is not available here): Newtonsoft settings that read
// and write what Unity would serialize — public and [SerializeField] fields (no properties) — and that treat a string
// in a field of a Unity object type as a Resources path (loaded through Resources.Load). Used by JsonUtility and
// Resources.Load of ScriptableObject assets.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

#pragma warning disable SYSLIB0050
namespace UnityEngine
{
    /// <summary>
    /// Sets up Newtonsoft.Json for JsonUtility so that only public and [SerializeField] fields are
    /// used. Constants, readonly fields, [NonSerialized] fields and delegates are skipped, base
    /// classes are walked up to Object, and a field name already taken is dropped. A string in a
    /// Unity object field is loaded through Resources.Load, and a JSON object in a ScriptableObject
    /// field fills a new instance. Unity objects are written back as their name.
    /// </summary>
    internal static class UnityJson
    {
        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new ObjectRefConverter(), new TextConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            NullValueHandling = NullValueHandling.Include,
        };

        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                var seen = new HashSet<string>();
                for (var t = objectType; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) continue;
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (seen.Add(f.Name)) list.Add(f);
                    }
                }
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        /// <summary>A string field skips a value of another shape (an object or array) and stays null, as Unity does.</summary>
        sealed class TextConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => objectType == typeof(string);
            public override bool CanWrite => false;
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.StartObject || reader.TokenType == JsonToken.StartArray) { reader.Skip(); return null; }
                return reader.Value == null ? null : Convert.ToString(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }

        /// <summary>Unity object fields: a JSON string is a Resources path; written back as the object's name.</summary>
        sealed class ObjectRefConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                if (reader.TokenType == JsonToken.String)
                {
                    var path = (string)reader.Value;
                    return string.IsNullOrEmpty(path) ? null : Resources.Load(path, objectType);
                }
                if (typeof(ScriptableObject).IsAssignableFrom(objectType) && reader.TokenType == JsonToken.StartObject)
                {
                    var so = ScriptableObject.CreateInstance(objectType);
                    serializer.Populate(reader, so);
                    return so;
                }
                reader.Skip();
                return null;
            }
            /// <summary>
            /// Unity's JsonUtility writes a reference to a Unity object as its instance ID; this
            /// stub writes the object's name instead, and writes null when the reference is null.
            /// </summary>
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var o = value as Object;
                if (!o) writer.WriteNull(); else writer.WriteValue(o.name);
            }
        }
    }

    /// <summary>Stand-in for UnityEngine.JsonUtility over Newtonsoft (public and [SerializeField] fields).</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var formatting = prettyPrint ? Formatting.Indented : Formatting.None;
            if (!(obj is Object)) return JsonConvert.SerializeObject(obj, formatting, UnityJson.Settings);
            // a MonoBehaviour/ScriptableObject itself: its fields (references inside it are written as names)
            var ser = JsonSerializer.Create(UnityJson.Settings);
            var contract = (JsonObjectContract)ser.ContractResolver.ResolveContract(obj.GetType());
            var jo = new JObject();
            foreach (var p in contract.Properties)
            {
                if (p.Ignored) continue;
                var v = p.ValueProvider.GetValue(obj);
                jo[p.PropertyName] = v == null ? JValue.CreateNull() : JToken.FromObject(v, ser);
            }
            return jo.ToString(formatting);
        }
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(ScriptableObject).IsAssignableFrom(type) || typeof(MonoBehaviour).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + "'.");
            return JsonConvert.DeserializeObject(json, type, UnityJson.Settings);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            JsonConvert.PopulateObject(json, objectToOverwrite, UnityJson.Settings);
        }
    }
}
