// Stand-in for the Unity engine: Time, PlayerPrefs, Debug, Screen, Input, Application and inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Time
{
    static float scale = 1;

    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static float realtimeSinceStartup { get; internal set; }
    public static int frameCount { get; internal set; }
    public static float fixedDeltaTime { get; set; } = 0.02f;

    public static float timeScale
    {
        get { return scale; }
        set { scale = Math.Max(0, value); }
    }

    internal static void Reset()
    {
        time = deltaTime = realtimeSinceStartup = 0;
        frameCount = 0;
        fixedDeltaTime = 0.02f;
        scale = 1;
    }

    internal static void Advance(float dt)
    {
        deltaTime = dt * scale;
        time += deltaTime;
        realtimeSinceStartup += dt;
        frameCount++;
    }
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, object> values = new();

    static T Get<T>(string key, T defaultValue)
    {
        object v;
        return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
    }

    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
    public static void SetInt(string key, int value) { values[key] = value; }
    public static void SetFloat(string key, float value) { values[key] = value; }
    public static bool HasKey(string key) => values.ContainsKey(key);
    public static void DeleteAll() { values.Clear(); }
    /// <summary>
    /// Values live only in memory and Save writes nothing, so they are lost when the process ends;
    /// Unity keeps them between runs.
    /// </summary>
    public static void Save() { }
}

public static class Debug
{
    public static List<string> messages = new();

    static void Add(string line) { messages.Add(line); }

    static string Text(object message) => message == null ? "Null" : message.ToString();

    /// <summary>
    /// Messages go only into the messages list, with a level prefix, and not to a console or log
    /// file as in Unity; the overloads ignore their context object.
    /// </summary>
    public static void Log(object message) { Add("Log: " + Text(message)); }
    public static void LogError(object message) { Add("Error: " + Text(message)); }
    public static void LogError(object message, Object context) { LogError(message); }
    public static void LogException(Exception exception) { Add("Exception: " + exception.GetType().Name + ": " + exception.Message); }
    public static void LogException(Exception exception, Object context) { LogException(exception); }
}

public static class Screen
{
    /// <summary>
    /// These sizes are fixed here, whereas Unity reports the current screen or window resolution.
    /// </summary>
    public static int width = 1280;
    public static int height = 720;
}

public static class Input
{
    static readonly Dictionary<string, float> axes = new();
    static readonly HashSet<int> pressed = new(), down = new();

    public static Vector3 mousePosition;

    public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

    public static float GetAxis(string axisName)
    {
        float v;
        return axes.TryGetValue(axisName, out v) ? v : 0;
    }

    // The press shows as GetMouseButtonDown during the next Step only.
    public static void PressMouseButton(int button) { pressed.Add(button); }
    public static bool GetMouseButtonDown(int button) => down.Contains(button);

    internal static void BeginFrame()
    {
        down.UnionWith(pressed);
        pressed.Clear();
    }

    internal static void EndFrame() { down.Clear(); }

    internal static void Reset()
    {
        axes.Clear();
        pressed.Clear();
        down.Clear();
        mousePosition = Vector3.zero;
    }
}

public static class Application
{
    public static string bundleIdentifier = "com.company.game";
    public static List<string> openedURLs = new();

    public static int loadedLevel => Engine.activeScene;

    /// <summary>
    /// The URL is only recorded; Unity hands it to the system to open.
    /// </summary>
    public static void OpenURL(string url) { openedURLs.Add(url); }
}

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public abstract class PropertyAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute { }

[AttributeUsage(AttributeTargets.Field)]
public sealed class HideInInspector : Attribute { }

public class HeaderAttribute : PropertyAttribute
{
    public HeaderAttribute(string header) { }
}

public sealed class RangeAttribute : PropertyAttribute
{
    public RangeAttribute(float min, float max) { }
}
