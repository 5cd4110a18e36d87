// The host's part: starts the game on the engine stand-in and turns typed commands into taps, swipes,
// keys, waits and app pauses; `show` prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from typed commands. Start resets the world with a seed, registers the built
/// scenes and opens scnLoading. Execute splits each line and turns it into a tap, a swipe, an
/// Escape press, a timed wait, an app pause or resume, a screen dump or a quit. Taps and swipes are
/// followed by a short Wait, so the game runs a few frames and reacts before the next command is
/// read. Tap finds buttons by reflecting over UIManager's panel fields and taps only what Reachable
/// accepts. Show prints what is visible, and ShowPlayer adds the player's state and what lies
/// ahead. Game is looked up again on every read and is null while no GameManager exists, as in
/// scnLoading.
/// </summary>
public static class Host
{
    /// <summary>
    /// Offsets in screen pixels, 300 along one axis. A swipe runs from the screen centre to the
    /// centre plus this offset: on a 1080-wide screen, "left" goes from x 540 to x 240.
    /// </summary>
    static readonly Dictionary<string, Vector2> sSwipes = new Dictionary<string, Vector2>
    {
        ["left"] = new Vector2(-300, 0), ["right"] = new Vector2(300, 0), ["up"] = new Vector2(0, 300), ["down"] = new Vector2(0, -300),
    };

    /// <summary>
    /// Recomputed on each read by scanning every scene object; null when no object carries a
    /// GameManager.
    /// </summary>
    public static GameManager Game => Engine.SceneObjects.Select(o => o.GetComponent<GameManager>()).FirstOrDefault(g => g != null);

    /// <summary>A fresh start: the world dropped, the random seed set, the prefs read, scnLoading opened.</summary>
    public static void Start(int seed)
    {
        Engine.ResetWorld(seed);
        // Register runs before LoadScene, so the name scnLoading has a builder by the time it is
        // loaded.
        Scenes.Register();
        SceneManager.LoadScene("scnLoading");
        Console.WriteLine("[Scene] scnLoading");
    }

