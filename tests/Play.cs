// Test helper: a fresh start of the example host (its own scenes, a new PlayerPrefs file, a fixed seed),
// driven through the example's own commands, with a small autopilot that steers like a player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    private static readonly TextWriter sConsole = Console.Out;
    private readonly StringWriter mOutput = new StringWriter();
    public readonly string PrefsFile;

    /// <summary>Starts the program; with a prefs file of an earlier Play it is a restart of the program.</summary>
    public Play(int seed = 1, string prefsFile = null)
    {
        PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
        Console.SetOut(mOutput);
        Host.Start(seed);
    }

    public string Output => mOutput.ToString();
    public GameManager Game => Host.Game;
    public UIManager Ui => Game.UIManager;
    public PlayerController Player => Game.MainController.PlayerController;
    public PlayerProperties Props => Player.PlayerProperties;
    public string State => typeof(PlayerStateMachine).GetField("mCurrentState", BindingFlags.NonPublic | BindingFlags.Instance)
        .GetValue(Player.PlayerStateMachine).GetType().Name.Replace("State", "");
    public static bool Shown(Component panel) => panel.gameObject.activeInHierarchy && panel.GetComponent<CanvasGroup>().blocksRaycasts;

    public Play Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            int from = mOutput.GetStringBuilder().Length;
            Assert.True(Host.Execute(command), command);
            Assert.DoesNotContain("cannot tap", Output.Substring(from));
        }
        return this;
    }

    /// <summary>Waits out the loading screen and, on a first launch, pages through the tutorial.</summary>
    public Play ToMenu()
    {
        Do("wait 4.5");
        while (Shown(Ui.TutorialPanel)) Do("tap TutorialPanel.NextButton");
        return Do("wait 1.5");
    }

    public Play StartRun() => ToMenu().Do("tap MainMenuPanel.StartButton", "wait 1.2");

    /// <summary>Steers until the goal is met: jumps, slides or dodges obstacles (or runs into them when asked),
    /// turns at junctions, and changes lane toward what it wants ("gold", "milk", "Banana fruit"...).</summary>
    public bool Steer(Func<bool> goal, float seconds, string want = null, bool hit = false)
    {
        float end = Time.time + seconds;
        while (!goal())
        {
            if (Time.time > end || State == "Dead") return false;
            var swipe = Decide(want, hit);
            if (swipe != null) Do("swipe " + swipe); else Host.Wait(0.05f);
        }
        return true;
    }

    /// <summary>What is on the road ahead: distance, lane index (0 left .. 2 right) and what it is.</summary>
    public List<(float distance, int lane, string what)> Ahead()
    {
        var result = new List<(float, int, string)>();
        var objects = Game.MainController.PathController.PlatformObjectController;
        Vector3 forward = Player.transform.TransformDirection(Vector3.forward);
        void Add(Component c, string what)
        {
            var offset = c.transform.position - Player.transform.position;
            if (Math.Abs(c.transform.position.y) > 50) return;
            result.Add((offset.x * forward.x + offset.z * forward.z, Host.LaneOf(Player, c.transform.position), what));
        }
        objects.GoldList.ForEach(g => Add(g, "gold"));
        objects.MilkList.ForEach(m => Add(m, "milk"));
        objects.FruitList.ForEach(f => Add(f, f.FruitType + " fruit"));
        objects.ObstacleList.ForEach(o => Add(o, "obstacle " + o.ObstacleType));
        return result;
    }

    private string Decide(string want, bool hit)
    {
        int lane = (int)Props.CurrentLane;
        var swipePanel = Ui.HudPanel.SwipePanel;
        if (swipePanel.SwipeAvaiable && (!swipePanel.SuccessSwipe || lane == 1)) return "left";
        if (Props.IsJumping || Props.IsSliding || Props.IsStartingFly) return null;
        var ahead = Ahead().Where(a => !Props.IsFly || a.what == "gold").ToList();
        bool Blocked(int l, float upTo) => ahead.Any(a => a.lane == l && a.what.StartsWith("obstacle") && a.distance > -0.6f && a.distance < upTo);
        string Toward(int l) => l < lane ? "left" : "right";
        foreach (var (d, l, what) in ahead.Where(a => a.lane == lane && a.what.StartsWith("obstacle")).OrderBy(a => a.distance))
        {
            if (hit || d < 0.3f || d > 2.6f) continue;
            if (what.EndsWith("Black")) return d > 1.0f ? "up" : null;
            if (what.EndsWith("Stick")) return d < 1.8f ? "down" : null;
            var free = new[] { lane - 1, lane + 1 }.Where(x => x >= 0 && x <= 2)
                .OrderBy(x => ahead.Count(a => a.lane == x && a.what.StartsWith("obstacle") && Math.Abs(a.distance - d) < 1.5f)).ToList();
            if (free.Count > 0 && !ahead.Any(a => a.lane == free[0] && a.what == "obstacle White" && Math.Abs(a.distance - d) < 1.5f)) return Toward(free[0]);
        }
        string target = hit ? "obstacle" : want;
        if (target == null) return null;
        var next = ahead.Where(a => a.what.Contains(target) && a.distance > (hit ? 2.5f : 1.5f) && a.distance < 15).OrderBy(a => a.distance).FirstOrDefault();
        if (next.what == null || next.lane == lane || next.lane < 0 || next.lane > 2) return null;
        int step = lane + Math.Sign(next.lane - lane);
        return hit || !Blocked(step, next.distance + 0.5f) ? Toward(step) : null;
    }

    /// <summary>Ends the program; no script may have thrown (the engine logs such exceptions and goes on).</summary>
    public void Dispose()
    {
        Console.SetOut(sConsole);
        File.Delete(PrefsFile);
        Assert.DoesNotContain("[Exception]", Output);
    }
}
