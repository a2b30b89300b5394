// Plays the engine's part: builds the scenes, feeds typed input, runs frames and prints the screen.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Runs frames only in response to input: after each command it prints every active object with
    /// its position and any text, red colour, volume or sorting order, then a blank line, until
    /// input ends or Application.Quit has been called.
    /// </summary>
    public static void Main()
    {
        Start();
        while (!Application.quit && Console.ReadLine() is string line)
        {
            Command(line);
            foreach (var o in Engine.Live())
                Console.WriteLine($"{o.name} ({o.transform.position.x:0.##}, {o.transform.position.y:0.##})" + string.Concat(o.components.Select(c => c switch
                {
                    TextMeshProUGUI t => $" \"{t.text}\"" + (t.color == Color.red ? " red" : ""),
                    AudioSource a => " volume " + a.volume,
                    Renderer r => " order " + r.sortingOrder,
                    _ => ""
                })));
            Console.WriteLine();
        }
    }

    /// <summary>
    /// LoadScene only records the wanted index, so the frame run here is what builds the menu, at
    /// its end, through Build.
    /// </summary>
    public static void Start()
    {
        Engine.build = Build;
        SceneManager.LoadScene("Menu");
        Engine.Frame();
    }

    public static void Command(string line)
    {
        var words = line.Split(' ');
        // A move takes its frame count from the fourth word and a wait from the second, so "move 1
        // -1 11" holds both axes for 11 frames; any other command runs one frame.
        var frames = words[0] switch { "move" => int.Parse(words[3]), "wait" => int.Parse(words[1]), _ => 1 };
        if (words[0] == "click")
            GameObject.Find(words[1])?.GetComponent<Button>()?.onClick();
        // Escape lasts one frame, since Engine.Frame clears Input.down after each frame.
        if (words[0] == "esc")
            Input.down = KeyCode.Escape;
        if (words[0] == "move")
            (Input.horizontal, Input.vertical) = (float.Parse(words[1]), float.Parse(words[2]));
        for (; frames > 0; frames--)
            Engine.Frame();
        // Zeroing the axes keeps a move from carrying into later commands.
        Input.horizontal = Input.vertical = 0;
    }

    static void Build(string scene)
    {
        // Any scene name other than Menu builds the game.
        if (scene == "Menu")
        {
            Wire(Add<MenuButtons>("MenuButtons"), "Play", "Exit");
            return;
        }
        var canvas = new GameObject("Canvas");
        var pause = new GameObject("PausePanel");
        var defeat = new GameObject("DefeatPanel");
        var arrow = new GameObject("Arrow");
        // Inactive objects are skipped by Find and get no messages until something activates them.
        pause.activeSelf = defeat.activeSelf = arrow.activeSelf = false;
        Set(canvas.AddComponent<Timer>(), "timer", Add<TextMeshProUGUI>("TimerText"));
        Wire(Set(canvas.AddComponent<ButtonManager>(), "PausePanel", pause, "DefeatPanel", defeat), "Pause", "Continue", "Restart", "Menu");
        var score = Add<TextMeshProUGUI>("Score");
        score.text = "Счёт:  0";
        Set(Add<GameBehavior>("GameManager"), "Sc", score, "HigSc", Add<TextMeshProUGUI>("Record"),
            "MusicGame", Add<AudioSource>("Music"), "DefeatGame", Add<AudioSource>("DefeatMusic"), "pauseMenu", pause, "DefeatMenu", defeat);

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<Renderer>();
        player.AddComponent<SortSprites>();
        Set(player.AddComponent<Movement>(), "anim", player.AddComponent<Animator>());

        var bomb = new GameObject("Bomb") { tag = "Bomb" };
        // Taken out of the scene, the bomb is only a template: it gets no frames, finds or
        // collisions itself.
        Engine.scene.Remove(bomb);
        bomb.AddComponent<Collider2D>();
        bomb.AddComponent<Renderer>();
        Set(bomb.AddComponent<SortSprites>(), "Static", true);
        Set(bomb.AddComponent<Bomb>(), "Arrow", arrow);
        Set(Add<BombManager>("BombManager"), "bomb", new[] { bomb },
            "spawnpoints", new[] { Add<Transform>("Spawn1", 3, 0), Add<Transform>("Spawn2", -3, 2), Add<Transform>("Spawn3", 0, -3) }.ToList());
    }

    static T Add<T>(string name, float x = 0, float y = 0) where T : Component, new()
    {
        var o = new GameObject(name);
        o.transform.position = new Vector2(x, y);
        // Every GameObject already has a Transform, so Add<Transform> reuses it instead of adding
        // a second one.
        return o.GetComponent<T>() ?? o.AddComponent<T>();
    }

    static void Wire(MonoBehaviour script, params string[] methods)
    {
        // A click sends the button's own name as a method to the script; a name the script has no
        // method for does nothing.
        foreach (var method in methods)
            Add<Button>(method).onClick = () => script.Send(method);
    }

    // Sets private [SerializeField] fields by name, as the engine's loader does.
    static T Set<T>(T script, params object[] fields)
    {
        // Fields come as name and value pairs; private fields are looked up on T itself, and an
        // unknown name throws.
        for (var i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
        return script;
    }
}
