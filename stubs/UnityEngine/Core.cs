// Stand-in for the Unity engine (UnityEngine): time, logging, PlayerPrefs (saved in the
// PLAYER_DATA folder), input fed by the start, coroutine yields, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledTime, realtimeSinceStartup, timeSinceLevelLoad;
        public static float timeScale = 1f;
        public static int frameCount;
        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            // timeSinceLevelLoad only grows here, because no scene load resets it; Unity restarts
            // it from zero when a scene loads.
            time += deltaTime; unscaledTime += dt; realtimeSinceStartup += dt; timeSinceLevelLoad += deltaTime;
            frameCount++;
        }
    }

    public static class Debug
    {
        static void Print(string prefix, object message)
        {
            // Line breaks become spaces here, so each message stays on one console line; Unity
            // keeps a multiline message intact.
            string text = (prefix + (message == null ? "Null" : message.ToString())).Replace("\r", "").Replace("\n", " ");
            lock (typeof(Debug)) Console.Out.WriteLine(text);
        }
        public static void Log(object message) { Print("", message); }
        /// <summary>
        /// This stub ignores the context object; Unity uses it to point at that object in the
        /// editor's console.
        /// </summary>
        public static void Log(object message, Object context) { Print("", message); }
        public static void LogWarning(object message) { Print("Warning: ", message); }
        public static void LogError(object message) { Print("Error: ", message); }
        public static void LogException(Exception e)
        {
            // Only the exception's first stack frame is printed, where Unity logs the whole stack
            // trace.
            string where = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
            Print("Exception: ", e.GetType().Name + ": " + e.Message + " " + where);
        }
    }

    public static class PlayerPrefs
    {
        static JsonObject ints, floats, strings;
        static string FilePath { get { return Path.Combine(EngineLoop.DataFolder, "prefs.json"); } }

        static void Load()
        {
            if (ints != null) return;
            JsonObject all = null;
            if (File.Exists(FilePath)) all = JsonNode.Parse(File.ReadAllText(FilePath)) as JsonObject;
            ints = all?["int"] as JsonObject ?? new JsonObject();
            floats = all?["float"] as JsonObject ?? new JsonObject();
            strings = all?["string"] as JsonObject ?? new JsonObject();
        }
        public static void Save()
        {
            Load();
            var all = new JsonObject { ["int"] = ints.DeepClone(), ["float"] = floats.DeepClone(), ["string"] = strings.DeepClone() };
            File.WriteAllText(FilePath, all.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
        static void Set(JsonObject table, string key, JsonNode value)
        {
            Load();
            ints.Remove(key); floats.Remove(key); strings.Remove(key);
            table[key] = value;
            // Each Set writes the file at once; Unity keeps changes in memory until Save or a
            // normal quit.
            Save();
        }
        public static void SetInt(string key, int value) { Load(); Set(ints, key, value); }
        public static void SetFloat(string key, float value) { Load(); Set(floats, key, value); }
        public static void SetString(string key, string value) { Load(); Set(strings, key, value); }
        public static int GetInt(string key, int defaultValue) { Load(); return ints[key] != null ? ints[key].GetValue<int>() : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { Load(); return floats[key] != null ? floats[key].GetValue<float>() : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { Load(); return strings[key] != null ? strings[key].GetValue<string>() : defaultValue; }
        public static bool HasKey(string key) { Load(); return ints.ContainsKey(key) || floats.ContainsKey(key) || strings.ContainsKey(key); }
        public static void DeleteKey(string key) { Load(); if (HasKey(key)) { ints.Remove(key); floats.Remove(key); strings.Remove(key); Save(); } }
        public static void DeleteAll() { Load(); ints.Clear(); floats.Clear(); strings.Clear(); Save(); }
    }

    public enum KeyCode
    {
        Escape = 27,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        C = 99, H = 104, J = 106, S = 115, X = 120, Z = 122,
        UpArrow = 273, DownArrow
    }

    /// <summary>Input as the start feeds it: the pointer, its target, keys pressed this frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>The object under the pointer: what a ray from the camera hits.</summary>
        public static GameObject pointerTarget;
        static bool mouseHeld, mouseDown, mouseUp;
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();

        public static void PressMouse() { mouseHeld = true; mouseDown = true; }
        public static void ReleaseMouse() { mouseHeld = false; mouseUp = true; }
        public static void PressKey(KeyCode k) { keysDown.Add(k); keysHeld.Add(k); }
        public static void ReleaseKey(KeyCode k) { keysUp.Add(k); keysHeld.Remove(k); }
        internal static void EndFrame() { mouseDown = false; mouseUp = false; keysDown.Clear(); keysUp.Clear(); }
        /// <summary>True on the frame a press begins on this object or on one below it.</summary>
        internal static bool PressedOn(Transform t)
        {
            for (Transform p = mouseDown && pointerTarget != null ? pointerTarget.transform : null; p != null; p = p.parent) if (p == t) return true;
            return false;
        }

        /// <summary>
        /// Only button 0 is known in this stub; Unity also reports the right (1) and middle (2)
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKey(KeyCode k) { return keysHeld.Contains(k); }
        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waiting;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public event Action<AsyncOperation> completed;
        /// <summary>
        /// progress stays 0 until the load ends and then jumps to 1; Unity reports partial progress
        /// while loading.
        /// </summary>
        internal void Complete() { isDone = true; progress = 1f; completed?.Invoke(this); }
    }

    // ---------------- attributes ----------------
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
