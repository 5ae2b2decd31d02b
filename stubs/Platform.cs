// Stand-in for the Unity engine's platform side: screen, input, camera, IMGUI, log, prefs, web, Java bridge (the host engine is not rebuilt here).
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine;

public enum RuntimePlatform
{
    LinuxPlayer,
    WindowsPlayer,
    OSXPlayer,
    IPhonePlayer,
    Android
}

public enum SystemLanguage
{
    English,
    Russian
}

public static class Application
{
    /// <summary>
    /// Fixed to LinuxPlayer unless a caller sets it; in Unity the property is read-only and gives
    /// the platform the player runs on.
    /// </summary>
    public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
}

public static class Screen
{
    public static int width = 1280, height = 720;
}

public struct Touch
{
    public Vector2 position, deltaPosition;
}

public static class Input
{
    public static List<Touch> touches = new List<Touch>();

    public static int touchCount => touches.Count;

    public static Touch GetTouch(int index) => touches[index];
}

public class Camera : Behaviour
{
    public bool orthographic = true;
    public float orthographicSize = 5f, fieldOfView = 60f;

    // Top-down orthographic view: world x/z map to screen x/y around the camera; z is its height above the point.
    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        var c = transform.position;
        // The orthographic flag and field of view are never read, so there is no perspective
        // projection here, unlike Unity when orthographic is false.
        var scale = Screen.height / (2f * orthographicSize);
        return new Vector3(Screen.width / 2f + (p.x - c.x) * scale, Screen.height / 2f + (p.z - c.z) * scale, c.y - p.y);
    }
}

public class Canvas : Behaviour
{
}

public static class Gizmos
{
    public static Color color = Color.white;
    public static List<string> draws = new List<string>();

    public static void DrawSphere(Vector3 center, float radius) => draws.Add("sphere " + center + " " + radius);

    public static void DrawLine(Vector3 from, Vector3 to) => draws.Add("line " + from + " " + to);
}

// IMGUI: each call of a GUI pass records its text as a screen line.
public static class GUI
{
    internal static List<string> s_Lines = new List<string>();
    internal static string s_Click;

    public static void Click(string label) => s_Click = label;

    public static void Box(Rect position, string text) => s_Lines.Add(text);

    public static void Label(Rect position, string text) => s_Lines.Add(text);

    public static void DrawTexture(Rect position, Texture image)
    {
    }

    public static bool Button(Rect position, string text)
    {
        s_Lines.Add("[" + text + "]");
        if (s_Click != text)
            return false;
        s_Click = null;
        return true;
    }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);

    public static void LogWarning(object message) => Console.WriteLine(message);

    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

// Kept in memory only.
public static class PlayerPrefs
{
    static Dictionary<string, object> s_Values = new Dictionary<string, object>();

    static T Get<T>(string key, T defaultValue) => s_Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static void SetInt(string key, int value) => s_Values[key] = value;
    public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
    public static void SetFloat(string key, float value) => s_Values[key] = value;
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static void SetString(string key, string value) => s_Values[key] = value;
    public static bool HasKey(string key) => s_Values.ContainsKey(key);
    public static void DeleteKey(string key) => s_Values.Remove(key);
    public static void DeleteAll() => s_Values.Clear();

    public static void Save()
    {
    }
}

// A real GET through a new HttpClient; it ends on a worker thread while coroutines poll isDone.
public class WWW
{
    public volatile bool isDone;
    public string error, text;

    public WWW(string url)
    {
        Get(url);
    }

    async void Get(string url)
    {
        try
        {
            using (var client = new HttpClient())
                text = await client.GetStringAsync(url);
        }
        catch (Exception e)
        {
            error = e.Message;
        }
        isDone = true;
    }
}

// Calls are only logged.
public class AndroidJavaObject
{
    string m_ClassName;

    public AndroidJavaObject(string className, params object[] args)
    {
        m_ClassName = className;
    }

    public void Call(string methodName, params object[] args) => Debug.Log("AndroidJavaObject " + m_ClassName + "." + methodName);

    public T Call<T>(string methodName, params object[] args)
    {
        Call(methodName, args);
        return default;
    }

    public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(m_ClassName + "." + fieldName) : default;
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className)
    {
    }
}
