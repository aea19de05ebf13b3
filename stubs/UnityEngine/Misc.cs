// A plain stand-in for the Unity engine, written for this project from what the game calls; not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }

    /// <summary>
    /// Once Play is called, isPlaying stays true in this stub; in Unity it turns false when the
    /// clip ends.
    /// </summary>
    public void Play() => isPlaying = true;
}

public class Animator : Behaviour
{
    private readonly HashSet<string> set = new HashSet<string>();

    public void SetBool(string name, bool value) => _ = value ? set.Add(name) : set.Remove(name);

    public bool GetBool(string name) => set.Contains(name);
}

public class SpriteRenderer : Component
{
    public Color color = new Color(1, 1, 1, 1);
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;

    /// <summary>
    /// The screen size is a fixed 800 by 600 here, while Unity reads the real screen size.
    /// </summary>
    public int pixelWidth = 800, pixelHeight = 600;

    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

    public Vector3 ScreenToWorldPoint(Vector3 p) =>
        transform.position + new Vector3(p.x - pixelWidth / 2f, p.y - pixelHeight / 2f, 0) * (2 * orthographicSize / pixelHeight);
}

public enum TouchPhase { Began }

public struct Touch
{
    public int fingerId;

    public Vector2 position;

    public TouchPhase phase;
}

public static class Input
{
    public static int touchCount => Engine.touch == null ? 0 : 1;

    /// <summary>
    /// The index is ignored here, and with no touch the Value call throws; Unity returns the touch
    /// at the given index.
    /// </summary>
    public static Touch GetTouch(int index) => Engine.touch.Value;
}

public static class Time
{
    public static float timeScale = 1;

    public static float deltaTime { get; internal set; }

    public static float time { get; internal set; }
}

// Keeps its keys in PlayerPrefs.txt beside the program, written on each change.
public static class PlayerPrefs
{
    private static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

    private static readonly Dictionary<string, int> keys = File.Exists(file)
        ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new Dictionary<string, int>();

    public static bool HasKey(string key) => keys.ContainsKey(key);

    public static int GetInt(string key) => keys.GetValueOrDefault(key);

    public static void SetInt(string key, int value)
    {
        keys[key] = value;
        Save();
    }

    public static void DeleteAll()
    {
        keys.Clear();
        Save();
    }

    private static void Save() => File.WriteAllLines(file, keys.Select(k => k.Key + "=" + k.Value));
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
    private static readonly System.Random random = new System.Random();

    public static float Range(float min, float max) => min + random.NextSingle() * (max - min);

    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Application
{
    public static event Action quitting;

    /// <summary>
    /// This stub only raises quitting; Unity's Quit also closes the player.
    /// </summary>
    public static void Quit() => quitting?.Invoke();
}

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName, menuName;
}

public class SerializeField : Attribute
{
}

public class HideInInspector : Attribute
{
}

public class ContextMenu(string itemName) : Attribute
{
}

public class TextAreaAttribute : Attribute
{
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 zero => new Vector2(0, 0);

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);

    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 zero => new Vector3(0, 0, 0);

    public float sqrMagnitude => x * x + y * y + z * z;

    public Vector3 normalized => sqrMagnitude > 1e-10f ? this * (1 / MathF.Sqrt(sqrMagnitude)) : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;

    public static Vector3 operator -(Vector3 a) => a * -1;

    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

// Holds only the angles that the game reads back.
public struct Quaternion
{
    public Vector3 eulerAngles;

    public static Quaternion identity => new Quaternion();
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;

    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}