    /// <summary>Runs one command; false when it is not known.</summary>
    public static bool Execute(string line)
    {
        // RemoveEmptyEntries makes repeated spaces harmless. Only the first two words are used,
        // and any extra words are ignored.
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line counts as handled, so it is not reported as an unknown command.
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            // tap prints its own outcome and returns true even when the tap fails, so a missing
            // button is not reported as an unknown command.
            case "tap": Console.WriteLine(Tap(arg) ? "tapped " + arg : "cannot tap " + arg); return true;
            case "swipe":
                // An unknown direction returns false, and the caller then reports the whole line
                // as unknown.
                if (!sSwipes.TryGetValue(arg, out var delta)) return false;
                var from = new Vector2(Screen.width / 2f, Screen.height / 2f);
                // A swipe that hits nothing still waits and counts as handled.
                if (!Engine.Swipe(from, from + delta)) Console.WriteLine("nothing to swipe on");
                Wait(0.05f);
                return true;
            case "key":
                if (arg != "escape") return false;
                Input.PressKey(KeyCode.Escape);
                Wait(0.05f);
                return true;
            // Invariant culture means "0.5" parses the same under every locale. A missing or
            // non-numeric argument makes float.Parse throw a FormatException.
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return true;
            case "pause": Engine.ApplicationPause(true); return true;
            case "resume": Engine.ApplicationPause(false); return true;
            case "show": Show(); return true;
            case "quit": Application.Quit(); return true;
            default: return false;
        }
    }

    /// <summary>Lets the game run; prints when another scene opens.</summary>
    public static void Wait(float seconds)
    {
        string scene = SceneManager.ActiveSceneName;
        // Stopping 0.0001 s short of the target keeps float rounding in the accumulated Time.time
        // from adding one extra frame. A wait of 0.0001 s or less runs no frame at all.
        float end = Time.time + seconds - 1e-4f;
        // The loop stops early once a quit is requested, even if time remains.
        while (Time.time < end && !Engine.QuitRequested)
        {
            Engine.Step();
            // The assignment inside the message updates the remembered name, so each scene change
            // prints once, even when several changes happen during one wait.
            if (SceneManager.ActiveSceneName != scene) Console.WriteLine("[Scene] " + (scene = SceneManager.ActiveSceneName));
        }
    }

    /// <summary>PANEL.BUTTON: a button field of a panel, or a button object under it by name.</summary>
    static bool Tap(string path)
    {
        var parts = path.Split('.');
        var ui = Game?.UIManager;
        // The path must have exactly two parts, e.g. "PausePanel.ContinueButton", and a
        // GameManager with a UIManager must exist.
        if (parts.Length != 2 || ui == null) return false;
        // Looks up a public instance field of UIManager by its exact name. An unknown name makes
        // GetField return null, and `?.` carries that null on to the check below.
        var panel = typeof(UIManager).GetField(parts[0])?.GetValue(ui) as Component;
        if (panel == null) return false;
        var field = panel.GetType().GetField(parts[1])?.GetValue(panel) as Component;
        // The panel's own field takes precedence. Only when it does not name a Component is a
        // Button found by object name among the panel's children, including inactive ones.
        var button = field != null ? field.GetComponent<Button>()
            : panel.GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.name == parts[1]);
        // Engine.Tap is called only for a button that was found and that Reachable accepts.
        bool tapped = button != null && Reachable(button) && Engine.Tap(button);
        if (tapped) Wait(0.05f);
        return tapped;
    }

    /// <summary>As Unity's raycast: not when the button or a parent is scaled to zero, nor under a shown panel later in the canvas.</summary>
    static bool Reachable(Button button)
    {
        // Walks from the button up to the root. A zero x scale anywhere hides it, which is how
        // hidden buttons are built in the scene.
        for (var t = button.transform; t != null; t = t.parent)
            if (t.localScale.x == 0) return false;
        var objects = Engine.SceneObjects.ToList();
        // A shown panel after the button in scene order covers it, and the button's own object is
        // among those checked. If IndexOf gives -1, Skip(-1) skips nothing, so every object is
        // checked. Each UIPanel object must carry a CanvasGroup, as Scenes.Panel gives them.
        return !objects.Skip(objects.IndexOf(button.gameObject)).Any(o => o.activeInHierarchy && o.GetComponent<UIPanel>() != null && o.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    static void Show()
    {
        Console.WriteLine($"-- {SceneManager.ActiveSceneName}, t={Time.time:F2}s");
        var game = Game;
        // With no GameManager, the loading scene is assumed: each Slider's value is printed with
        // the first Text under it.
        if (game == null)
        {
            foreach (var slider in Engine.SceneObjects.Select(o => o.GetComponent<Slider>()).Where(s => s != null))
                Console.WriteLine($"loading bar {slider.value:F2} {slider.GetComponentInChildren<Text>()?.text}");
            return;
        }
        var ui = game.UIManager;
        // Every public UIManager field whose type derives from UIPanel is listed, so an added
        // panel field shows up without changes here.
        foreach (var field in typeof(UIManager).GetFields().Where(f => typeof(UIPanel).IsAssignableFrom(f.FieldType)))
        {
            var panel = (UIPanel)field.GetValue(ui);
            var group = panel.GetComponent<CanvasGroup>();
            // A panel faded to alpha 0.01 or less is treated as hidden, even while it is active.
            if (!panel.gameObject.activeInHierarchy || group.alpha <= 0.01f) continue;
            // Keeps only Texts with non-empty text and Images with a sprite that pass Visible;
            // other components are skipped.
            var items = panel.GetComponentsInChildren<Component>()
                .Where(c => Visible(c) && (c is Text t && t.text != "" || c is Image i && i.sprite != null))
                .Select(c => c is Text t ? $"{t.name}=\"{t.text}\"" : $"{c.name}[{((Image)c).sprite.name}]");
            Console.WriteLine($"{field.Name}{(ui.CurrentUIPanel == panel ? " (current)" : "")}: {string.Join(", ", items)}");
        }
        // First throws if no EventSystem exists; scnGame builds one.
        var eventSystem = Engine.SceneObjects.Select(o => o.GetComponent<UnityEngine.EventSystems.EventSystem>()).First(e => e != null);
        Console.WriteLine($"drag threshold: {eventSystem.pixelDragThreshold} px at {Screen.dpi} dpi");
        var music = game.SoundManager.MusicAudioSource;
        // The music counts as silent when it is not playing or its volume is zero.
        Console.WriteLine($"music: {(music.isPlaying && music.volume > 0 ? music.clip.name : "silent")} (volume {music.volume:F2})");
        ShowPlayer(game);
    }

    static bool Visible(Component c)
    {
        for (var t = c.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>()?.alpha <= 0.01f || t.localScale.x == 0) return false;
        return c.gameObject.activeInHierarchy;
    }

    /// <summary>The lane (0 left .. 2 right; outside that, off the road) nearest to a point, as the player's lanes lie now.</summary>
    public static int LaneOf(PlayerController player, Vector3 point)
    {
        // Compares the point's x when DirectionX is 1, otherwise its z, against the three lane
        // coordinates. With lanes (-1, 0, 1) and x 0.3, the distances are 1.3, 0.3 and 0.7, which
        // gives lane 1. With x 1.9 the nearest distance is 0.9, which is over 0.7, so the result
        // is 3. With x -1.9 it is -1. Comparing lanes.x < lanes.z keeps the left/right answer
        // right when the lane order is reversed.
        var lanes = player.PlayerPathPositions;
        float at = player.DirectionX == 1 ? point.x : point.z;
        var distances = new[] { at - lanes.x, at - lanes.y, at - lanes.z }.Select(Math.Abs).ToList();
        int lane = distances.IndexOf(distances.Min());
        return distances[lane] > 0.7f ? (at < lanes.x == lanes.x < lanes.z ? -1 : 3) : lane;
    }

    static void ShowPlayer(GameManager game)
    {
        var player = game.MainController.PlayerController;
        // Nothing is printed while the current player is missing or inactive.
        if (player == null || !player.gameObject.activeInHierarchy) return;
        var props = player.PlayerProperties;
        // Reads the state machine's private mCurrentState through reflection; the state's type
        // name, without "State", is what gets printed.
        var state = typeof(PlayerStateMachine).GetField("mCurrentState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(player.PlayerStateMachine);
        Console.WriteLine($"player {player.name}: {state.GetType().Name.Replace("State", "")}, lane {props.CurrentLane}, at {player.transform.position}, speed {props.CurrentRunSpeed:F1}"
            + $"{(props.IsGrowUp ? ", grown" : "")}{(props.isHasShield ? ", shield" : "")}{(player.BoostMagnet.MagnetActive ? ", magnet" : "")}{(props.IsFly ? ", flying" : "")}"
            + $", difficulty {game.GameDifficulty}, coins {game.GameData.CoinCollected}");
        var forward = player.transform.TransformDirection(Vector3.forward);
        var ahead = new List<(float distance, string text)>();
        void Add(Component c, string what)
        {
            var offset = c.transform.position - player.transform.position;
            // Distance is the offset projected onto the player's horizontal forward direction.
            float distance = offset.x * forward.x + offset.z * forward.z;
            // Only objects from 0.5 behind to 40 ahead are kept. Anything more than 50 units up or
            // down is skipped, which excludes pooled pieces parked at y -900 or -1000 by Scenes.
            if (distance < -0.5f || distance > 40 || Math.Abs(c.transform.position.y) > 50) return;
            int lane = LaneOf(player, c.transform.position);
            // Lanes 0 to 2 are named through PlayerLane; -1 and 3 print as off road.
            ahead.Add((distance, $"{distance,5:F1} {(lane >= 0 && lane <= 2 ? ((PlayerLane)lane).ToString() : "off road"),-8} {what}"));
        }
        var objects = game.MainController.PathController.PlatformObjectController;
        // Gold higher than y 2 is marked as sky gold.
        foreach (var gold in objects.GoldList) Add(gold, "gold" + (gold.transform.position.y > 2 ? " (sky)" : ""));
        foreach (var milk in objects.MilkList) Add(milk, "milk");
        foreach (var fruit in objects.FruitList) Add(fruit, fruit.FruitType + " fruit");
        // Black means jump, Stick means slide, and any other kind is described as grandma.
        foreach (var obstacle in objects.ObstacleList) Add(obstacle, obstacle.ObstacleType switch
            { ObstacleType.Black => "low obstacle (jump)", ObstacleType.Stick => "high obstacle (slide)", _ => "grandma (change lane)" });
        // Junction triggers are found by tag among the active scene objects rather than through
        // the platform lists.
        foreach (var trigger in Engine.SceneObjects.Where(o => o.activeInHierarchy && (o.tag == "SwipeTrigger" || o.tag == "Dead")))
            Add(trigger.transform, trigger.tag == "Dead" ? "dead end (turn before it)" : "junction: swipe toward a side");
        Console.WriteLine("ahead (distance, lane, what):");
        // Entries print nearest first, whatever order the lists gave.
        foreach (var item in ahead.OrderBy(a => a.distance)) Console.WriteLine("  " + item.text);
    }
}
