// Stand-in for Unity's Resources: text assets from the output's Resources folder (src/Resources copied there),
// ScriptableObject assets filled from Resources/<name>.json as Unity fills them from the asset, and the prefabs
// and sprites the host registers (Engine.RegisterPrefab).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The folder the assets are read from; by default Resources beside the program.</summary>
        public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] textExtensions = { ".txt", ".xml", ".csv", ".json", ".bytes" };

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            Object asset = Engine.LoadPrefab(path);
            if (asset != null)
            {
                if (type.IsInstanceOfType(asset)) return asset;
                var go = asset as GameObject;
                return go != null && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            }
            if (type == typeof(Object) && File.Exists(Path.Combine(Folder, path + ".json")))
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.Name == Path.GetFileName(path) && typeof(ScriptableObject).IsAssignableFrom(t)) ?? type;
            string key = type.FullName + ":" + path;
            if (Engine.loadedAssets.TryGetValue(key, out asset)) return asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
            {
                string file = Path.Combine(Folder, path + ".json");
                if (!File.Exists(file)) return null;
                var so = ScriptableObject.CreateInstance(type);
                so.name = Path.GetFileName(path);
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    JsonFill.Fill(so, doc.RootElement);
                asset = so;
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                // Only these five extensions are found as text assets here, while Unity imports
                // more files as TextAsset, such as .html and .yaml.
                string file = textExtensions.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
                if (file == null) return null;
                asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            if (asset != null) Engine.loadedAssets[key] = asset;
            return asset;
        }
        // Inactive objects too, unlike FindObjectsOfType.
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Engine.SceneObjects().SelectMany(g => g.components.Cast<Object>().Prepend(g)).OfType<T>().Where(o => !o.destroyed).ToArray(); }
    }

    /// <summary>Fills an object's serialized fields from JSON, as Unity's serializer fills them from an asset.</summary>
    static class JsonFill
    {
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Marked(f)) yield return f;
        }
        /// <summary>A field Unity serializes: public or [SerializeField], neither readonly nor [NonSerialized].</summary>
        internal static bool Marked(FieldInfo f) { return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)); }
        internal static void Fill(object target, JsonElement json)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JsonElement v;
                if (json.TryGetProperty(f.Name, out v)) f.SetValue(target, Read(v, f.FieldType));
            }
        }
        static object Read(JsonElement v, Type type)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.Number && v.GetInt32() != 0;
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(v.GetDouble(), type);
            // A reference to a Unity object is read here as a Resources path string and loaded
            // through Load. Unity's serialized assets refer to objects by file and local ids
            // instead.
            if (typeof(Object).IsAssignableFrom(type)) return v.ValueKind == JsonValueKind.String ? Resources.Load(v.GetString(), type) : null;
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                var items = v.EnumerateArray().Select(e => Read(e, et)).ToList();
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement e in v.EnumerateArray()) list.Add(Read(e, type.GetGenericArguments()[0]));
                return list;
            }
            object o = Activator.CreateInstance(type);
            if (type.Namespace == "UnityEngine" && type.IsValueType)
            {
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    FieldInfo f = type.GetField(p.Name);
                    if (f != null) f.SetValue(o, Convert.ChangeType(p.Value.GetDouble(), f.FieldType));
                }
                return o;
            }
            Fill(o, v);
            return o;
        }
    }
}
