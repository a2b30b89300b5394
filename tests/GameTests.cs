/*
 * Drives the example game with the same typed commands Main reads, then checks the scene's objects
 * and components. The constructor gives every test its own temporary PlayerPrefs file and full
 * time scale, then loads the menu and clicks Play. The click's frame builds the game at its end,
 * and the extra frame sends Start to the new scripts, so each test begins in a running game.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;
using static UnityEngine.GameObject;

// The engine's state is static, so these tests run one at a time.
public class GameTests
{
    public GameTests()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Time.timeScale = 1;
        Program.Start();
        Run("click Play", "wait 1");
    }

    static void Run(params string[] commands) => Array.ForEach(commands, Program.Command);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static Timer Timer => Get<Timer>("Canvas");
    static Transform Player => Get<Transform>("Player");

    // One frame on the bomb, then away from every spawn point.
    static void Collect()
    {
        Player.position = FindWithTag("Bomb").transform.position;
        Run("wait 1");
        // Moving away lets the next frame see the pair leave the trigger.
        Player.position = new(9, 9);
    }

    [Fact]
    public void PlayOpensTheGame() => Assert.NotNull(Find("Canvas"));

    [Fact]
    public void ExitEndsTheRun()
    {
        // Main stops reading once Exit has run, so the second line never reloads the game.
        Console.SetIn(new StringReader("click Exit\nclick Play"));
        Program.Main();
        Assert.NotNull(Find("Play"));
    }

    [Fact]
    public void AxesMoveThePlayerAndSetTheAnimator()
    {
        Run("move 1 -1 11");
        Assert.Equal(-0.8f, Player.position.y, 0.001f);
        Assert.Equal([1f, -1f, 2f], Get<Animator>("Player").floats.Values);
    }

    [Fact]
    public void OneBombAppearsAtASpawnPoint()
    {
        var bomb = Assert.Single(Engine.scene, o => o.tag == "Bomb").transform.position;
        Assert.Contains(Engine.scene, o => o.name.StartsWith("Spawn") && o.transform.position == bomb);
    }

    [Fact]
    public void CollectingScoresAddsTimeAndBringsTheNextBomb()
    {
        Collect();
        Run("wait 1");
        Assert.Equal("Счёт:  100", Get<TextMeshProUGUI>("Score").text);
        Assert.Equal(65, Timer.Seconds);
        Assert.NotNull(FindWithTag("Bomb"));
    }

    [Fact]
    public void ArrowShowsWhileThePlayerIsInTheTrigger()
    {
        Collect();
        Assert.NotNull(Find("Arrow"));
        Run("wait 1");
        Assert.Null(Find("Arrow"));
    }

    [Fact]
    public void TimerCountsDownTurnsRedAndStopsAtZero()
    {
        // At 0.02 seconds a frame, 50 frames are one second, taking 60 to 59; from 6 seconds, 60
        // plus 244 frames are 6.08 seconds, just past zero, after which Canvas no longer has a
        // Timer.
        Run("wait 50");
        Assert.Equal(59, Timer.Seconds);
        Timer.Seconds = 6;
        Run("wait 60");
        Assert.Equal(Color.red, Get<TextMeshProUGUI>("TimerText").color);
        Run("wait 244");
        Assert.Null(Timer);
    }

    [Fact]
    public void AtZeroTheDefeatPanelShowsAndTheGameFreezes()
    {
        Timer.Seconds = 1;
        // After defeat, the test expects ten frames of movement to leave x at 0.
        Run("wait 60", "move 1 0 10");
        Assert.NotNull(Find("DefeatPanel"));
        Assert.Equal(0, Player.position.x);
    }

    [Fact]
    public void EscapeAndTheButtonsPauseAndContinue()
    {
        // A paused timer keeps 60 through 1.2 seconds of frames.
        Run("esc", "wait 60");
        Assert.NotNull(Find("PausePanel"));
        Assert.Equal(60, Timer.Seconds);
        // After esc, Pause and Continue, the 60 frames of 1.2 seconds count again, taking 60 to
        // 59.
        Run("esc", "click Pause", "click Continue", "wait 60");
        Assert.Null(Find("PausePanel"));
        Assert.Equal(59, Timer.Seconds);
    }

    [Fact]
    public void RestartReloadsTheGame()
    {
        Collect();
        Run("click Pause", "click Restart", "wait 1");
        Assert.Equal(60, Timer.Seconds);
        Assert.Equal(0, Get<GameBehavior>("GameManager").Score);
    }

    [Fact]
    public void MenuButtonOpensTheMenuWithTimeRunning()
    {
        Run("click Pause", "click Menu");
        Assert.NotNull(Find("Play"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RecordIsKeptAcrossRuns()
    {
        Collect();
        // PlayerPrefs.path stays the same, so the reloaded game reads the record Collect left.
        Program.Start();
        Run("click Play", "wait 1");
        Assert.Equal("РЕКОРД:  100", Get<TextMeshProUGUI>("Record").text);
    }

    [Fact]
    public void MusicFollowsPauseAndDefeat()
    {
        Assert.Equal(0.3f, Get<AudioSource>("Music").volume);
        Run("esc");
        Assert.Equal(0.1f, Get<AudioSource>("Music").volume);
        Timer.Seconds = 1;
        Run("esc", "wait 60");
        Assert.Equal(0, Get<AudioSource>("Music").volume);
        Assert.Equal(0.3f, Get<AudioSource>("DefeatMusic").volume);
    }

    [Fact]
    public void SortingFollowsHeightAndStaticSpritesStop()
    {
        Run("move 0 -1 21");
        Assert.Equal(1, Get<Renderer>("Player").sortingOrder);
        Assert.Null(FindWithTag("Bomb").GetComponent<SortSprites>());
    }
}
