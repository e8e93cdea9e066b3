// The keyboard played from a script, one line at a time, with a status line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Windows.Speech;

public static class Play
{
    // "KEYS FRAMES" holds the named keys ("-" for none) for that many frames; "say PHRASE" is heard.
    public static void Line(string line)
    {
        // Runs of spaces or tabs count as one separator.
        var words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without a status line.
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        if (words[0] == "say")
        {
            // The phrase is rebuilt with single spaces, then the game advances one frame.
            KeywordRecognizer.Hear(string.Join(" ", words.Skip(1)));
            Host.Step();
        }
        else
        {
            // Every word but the last is a KeyCode name, so "D D 10" presses D twice and "- 30"
            // presses nothing.
            var keys = words.Take(words.Length - 1).Where(w => w != "-").Select(w => (KeyCode)Enum.Parse(typeof(KeyCode), w)).ToList();
            keys.ForEach(Host.KeyDown);
            var frames = int.Parse(words[words.Length - 1]);
            // The loop ends early once Host.Stopped is set, and the keys are still released after
            // it.
            for (var i = 1; i <= frames && !Host.Stopped; i++)
            {
                Host.Step();
                // Status prints every 25 frames except on the last one, which the status below
                // covers: 60 frames prints at 25, at 50 and at the end.
                if (i % 25 == 0 && i < frames)
                {
                    Console.WriteLine(Status());
                }
            }
            keys.ForEach(Host.KeyUp);
        }
        Console.WriteLine(Status());
    }

    public static string Status()
    {
        // The test uses Unity's object truth check, so a missing GameCenter prints "-" for both
        // sides.
        var gc = GameCenter.Instance;
        return string.Format(CultureInfo.InvariantCulture, "t={0:0.00} | {1} | {2}", Time.time,
            Side(gc ? gc.OnlinePlayer1Player_Base : null), Side(gc ? gc.OnlinePlayer2Player_Base : null));
    }

    static string Side(Player_Base p)
    {
        if (p == null)
        {
            return "-";
        }
        // This is the first clip playing on layer 0, or "-" when none is.
        var clip = p.animator.GetCurrentAnimatorClipInfo(0);
        return string.Format(CultureInfo.InvariantCulture, "{0} x={1:0.00} y={2:0.00} hp={3:0.#} {4}", p.name.Replace("(Clone)", ""),
            p.transform.position.x, p.transform.position.y, p.CurrentHealth, clip.Length > 0 ? clip[0].clip.name : "-");
    }
}
