// A plain stand-in for the Unity engine: what src/ and example/ call, and a frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class SerializeField : Attribute { }
public class ScriptableObject { }
public class Texture2D { }
public enum KeyCode { Space, Q, LeftArrow, RightArrow }

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(float d, Vector3 a) => new(d * a.x, d * a.y, d * a.z);
    /// <summary>
    /// Unlike Unity, t is not clamped to 0..1, so t = 2 overshoots past b.
    /// </summary>
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + t * (b + -1 * a);
}

public struct Quaternion { public static Quaternion identity; }

public record struct Color(float r, float g, float b, float a = 1)
{
    public static Color black => new(0, 0, 0);
    public static Color operator +(Color p, Color q) => new(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a);
    public static Color Lerp(Color p, Color q, float t) => new(Mathf.Lerp(p.r, q.r, t), Mathf.Lerp(p.g, q.g, t), Mathf.Lerp(p.b, q.b, t), Mathf.Lerp(p.a, q.a, t));
}

/// <summary>
/// Unclamped here, and Color.Lerp uses it, while Unity's Mathf.Lerp clamps t to 0..1.
/// </summary>
public static class Mathf { public static float Lerp(float a, float b, float t) => a + (b - a) * t; }

/// <summary>
/// NextSingle stays below 1, so max is never returned, whereas Unity's float Range can return max.
/// </summary>
public static class Random { public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min); }

public static class Time { public static float time, timeScale = 1, fixedDeltaTime = 0.02f; }

public class WaitForSeconds(float seconds) { public readonly float seconds = seconds; }

public static class Input
{
    internal static KeyCode[] held = [], down = [];
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    /// <summary>
    /// The axis name is ignored and the value jumps straight to -1, 0 or 1, without Unity's
    /// smoothing.
    /// </summary>
    public static float GetAxis(string axisName) => (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
}

public static class Application { public static bool quitCalled; public static void Quit() => quitCalled = true; }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public class GameObject
{
    public string tag;
    public bool activeSelf = true;
    public readonly List<Component> components = new();
    public GameObject() { AddComponent<Transform>(); Engine.Objects.Add(this); }
    public Transform transform => GetComponent<Transform>();
    /// <summary>
    /// Only sets the flag, so Frame still moves, collides and updates inactive objects, unlike
    /// Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() { components.Add(new T { gameObject = this }); return (T)components[^1]; }
}

public class Component
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    /// <summary>
    /// Rotation is ignored here, unlike Unity.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject { tag = original.tag };
        copy.components.Clear();
        copy.components.AddRange(original.components.Select(c => (Component)c.MemberwiseClone()));
        copy.components.ForEach(c => c.gameObject = copy);
        copy.transform.position = position;
        return copy;
    }
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(string methodName) => Engine.Run((IEnumerator)Engine.Call(this, methodName));
}

public class Transform : Component
{
    public Vector3 position, eulerAngles, localScale = new(1, 1, 1);
    public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
    public Vector3 right => new(MathF.Cos(eulerAngles.z * MathF.PI / 180), MathF.Sin(eulerAngles.z * MathF.PI / 180), 0);
}

public class RectTransform : Transform { public Vector3 anchoredPosition; }

public class Rigidbody : Component
{
    public float mass = 1, drag;
    public bool useGravity = true;
    public Vector3 velocity;
    public void AddForce(Vector3 force) => velocity += Time.fixedDeltaTime / mass * force;
}

public struct Material { public Color color; } // each renderer's own
public class MeshRenderer : Component { public Material material; }
public class Camera : Component { public float orthographicSize; }
public class Collision { public GameObject gameObject; }

public class AudioSource : Component { public float volume; public bool isPlaying; public void Play() => isPlaying = true; }
public class ParticleSystem : Component { public bool isPlaying; public void Play() => isPlaying = true; public void Stop() => isPlaying = false; }

public static class Engine
{
    public static readonly Dictionary<string, Action> Scenes = new();
    public static readonly List<GameObject> Objects = new();
    static readonly List<(IEnumerator routine, float wake)> coroutines = new();
    static readonly HashSet<(Rigidbody, Rigidbody)> touching = new();
    internal static string sceneToLoad;

    public static void Load(string name)
    {
        Objects.Clear();
        coroutines.Clear();
        Scenes[name]();
    }

    internal static object Call(MonoBehaviour script, string name, params object[] args) =>
        script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);

    internal static void Run(IEnumerator routine)
    {
        if (routine.MoveNext()) coroutines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    /// <summary>
    /// Unlike Unity's fixed physics step, each body moves once per frame by timeScale/60, and
    /// contact is a circle test on x and y using localScale.x as diameter.
    /// </summary>
    public static void Frame(params KeyCode[] keys)
    {
        Input.down = keys.Except(Input.held).ToArray();
        Input.held = keys;
        float dt = Time.timeScale / 60;
        Time.time += dt;
        var components = Objects.SelectMany(o => o.components).ToList();
        var bodies = components.OfType<Rigidbody>().ToList();
        foreach (var body in bodies)
        {
            if (body.useGravity) body.velocity.y -= 9.81f * dt;
            body.velocity = 1 / (1 + body.drag * dt) * body.velocity;
            body.transform.position += dt * body.velocity;
        }
        foreach (var a in bodies)
            foreach (var b in bodies)
            {
                var apart = a.transform.position + -1 * b.transform.position;
                if (a == b || float.Hypot(apart.x, apart.y) >= (a.transform.localScale.x + b.transform.localScale.x) / 2) touching.Remove((a, b));
                else if (touching.Add((a, b)))
                    foreach (var script in a.gameObject.components.OfType<MonoBehaviour>()) Call(script, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
            }
        var scripts = components.OfType<MonoBehaviour>();
        foreach (var script in scripts.Where(s => !s.started))
        {
            script.started = true;
            if (Call(script, "Start") is IEnumerator routine) Run(routine);
        }
        foreach (var script in scripts) Call(script, "Update");
        var due = coroutines.Where(c => c.wake <= Time.time).ToList();
        coroutines.RemoveAll(due.Contains);
        due.ForEach(c => Run(c.routine));
        if (sceneToLoad != null) Load(sceneToLoad);
        sceneToLoad = null;
    }
}
