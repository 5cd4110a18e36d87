// The console host: Unity would load scnLoading and, from it, scnGame. This runs the frame loop on the
// engine stand-in and reads commands from standard input until quit, Application.Quit or the end of input.
// Arguments: --seed N (or GAME_SEED) and --prefs FILE (or PLAYERPREFS_FILE).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        int seed = int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out var s) ? s : 1;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            if (args[i] == "--prefs") Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", args[i + 1]);
        }
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Host.Start(seed);
        Console.WriteLine("Commands: tap PANEL.BUTTON, swipe left|right|up|down, key escape, wait SECONDS, pause, resume, show, quit");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!Host.Execute(line)) Console.WriteLine("unknown command: " + line);
        }
        if (!Engine.QuitRequested) PlayerPrefs.Save();
    }
}
