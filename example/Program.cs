// Plays the engine's part: builds the Menu and Game scenes in code, feeds typed input, runs frames
// and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        while (!Application.quit && Console.ReadLine() is string line)
        {
            Command(line);
            Print();
        }
    }

    public static void Start()
    {
        Engine.build = Build;
        SceneManager.LoadScene("Menu");
        Engine.Frame();
    }

    // click NAME, esc, move X Y FRAMES, wait FRAMES.
    public static void Command(string line)
    {
        var words = line.Split(' ');
        var frames = 1;
        if (words[0] == "click")
            GameObject.Find(words[1])?.GetComponent<Button>()?.onClick();
        if (words[0] == "esc")
            Input.down = KeyCode.Escape;
        if (words[0] == "move")
        {
            Input.horizontal = float.Parse(words[1]);
            Input.vertical = float.Parse(words[2]);
            frames = int.Parse(words[3]);
        }
        if (words[0] == "wait")
            frames = int.Parse(words[1]);
        for (; frames > 0; frames--)
            Engine.Frame();
        Input.horizontal = Input.vertical = 0;
    }

    static void Print()
    {
        foreach (var o in Engine.scene.Where(o => o.activeSelf))
            Console.WriteLine($"{o.name} ({o.transform.position.x:0.##}, {o.transform.position.y:0.##})" + string.Concat(o.components.Select(c => c switch
            {
                TextMeshProUGUI t => $" \"{t.text}\"" + (t.color == Color.red ? " red" : ""),
                AudioSource a => $" volume {a.volume}",
                Renderer r => $" order {r.sortingOrder}",
                _ => ""
            })));
        Console.WriteLine();
    }

    static void Build(string scene)
    {
        if (scene == "Menu")
        {
            var menu = new GameObject("MenuButtons").AddComponent<MenuButtons>();
            Add<Button>("Play").onClick = menu.Play;
            Add<Button>("Exit").onClick = menu.Exit;
            return;
        }
        var canvas = new GameObject("Canvas");
        Set(canvas.AddComponent<Timer>(), "timer", Add<TextMeshProUGUI>("TimerText"));
        var pause = new GameObject("PausePanel");
        var defeat = new GameObject("DefeatPanel");
        pause.SetActive(false);
        defeat.SetActive(false);
        var buttons = Set(canvas.AddComponent<ButtonManager>(), "PausePanel", pause, "DefeatPanel", defeat);
        Add<Button>("Pause").onClick = buttons.Pause;
        Add<Button>("Continue").onClick = buttons.Continue;
        Add<Button>("Restart").onClick = buttons.Restart;
        Add<Button>("Menu").onClick = buttons.Menu;
        var score = Add<TextMeshProUGUI>("Score");
        score.text = "Счёт:  0";
        Set(new GameObject("GameManager").AddComponent<GameBehavior>(), "Sc", score, "HigSc", Add<TextMeshProUGUI>("Record"),
            "MusicGame", Add<AudioSource>("Music"), "DefeatGame", Add<AudioSource>("DefeatMusic"), "pauseMenu", pause, "DefeatMenu", defeat);

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<Renderer>();
        player.AddComponent<SortSprites>();
        Set(player.AddComponent<Movement>(), "anim", player.AddComponent<Animator>());

        var arrow = new GameObject("Arrow");
        arrow.SetActive(false);
        var bomb = new GameObject("Bomb") { tag = "Bomb" };
        Engine.scene.Remove(bomb);
        bomb.AddComponent<Collider2D>();
        bomb.AddComponent<Renderer>();
        Set(bomb.AddComponent<SortSprites>(), "Static", true);
        Set(bomb.AddComponent<Bomb>(), "Arrow", arrow);
        var spawnpoints = new List<Transform> { Add<Transform>("Spawn1", 3, 0), Add<Transform>("Spawn2", -3, 2), Add<Transform>("Spawn3", 0, -3) };
        Set(new GameObject("BombManager").AddComponent<BombManager>(), "bomb", new[] { bomb }, "spawnpoints", spawnpoints);
    }

    // A new object at x, y with a component of type T.
    static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new()
    {
        var o = new GameObject(name);
        o.transform.position = new Vector2(x, y);
        return o.GetComponent<T>() ?? o.AddComponent<T>();
    }

    // Sets private [SerializeField] fields by name, as the engine's loader does.
    static T Set<T>(T script, params object[] fields)
    {
        for (var i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
        return script;
    }
}
