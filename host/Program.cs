using System;
using UnityEngine;

/// <summary>
/// The start: plays Unity's part for the scripts. Reads typed lines from standard input and prints
/// what each one changed on screen. Options: --steam (a Steam build), --seed N, --prefs FILE (where
/// PlayerPrefs are kept; also the PLAYERPREFS_FILE setting), --verbose (the scripts' Debug.Log too).
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        bool steam = false, verbose = false;
        int seed = Environment.TickCount;
        PlayerPrefs.filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--steam": steam = true; break;
                case "--verbose": verbose = true; break;
                case "--seed": seed = int.Parse(args[++i]); break;
                case "--prefs": PlayerPrefs.filePath = args[++i]; break;
                default:
                    Console.Error.WriteLine("usage: host [--steam] [--seed N] [--prefs FILE] [--verbose]");
                    return 2;
            }
        }
        Engine.log = message =>
        {
            if (verbose || !message.StartsWith("log:")) Console.Error.WriteLine(message);
        };
        var session = new Session(steam, seed);
        Console.WriteLine((steam ? "Steam" : "web") + " build, seed " + seed + ". " + Session.help);
        foreach (string line in session.screen()) Console.WriteLine(line);
        string input;
        while (!session.ended && (input = Console.ReadLine()) != null)
        {
            if (input.Trim() == "" || input.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + input);
            foreach (string line in session.run(input)) Console.WriteLine(line);
        }
        return 0;
    }
}
