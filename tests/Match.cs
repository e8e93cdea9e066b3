// Starts a match through example/'s scene, as the start does, and plays keys on it.
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Match
{
    // Resets the engine, builds the scene and runs until the round has started and both have landed.
    public static GameCenter Start(string players, string opponents, bool aiOff = true, bool? endless = false)
    {
        Host.Reset();
        var gc = Scene.Build(players.Split(','), opponents.Split(','), endless);
        Until(() => gc.GameStart, 400);
        if (aiOff)
        {
            // F1 as the round starts, before side two's tree has done more than hold J.
            Play.Line("F1 1");
            Host.KeyUp(KeyCode.J);
        }
        Frames(110);
        return gc;
    }

    public static Player_Base One => GameCenter.Instance.OnlinePlayer1Player_Base;
    public static Player_Base Two => GameCenter.Instance.OnlinePlayer2Player_Base;

    public static void Frames(int n)
    {
        Host.Step(n);
    }

    public static void Keys(params string[] lines)
    {
        foreach (var line in lines)
        {
            Play.Line(line);
        }
    }

    public static void Until(Func<bool> done, int frames)
    {
        for (var i = 0; i < frames && !done(); i++)
        {
            Host.Step();
        }
        Assert.True(done(), "condition not reached in " + frames + " frames");
    }

    // Puts side two at a distance in front of side one.
    public static void Gap(float x)
    {
        Two.transform.position = new Vector3(One.transform.position.x + x, One.transform.position.y, 0);
        Frames(1);
    }

    public static string State(Player_Base p)
    {
        return p.animator.CurrentState;
    }
}
