// Stand-in for the Unity engine (not Unity itself): logging, quitting, input state, the cursor,
// PlayerPrefs kept in a file, JsonUtility on System.Text.Json, and inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Unity writes to its console; here the message, prefixed with "log: " or "error: ", goes
        /// to Engine.log and is dropped when that is null.
        /// </summary>
        public static void Log(object message) => Engine.log?.Invoke("log: " + message);
        public static void LogError(object message) => Engine.log?.Invoke("error: " + message);
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the host ends its run when it sees it.
        /// </summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>
        /// Unity closes the running player; here Quit only raises quitRequested.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    /// <summary>
    /// Only None and F1 exist here; Unity's KeyCode lists every key.
    /// </summary>
    public enum KeyCode
    {
        None,
        F1
    }

    /// <summary>
    /// The host sets the mouse position and presses keys; a press reads as down during the next frame.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static void press(KeyCode key) => down.Add(key);

        internal static void endFrame() => down.Clear();

        internal static void reset()
        {
            down.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static Texture2D texture { get; private set; }

        /// <summary>
        /// hotspot and cursorMode are ignored and only the texture is kept, whereas Unity uses both
        /// to draw the cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    /// <summary>
    /// Values are written to the file at filePath on every change, so they last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string path = "playerprefs.json";

        public static string filePath
        {
            get => path;
            set
            {
                path = value;
                values = null;
            }
        }

        static Dictionary<string, JsonElement> store
        {
            get
            {
                if (values != null) return values;
                values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                    : new Dictionary<string, JsonElement>();
                return values;
            }
        }

        /// <summary>
        /// Unity keeps changes in memory until Save or quit; here every SetInt or SetString
        /// rewrites the whole file at once.
        /// </summary>
        static void set(string key, object value)
        {
            store[key] = JsonSerializer.SerializeToElement(value);
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(folder);
            File.WriteAllText(path, JsonSerializer.Serialize(store));
        }

        public static bool HasKey(string key) => store.ContainsKey(key);

        public static int GetInt(string key) =>
            store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : 0;

        public static string GetString(string key, string defaultValue = "") =>
            store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;

        public static void SetInt(string key, int value) => set(key, value);
        public static void SetString(string key, string value) => set(key, value);

    }

    /// <summary>
    /// Reads public fields, nested serializable classes and arrays; missing ones come back empty
    /// rather than null, as Unity's serializer builds them.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowReadingFromString
        };

        public static T FromJson<T>(string json)
        {
            T result = JsonSerializer.Deserialize<T>(json, options);
            fill(result);
            return result;
        }

        static void fill(object value)
        {
            if (value == null) return;
            if (value is IEnumerable items && !(value is string))
            {
                foreach (object item in items) fill(item);
                return;
            }
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = f.FieldType;
                object current = f.GetValue(value);
                if (current == null)
                {
                    if (type == typeof(string)) current = "";
                    else if (type.IsArray) current = Array.CreateInstance(type.GetElementType(), 0);
                    else if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false)) current = Activator.CreateInstance(type);
                    f.SetValue(value, current);
                }
                if (current != null && !type.IsPrimitive && type != typeof(string)) fill(current);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped; Unity's attribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
