/*
 * Checks the shared match rules rather than single skills: round setup, both sides' movement keys,
 * the attack buffer, hits, defending, knockouts, round changes, the endless stage and quitting.
 * Most tests go through the local Start, which fixes side two to 高坚果 then 花露水 and waits out its
 * last attack. The setup and quit tests call Host.Reset and Scene.Build directly, so side two's
 * behaviour tree stays on and the phase before the round can be observed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    static Player_Base One => Match.One;
    static Player_Base Two => Match.Two;

    static float X(Player_Base p) => p.transform.position.x;

    // Match.Start turns the tree off 110 frames into the round: let side two's last attack end.
    static GameCenter Start(string players = "卡牌,巨脚", bool endless = false)
    {
        var gc = Match.Start(players, "高坚果,花露水", true, endless);
        Match.Until(() => !Two.State_Attack, 60);
        return gc;
    }

    [Fact]
    public void RoundStartsWithBothFightersLandedAndWired()
    {
        // Built without Match.Start, so side two's tree stays enabled while side one's is off. The
        // first name in each list is spawned, and the rest wait in the queues in order.
        Host.Reset();
        var gc = Scene.Build(new[] { "卡牌", "巨脚", "八神" }, new[] { "高坚果", "花露水" });
        Match.Until(() => gc.GameStart, 400);
        // Ready appears 2 frames after the start flag, and GO 50 frames after that.
        Match.Frames(2);
        Assert.NotNull(GameObject.Find("Ready(Clone)"));
        Match.Frames(50);
        Assert.NotNull(GameObject.Find("GO(Clone)"));
        Match.Frames(60);
        Assert.Equal("卡牌(Clone)", gc.OnlinePlayer1.name);
        Assert.Equal("高坚果(Clone)", gc.OnlinePlayer2.name);
        Assert.Equal(new[] { "巨脚", "八神" }, gc.PlayerOrder1queue.ToArray());
        Assert.Equal(new[] { "花露水" }, gc.PlayerOrder2queue.ToArray());
        Assert.Single(gc.SceneDatas, s => s.Map.activeSelf);
        Assert.Equal(-3.92f, One.transform.position.y, 2);
        Assert.Equal(-3.92f, Two.transform.position.y, 2);
        Assert.Equal(1f, gc.LeftHealthBar.value, 2);
        Assert.Equal(1f, gc.RightHealthBar.value, 2);
        Assert.Same(Two, One.OpponentPlayerBase);
        Assert.Same(One, Two.OpponentPlayerBase);
        Assert.True(Two.MyBTAI.BT.enabled);
        Assert.False(One.MyBTAI.BT.enabled);
        Assert.True(Two.IsRight);
        // With the fighters 3 units apart, the camera's x sits at their midpoint.
        Match.Gap(3);
        Assert.Equal((X(One) + X(Two)) / 2, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void SideOneKeysWalkRunJumpSquatAttackDashAndTurn()
    {
        Start();
        Match.Gap(12);
        var x = X(One);
        // Walking covers 2 units in 25 frames; running with LeftShift covers 3 more in 10.
        Match.Keys("D 25");
        Assert.Equal(x + 2, X(One), 1);
        Match.Keys("LeftShift D 10");
        Assert.Equal(x + 5, X(One), 1);
        Match.Keys("Space 1", "- 24");
        Assert.True(One.transform.position.y > 2);
        Match.Keys("- 30");
        Assert.Equal(-3.92f, One.transform.position.y, 2);
        Assert.Equal(Player_Base.飞行状态.站立, One.IsJumping);
        // Squatting with D held stops the walk, so x stays at x + 5.
        Match.Keys("S D 10");
        Assert.True(One.IsSquat);
        Assert.Equal(x + 5, X(One), 1);
        Match.Keys("- 30", "G 1");
        Assert.Equal("攻击", Match.State(One));
        Match.Keys("- 30", "D 1", "- 2", "D 1");
        Assert.Equal("急进", Match.State(One));
        Match.Keys("- 30");
        // Placing side two 3 units behind turns side one to face left and makes its x scale
        // negative.
        Match.Gap(-3);
        Assert.Equal(-1, One.FaceDirection);
        Assert.True(One.transform.localScale.x < 0);
    }

    [Fact]
    public void SideTwoKeysWalkRunJumpSquatAttackDashAndTurn()
    {
        Start();
        // Match.Start's F1 turned side two's tree off, so only its keys move it. J, B, M and K
        // play the roles of D, LeftShift, Space and S, and x decreases because side two is on the
        // right.
        Assert.False(Two.MyBTAI.BT.enabled);
        Match.Gap(12);
        var x = X(Two);
        Match.Keys("J 25");
        Assert.Equal(x - 2, X(Two), 1);
        Match.Keys("B J 10");
        Assert.Equal(x - 5, X(Two), 1);
        Match.Keys("M 1", "- 24");
        Assert.True(Two.transform.position.y > 2);
        Match.Keys("- 30");
        Assert.Equal(-3.92f, Two.transform.position.y, 2);
        Match.Keys("K J 10");
        Assert.True(Two.IsSquat);
        Assert.Equal(x - 5, X(Two), 1);
        Match.Keys("- 30", "Insert 1");
        Assert.Equal("攻击", Match.State(Two));
        Match.Keys("- 30", "End 1");
        Assert.Equal("变大", Match.State(Two));
        Match.Keys("- 50", "J 1", "- 2", "J 1");
        Assert.Equal("闪避向前", Match.State(Two));
        Match.Keys("- 30");
        Match.Gap(-3);
        Assert.Equal(1, Two.FaceDirection);
    }

    [Fact]
    public void AttackKeysFollowTheBufferAndThePrefix()
    {
        Start("巨脚,卡牌");
        Match.Gap(12);
        // Remapping DJ to 煤气罐 shows that D followed by G within 10 frames looks up that entry.
        // After 30 frames the buffered D is gone, and G gives a plain 攻击.
        One.AllActionsName["DJ"] = "煤气罐";
        Match.Keys("D 1", "- 10", "G 1");
        Assert.Equal("煤气罐", Match.State(One));
        Match.Keys("- 40", "D 1", "- 30", "G 1");
        Assert.Equal("攻击", Match.State(One));
        Match.Keys("- 40", "Space 1", "- 10", "T 1");
        Assert.Equal("跳扔", Match.State(One));
        // T gives 跳扔 in the air and 陨石 on the ground. Two D taps 6 frames apart are too slow for a
        // dash, unlike the 2-frame taps earlier, so the fighter stays in walk.
        Match.Keys("- 60", "T 1");
        Assert.Equal("陨石", Match.State(One));
        Match.Keys("- 50", "D 1", "- 6", "D 1");
        Assert.Equal("walk", Match.State(One));
    }

    [Fact]
    public void HitDamagesPushesBackAndEndsClearingFlags()
    {
        var gc = Start();
        Match.Gap(1.5f);
        var x = X(Two);
        // G at 1.5 units costs 8 health, from 100 to 92, which shows as 0.92 on the bar; it pushes
        // the opponent back 8/3, about 2.67 units.
        Match.Keys("G 1");
        Match.Until(() => Match.State(Two) == "受击", 20);
        Assert.Equal(92, Two.CurrentHealth);
        Assert.True(One.State_Attack);
        Match.Frames(20);
        Assert.Equal(0.92f, gc.RightHealthBar.value, 2);
        Assert.Equal(x + 8 / 3f, X(Two), 1);
        // When the attack ends, FaceTurn is set again and the opponent's invincibility from the
        // hit is cleared.
        Match.Until(() => !One.State_Attack, 20);
        Assert.True(One.FaceTurn);
        Assert.False(Two.IsGod);
    }

    [Fact]
    public void HitRulesInvincibleAndCooldown()
    {
        Start();
        Match.Gap(1.5f);
        // IsGod blocks the hit entirely: health stays at 100 and 受击 never starts.
        Two.IsGod = true;
        Match.Keys("G 1", "- 30");
        Assert.Equal(100, Two.CurrentHealth);
        Assert.NotEqual("受击", Match.State(Two));
        Two.IsGod = false;
        Two.木桩模式 = true;
        Match.Keys("G 1");
        Match.Until(() => Match.State(Two) == "受击", 20);
        // Calling the hit event directly right after a hit adds no damage; 5 frames later, the
        // same call deals another 8.
        One.攻击对方_Event();
        Assert.Equal(92, Two.CurrentHealth);
        Match.Frames(5);
        One.攻击对方_Event();
        Assert.Equal(84, Two.CurrentHealth);
    }

    [Fact]
    public void WalkingAwayWithinFourUnitsDefends()
    {
        Start();
        Match.Gap(5);
        // Holding away at 5 units does not defend. At 1 unit it does: Insert's attack does no
        // damage, and side one slides back more than 2 units and can move again 20 frames later.
        Host.KeyDown(KeyCode.A);
        Match.Frames(2);
        Assert.False(One.Defend);
        Match.Gap(1);
        var x = X(One);
        Match.Keys("Insert 1");
        Match.Until(() => Match.State(One) == "站防", 30);
        Host.KeyUp(KeyCode.A);
        Assert.True(One.Defend);
        Assert.Equal(100, One.CurrentHealth);
        Match.Frames(20);
        Assert.True(X(One) < x - 2);
        Assert.False(One.CantMove);
    }

    [Fact]
    public void KnockOutScoresBringsTheNextOpponentThenYouWin()
    {
        // One fighter against two opponents. An opponent at 5 health falls to one hit, which
        // scores 1 and ends the round.
        var gc = Start("卡牌");
        var first = Two;
        Two.CurrentHealth = 5;
        Match.Gap(1.5f);
        Match.Keys("G 1");
        Match.Until(() => gc.GameOver, 20);
        Assert.False(gc.GameStart);
        Assert.Equal(1, gc.ScorePlayer1);
        Assert.Equal("1", gc.ScorePlayer1UI.分数.text);
        Assert.Equal("击飞", Match.State(first));
        Match.Frames(70);
        // 70 frames after the knockout, the winner marker sits 6 units above side one.
        Assert.Equal(One.transform.position + new Vector3(0, 6, 0), gc.Winner.transform.position);
        Match.Until(() => gc.GameStart, 500);
        // F1 is pressed again for the new round. Side one is back at x = -5, 花露水 enters, and the
        // knocked-out opponent keeps 0 health.
        Match.Keys("F1 1", "J 1", "- 60");
        Assert.Equal("花露水(Clone)", gc.OnlinePlayer2.name);
        Assert.Equal("卡牌(Clone)", gc.OnlinePlayer1.name);
        Assert.Equal(0, first.CurrentHealth);
        Assert.Equal(-5, X(One), 1);
        Two.CurrentHealth = 5;
        Match.Gap(1.5f);
        Match.Keys("G 1");
        // Beating the last opponent shows youwin without stopping the host.
        Match.Until(() => gc.youwin.gameObject.activeSelf, 300);
        Assert.False(Host.Stopped);
    }

    [Fact]
    public void LosingBringsTheNextFighterThenTheLastLoadsOffline()
    {
        // Called directly, with two fighters for side one against one opponent.
        var gc = Match.Start("卡牌,巨脚", "高坚果");
        Match.Until(() => !Two.State_Attack, 60);
        One.CurrentHealth = 5;
        Match.Gap(1.5f);
        Match.Keys("Insert 1");
        Match.Until(() => gc.GameOver, 20);
        Assert.Equal(1, gc.ScorePlayer2);
        Match.Until(() => gc.GameStart, 500);
        Match.Keys("F1 1", "J 1", "- 60");
        Assert.Equal("巨脚(Clone)", gc.OnlinePlayer1.name);
        One.CurrentHealth = 5;
        Match.Gap(1.5f);
        Match.Keys("Insert 1");
        // Losing with no fighter left stops the host with the Offline scene as the reason, and
        // youwin stays hidden.
        Match.Until(() => Host.Stopped, 300);
        Assert.Equal("scene Offline", Host.StopReason);
        Assert.False(gc.youwin.gameObject.activeSelf);
    }

    [Fact]
    public void EndlessStageLaysTilesAndKeepsFightersNearTheCamera()
    {
        var gc = Start(endless: true);
        Match.Gap(-2);
        // D is held for 900 frames. On every frame both fighters stay within 9.1 units of the
        // camera's x, and the camera passes 20.3, by which point tiles exist at x = 20 and x = 40.
        Host.KeyDown(KeyCode.D);
        for (var i = 0; i < 900; i++)
        {
            Match.Frames(1);
            var cam = Camera.main.transform.position.x;
            Assert.InRange(X(One), cam - 9.1f, cam + 9.1f);
            Assert.InRange(X(Two), cam - 9.1f, cam + 9.1f);
        }
        Assert.True(Camera.main.transform.position.x > 20.3f);
        Assert.Contains(gc.maps, m => m.transform.position.x == 20 && m.transform.position.z < 5);
        Assert.Contains(gc.maps, m => m.transform.position.x == 40);
    }

    [Fact]
    public void EscapeQuitsBeforeAndDuringTheRound()
    {
        Host.Reset();
        Scene.Build(new[] { "卡牌" }, new[] { "高坚果" });
        // Escape quits 10 frames after the scene is built, before the round starts.
        Match.Keys("- 10", "Escape 1");
        Assert.Equal("quit", Host.StopReason);
        Start();
        // A disabled Unity behaviour gets no Update, so Escape still quitting shows that
        // GameCenter's Update is not what handles it.
        GameCenter.Instance.enabled = false;
        Match.Keys("Escape 1");
        Assert.Equal("quit", Host.StopReason);
    }
}
