// Part of the plain stand-in of the Unity engine: PlayerPrefs, Resources, Application, Screen, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Kept in a JSON file (Path: env PLAYERPREFS_PATH, default "playerprefs.json"), read on first use, written on every change.</summary>
    public static class PlayerPrefs
    {
        private static string _path = DefaultPath();
        private static Dictionary<string, object> _values;

        private static string DefaultPath() => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";

        public static string Path
        {
            get => _path;
            set { _path = value; _values = null; }
        }

        internal static void Reset() => Path = DefaultPath();

        private static Dictionary<string, object> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (!File.Exists(_path)) return _values;
                using var doc = JsonDocument.Parse(File.ReadAllText(_path));
                foreach (var p in doc.RootElement.EnumerateObject())
                {
                    if (p.Value.ValueKind == JsonValueKind.String) _values[p.Name] = p.Value.GetString();
                    else if (p.Value.TryGetInt32(out var i)) _values[p.Name] = i;
                    else _values[p.Name] = p.Value.GetSingle();
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;

        /// <summary>
        /// Every setter rewrites the whole file at once, unlike Unity, which writes PlayerPrefs to
        /// disk only on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (var pair in Values)
                {
                    if (pair.Value is int i) w.WriteNumber(pair.Key, i);
                    else if (pair.Value is float f) w.WriteNumber(pair.Key, f);
                    else w.WriteString(pair.Key, (string)pair.Value);
                }
                w.WriteEndObject();
            }
            var dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(_path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(_path, stream.ToArray());
        }
    }

    /// <summary>Assets under AppContext.BaseDirectory/Resources: a .json or .txt file is a TextAsset, or fills a ScriptableObject.</summary>
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _loaded = new Dictionary<(string, Type), Object>();

        internal static void Reset() => _loaded.Clear();

        /// <summary>
        /// Without a type this stub looks only for a TextAsset, whereas Unity returns the first
        /// asset of any type found at that path.
        /// </summary>
        public static Object Load(string path) => Load(path, typeof(TextAsset));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (_loaded.TryGetValue((path, systemTypeInstance), out var cached) && cached != null) return cached;
            string file = null;
            // Only .json and .txt files are looked for, and .json wins when both exist; Unity also
            // finds other text extensions such as .bytes or .xml, and non-text assets.
            foreach (var ext in new[] { ".json", ".txt" })
            {
                var candidate = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(candidate)) { file = candidate; break; }
            }
            if (file == null) return null;
            var text = File.ReadAllText(file);
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance))
            {
                var so = ScriptableObject.Construct(systemTypeInstance);
                using (var doc = JsonDocument.Parse(text)) JsonFill.Fill(so, doc.RootElement);
                ScriptableObject.Wake(so);
                asset = so;
            }
            else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                asset = new TextAsset(text);
            }
            else
            {
                return null;
            }
            asset.name = System.IO.Path.GetFileName(path);
            _loaded[(path, systemTypeInstance)] = asset;
            return asset;
        }
    }

    /// <summary>Fills serialized fields from JSON the way the engine's JsonUtility reads it.</summary>
    internal static class JsonFill
    {
        internal static void Fill(object target, JsonElement json)
        {
            foreach (var f in Serialization.Fields(target.GetType()))
                if (json.TryGetProperty(f.Name, out var value))
                    f.SetValue(target, Read(value, f.FieldType, f.GetValue(target)));
        }

        private static object Read(JsonElement v, Type type, object current)
        {
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? current : null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type.IsArray)
            {
                var et = type.GetElementType();
                var arr = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (var item in v.EnumerateArray()) arr.SetValue(Read(item, et, et.IsValueType ? Activator.CreateInstance(et) : null), i++);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in v.EnumerateArray()) list.Add(Read(item, et, et.IsValueType ? Activator.CreateInstance(et) : null));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(type)) return current;
            var obj = current ?? Activator.CreateInstance(type, true);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (v.TryGetProperty(f.Name, out var fv)) f.SetValue(obj, Read(fv, f.FieldType, f.GetValue(obj)));
            }
            return obj;
        }
    }

    public static class Application
    {
        private static string DefaultIdentifier() => Environment.GetEnvironmentVariable("APP_IDENTIFIER") ?? "com.example.slingdrift";

        /// <summary>From env APP_IDENTIFIER (default "com.example.slingdrift"); settable for tests.</summary>
        public static string identifier { get; set; } = DefaultIdentifier();
        public static int targetFrameRate { get; set; } = -1;

        internal static void Reset()
        {
            identifier = DefaultIdentifier();
            targetFrameRate = -1;
        }
    }

    /// <summary>The screen size in pixels, set by the host (default 1080 x 1920).</summary>
    public static class Screen
    {
        /// <summary>
        /// A fixed size that only the host changes, while Unity reports the size of the real
        /// display or window.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;

        internal static void Reset()
        {
            width = 1080;
            height = 1920;
        }
    }

    /// <summary>Writes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.Error.WriteLine(format, args);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogErrorFormat(string format, params object[] args) => Console.Error.WriteLine("Error: " + string.Format(format, args));
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }
}
