// Stand-in for the Unity engine: what src/ calls, and the frame loop.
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
        Engine.Scripts(copy).ForEach(s => s.Send("Awake"));
        return copy;
    }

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
    /// <summary>
    /// Unlike Unity, which also calls OnEnable or OnDisable on the object's scripts, this stub only
    /// flips the flag.
    /// </summary>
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
    /// <summary>
    /// The position changes at once here, while Unity's MovePosition moves the body during the next
    /// physics step.
    /// </summary>
    public void MovePosition(Vector2 position) => transform.position = position;
}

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

public record struct Vector2(float x, float y)
{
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

// What the example feeds for the frame.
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

public static class PlayerPrefs
{
    public static string path = "PlayerPrefs";
    public static int GetInt(string key) => File.Exists(path + key) ? int.Parse(File.ReadAllText(path + key)) : 0;
    public static void SetInt(string key, int value) => File.WriteAllText(path + key, value.ToString());
}

public static class Random
{
    public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Application
{
    public static bool quit;
    /// <summary>
    /// Unity ends the player here; this stub only sets a flag, which Program.Main checks before
    /// reading the next line.
    /// </summary>
    public static void Quit() => quit = true;
}

public static class Engine
{
    public static List<GameObject> scene = new();
    public static Action<string> build;
    internal static List<Object> destroyed = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();
    static HashSet<MonoBehaviour> started = new();

    internal static IEnumerable<GameObject> Live() => scene.Where(o => o.activeSelf);
    internal static List<MonoBehaviour> Scripts(GameObject o) => o.components.OfType<MonoBehaviour>().ToList();
    static void Send(string message) => Live().SelectMany(Scripts).ToList().ForEach(s => s.Send(message));

    public static void Frame()
    {
        Live().SelectMany(Scripts).Where(started.Add).ToList().ForEach(s => s.Send("Start"));
        if (Time.timeScale > 0)
        {
            Send("FixedUpdate");
            var colliders = Live().SelectMany(o => o.components.OfType<Collider2D>()).ToList();
            // Every collider is a circle and every overlapping pair sends trigger messages both
            // ways, with or without a Rigidbody2D; Unity uses each collider's shape and needs a
            // rigidbody on one side.
            var now = colliders.SelectMany(a => colliders.Where(b => a != b && MathF.Sqrt((a.transform.position + b.transform.position * -1).sqrMagnitude) < a.radius + b.radius).Select(b => (a, b))).ToHashSet();
            foreach (var (a, b) in now.Except(touching))
                Scripts(a.gameObject).ForEach(s => s.Send("OnTriggerEnter2D", b));
            foreach (var (a, b) in touching.Except(now))
                Scripts(a.gameObject).ForEach(s => s.Send("OnTriggerExit2D", b));
            touching = now;
        }
        Send("Update");
        Send("LateUpdate");
        scene.RemoveAll(destroyed.Contains);
        scene.ForEach(o => o.components.RemoveAll(destroyed.Contains));
        destroyed.Clear();
        Input.down = KeyCode.None;
        if (SceneManager.next < 0)
            return;
        scene.Clear();
        touching.Clear();
        started.Clear();
        SceneManager.active = new(SceneManager.next);
        SceneManager.next = -1;
        build(SceneManager.names[SceneManager.active.buildIndex]);
    }
}
