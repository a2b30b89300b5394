// Stand-in for the Unity engine: only the members src/ calls, plus the frame loop that example/ runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class SerializeField : Attribute
{
}

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original, Vector2 position, Quaternion rotation)
    {
        var copy = (GameObject)original.MemberwiseClone();
        copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
        copy.components.ForEach(c => c.gameObject = copy);
        copy.transform.position = position;
        Engine.scene.Add(copy);
        copy.components.ForEach(c => (c as MonoBehaviour)?.Send("Awake"));
        return copy;
    }

    // Takes effect at the end of the frame.
    public static void Destroy(Object obj) => Engine.destroyed.Add(obj);
}

public class GameObject : Object
{
    public string tag;
    public bool activeSelf = true;
    public List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public Transform transform => GetComponent<Transform>();
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);
    public static GameObject FindWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        (component as MonoBehaviour)?.Send("Awake");
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;

    // Calls the script's method of that name, private ones too, as the engine does.
    internal void Send(string message, params object[] args) =>
        GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
}

public class Transform : Component
{
    public Vector2 position;
}

public class Rigidbody2D : Component
{
    public Vector2 position => transform.position;
    public void MovePosition(Vector2 position) => transform.position = position;
}

// A circle around its object's position.
public class Collider2D : Component
{
    public float radius = 0.5f;
}

public class Animator : Component
{
    public Dictionary<string, float> floats = new();
    public void SetFloat(string name, float value) => floats[name] = value;
}

public class Renderer : Component
{
    public int sortingOrder;
}

public class AudioSource : Component
{
    public float volume;
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public float sqrMagnitude => x * x + y * y;
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
}

public struct Quaternion
{
    public static Quaternion identity;
}

public enum Color { white, red }

public enum KeyCode { None, Escape }

// Holds what the example feeds for the frame; a key is down for one frame.
public static class Input
{
    public static float horizontal, vertical;
    public static KeyCode down;
    public static bool GetKeyDown(KeyCode key) => key == down;
    public static float GetAxisRaw(string axis) => axis == "Horizontal" ? horizontal : vertical;
}

public static class Time
{
    public static float timeScale = 1;
    public static float fixedDeltaTime = 0.02f;
    public static float deltaTime => fixedDeltaTime * timeScale;
}

// Keeps its ints in a file, so they outlive the run.
public static class PlayerPrefs
{
    public static string path = "PlayerPrefs.txt";

    static Dictionary<string, int> Load() => File.Exists(path)
        ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new();

    public static int GetInt(string key) => Load().GetValueOrDefault(key);

    public static void SetInt(string key, int value)
    {
        var prefs = Load();
        prefs[key] = value;
        File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
    }
}

public static class Random
{
    static System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static bool quit;
    public static void Quit() => quit = true;
}

// The engine's loop: the scene, its frames and its trigger pass.
public static class Engine
{
    public static List<GameObject> scene = new();
    public static Action<string> build;
    internal static List<Object> destroyed = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();

    internal static IEnumerable<GameObject> Live() => scene.Where(o => o.activeSelf);
    static List<MonoBehaviour> Scripts() => Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

    static void Send(string message) => Scripts().ForEach(s => s.Send(message));

    public static void Frame()
    {
        foreach (var script in Scripts().Where(s => !s.started))
        {
            script.started = true;
            script.Send("Start");
        }
        if (Time.timeScale > 0)
        {
            Send("FixedUpdate");
            Triggers();
        }
        Send("Update");
        Send("LateUpdate");
        foreach (var obj in destroyed)
        {
            if (obj is Component component)
                component.gameObject.components.Remove(component);
            else
                scene.Remove((GameObject)obj);
        }
        destroyed.Clear();
        Input.down = KeyCode.None;
        if (SceneManager.next >= 0)
        {
            scene.Clear();
            touching.Clear();
            SceneManager.active.buildIndex = SceneManager.next;
            SceneManager.next = -1;
            build(SceneManager.names[SceneManager.active.buildIndex]);
        }
    }

    // Each collider hears of each other one that begins or stops overlapping it.
    static void Triggers()
    {
        var colliders = Live().SelectMany(o => o.components.OfType<Collider2D>()).ToList();
        var now = new HashSet<(Collider2D, Collider2D)>();
        foreach (var a in colliders)
            foreach (var b in colliders)
                if (a != b && (a.transform.position + b.transform.position * -1).sqrMagnitude < (a.radius + b.radius) * (a.radius + b.radius))
                    now.Add((a, b));
        foreach (var (a, b) in now.Except(touching))
            a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send("OnTriggerEnter2D", b));
        foreach (var (a, b) in touching.Except(now))
            a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send("OnTriggerExit2D", b));
        touching = now;
    }
}
