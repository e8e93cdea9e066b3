// The start: builds the scene as Unity would load it, then plays the keyboard from a script.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        var players = Scene.DefaultPlayers;
        var opponents = Scene.DefaultOpponents;
        string script = null;
        // --players and --opponents take the next argument as a comma list, and a flag given last
        // throws IndexOutOfRangeException. Any other argument is the script path, and the last one
        // wins.
        for (var i = 0; i < args.Length; i++)
        {
            if (args[i] == "--players")
            {
                players = args[++i].Split(',');
            }
            else if (args[i] == "--opponents")
            {
                opponents = args[++i].Split(',');
            }
            else
            {
                script = args[i];
            }
        }
        var lines = new List<string>();
        // Input comes from the script file, else from piped input; a console left for typing gives
        // no lines.
        if (script != null)
        {
            lines.AddRange(File.ReadAllLines(script));
        }
        else if (Console.IsInputRedirected)
        {
            for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
            {
                lines.Add(line);
            }
        }
        if (lines.Count == 0)
        {
            // With no input at all, the game runs 1500 frames with no key held.
            lines.Add("- 1500");
        }
        // The scene is built only after all input is read.
        Scene.Build(players, opponents);
        foreach (var line in lines)
        {
            if (Host.Stopped)
            {
                break;
            }
            Play.Line(line);
        }
    }
}
