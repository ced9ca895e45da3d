// Stand-in for the Unity engine: JsonUtility (handing on to Newtonsoft.Json with the engine's rules) and
// Resources (assets are JSON files under Engine.ResourcesRoot/Resources).
//
// JsonUtility rules: public and [SerializeField] fields only (no properties), static/[NonSerialized]/readonly
// fields skipped, enums as numbers, pretty print indented 4 spaces, classes without a parameterless constructor
// are created uninitialized, fields absent from the JSON keep their initial values, lists/arrays are replaced,
// and after loading nested [Serializable] objects, lists, arrays and strings are never null (made empty).
// A field whose type derives from UnityEngine.Object is a JSON string holding the object's name (a blank
// placeholder of the field's type with that name, shared per type and name: Engine.Placeholder), except
// ScriptableObject fields, written inline as a JSON object (an optional "name" key names it). null stays null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        sealed class Resolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
                => new List<MemberInfo>(Serialization.Fields(objectType));

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                p.Ignored = false;
                p.ObjectCreationHandling = ObjectCreationHandling.Replace;
                var t = p.PropertyType;
                if (t == typeof(string) || t.IsArray || Serialization.IsList(t)) p.ValueProvider = new NeverNull(p.ValueProvider, t);
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (!objectType.IsAbstract && !objectType.IsInterface)
                {
                    c.DefaultCreator = () => Serialization.Create(objectType);
                    c.DefaultCreatorNonPublic = false;
                }
                return c;
            }
        }

        // the engine writes a null string, list or array as "" or []
        sealed class NeverNull : IValueProvider
        {
            readonly IValueProvider inner;
            readonly Type type;
            public NeverNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }
            public object GetValue(object target)
                => inner.GetValue(target) ?? (type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
            public void SetValue(object target, object value) => inner.SetValue(target, value);
        }

        sealed class ObjectRef : JsonConverter
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);

            public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) return null;
                if (reader.TokenType == JsonToken.String)
                    return t.IsAbstract ? null : Engine.Placeholder(t, (string)reader.Value);
                var jo = JObject.Load(reader);
                if (t.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(t)) return null; // e.g. {"instanceID":0}
                var so = ScriptableObject.CreateInstance(t);
                Populate(jo, so, serializer);
                return so;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                if (value is ScriptableObject || value is MonoBehaviour) WriteInline(writer, value, serializer);
                else writer.WriteValue(((Object)value).name);
            }
        }

        static void Populate(JObject jo, Object target, JsonSerializer serializer)
        {
            if (jo.TryGetValue("name", out var n) && n.Type == JTokenType.String) target.name = (string)n;
            using (var r = jo.CreateReader()) serializer.Populate(r, target);
            Serialization.FillNulls(target);
        }

        static void WriteInline(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            foreach (var f in Serialization.Fields(value.GetType()))
            {
                writer.WritePropertyName(f.Name);
                var v = f.GetValue(value);
                if (v == null && f.FieldType == typeof(string)) v = "";
                serializer.Serialize(writer, v, f.FieldType);
            }
            writer.WriteEndObject();
        }

        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Converters = { new ObjectRef() },
            DateParseHandling = DateParseHandling.None,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        });

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sw = new StringWriter();
            using (var w = new JsonTextWriter(sw) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4, IndentChar = ' ' })
            {
                if (obj is Object) WriteInline(w, obj, serializer);
                else serializer.Serialize(w, obj, obj.GetType());
            }
            return sw.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        internal static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            object o;
            using (var r = new JsonTextReader(new StringReader(json))) o = serializer.Deserialize(r, type);
            if (o == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            Serialization.FillNulls(o);
            return o;
        }

        internal static void FromJsonOverwrite(string json, object target)
        {
            if (target is Object uo) { Populate(JObject.Parse(json), uo, serializer); return; }
            using (var r = new JsonTextReader(new StringReader(json))) serializer.Populate(r, target);
            Serialization.FillNulls(target);
        }
    }

    // Resources.Load<T>("a/b") reads <Engine.ResourcesRoot>/Resources/a/b.json; the asset's name is "b".
    // ScriptableObjects are filled from the file with JsonUtility's rules; a TextAsset's text is the file's JSON
    // string (or its raw content); any other asset (Sprite, AudioClip...) is a blank object, content ignored.
    // LoadAll<T>(folder) takes every *.json below the folder, sub-folders too, sorted by relative path (ordinal).
    // The same path always gives the same instance (until Engine.Reset).
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void ClearCache() => cache.Clear();

        static string Normalize(string path) => path.Replace('\\', '/').Trim('/');
        static string Folder => Path.Combine(Engine.ResourcesRoot, "Resources");

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        internal static Object Load(string path, Type type)
        {
            path = Normalize(path);
            if (cache.TryGetValue(path, out var o)) return type.IsInstanceOfType(o) ? o : null;
            var file = Path.Combine(Folder, path + ".json");
            if (!File.Exists(file) || type.IsAbstract) return null;
            o = ReadAsset(file, type, Path.GetFileName(path));
            cache[path] = o;
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            path = Normalize(path);
            var dir = Path.Combine(Folder, path);
            var result = new List<T>();
            if (!Directory.Exists(dir)) return result.ToArray();
            var rel = new List<string>();
            foreach (var f in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories))
                rel.Add(Path.GetRelativePath(dir, f).Replace('\\', '/'));
            rel.Sort(StringComparer.Ordinal);
            foreach (var r in rel)
            {
                var assetPath = (path.Length > 0 ? path + "/" : "") + r.Substring(0, r.Length - ".json".Length);
                if (Load(assetPath, typeof(T)) is T t) result.Add(t);
            }
            return result.ToArray();
        }

        static Object ReadAsset(string file, Type type, string name)
        {
            var text = File.ReadAllText(file);
            Object o;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                o = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(text, o);
            }
            else if (type == typeof(TextAsset))
            {
                string s = text;
                try { if (JToken.Parse(text) is JValue v && v.Type == JTokenType.String) s = (string)v; } catch (JsonException) { }
                o = new TextAsset(s);
            }
            else o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }
}
