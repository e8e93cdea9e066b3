/*
 * Drives single fighters' skills through whole simulated matches and checks positions, health,
 * animator states and spawned objects frame by frame. Each test starts through the local Start,
 * places the opponent with Match.Gap, and then plays key lines or chat commands. Spawned collects
 * projectiles by renaming each clone it finds. Every test resets the engine through Match, so no
 * state carries from one test to the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FightersTwoTests
{
    /// <summary>
    /// Height of a fighter standing on the floor. Landings are checked against it, and launches
    /// against offsets from it such as Ground + 30.
    /// </summary>
    const float Ground = -3.92f;

    // Runs frames and renames every new clone of the prefab, so each one is counted once.
    static List<GameObject> Spawned(string prefab, int frames)
    {
        var list = new List<GameObject>();
        for (var i = 0; i < frames; i++)
        {
            Match.Frames(1);
            // The renaming is what ends this loop, because Find would otherwise keep returning the
            // same clone. Clones are listed in the order they are found, so [0] is the first one
            // spawned.
            for (var g = GameObject.Find(prefab + "(Clone)"); g != null; g = GameObject.Find(prefab + "(Clone)"))
            {
                g.name = prefab + list.Count;
                list.Add(g);
            }
        }
        return list;
    }

    /// <summary>
    /// Match.Start followed by 50 more frames before the test acts.
    /// </summary>
    static void Start(string one, string two)
    {
        Match.Start(one, two);
        Match.Frames(50);
    }

    static float Angle(钩子 hook)
    {
        // Signed rotation of the swinging hook in degrees. This lets the tests compare against
        // -60, 75 and about ±101 instead of wrapped 0–360 euler angles.
        return MyTools.GetInspectorRotationValueMethod(hook.myself).z;
    }

    [Fact]
    public void 矿工_HookSwingsReachesGrabsDragsDropsAndReturns_BombDropsOrFliesAlongTheRope()
    {
        Start("矿工", "七枷社");
        var hook = Match.One.GetComponent<钩子>();
        float min = 0, max = 0;
        // 420 frames at one degree per frame are enough to see both ends of a swing of about 202
        // degrees from any starting point, since 202 + 202 = 404.
        for (var i = 0; i < 420; i++)
        {
            var a = Angle(hook);
            Match.Frames(1);
            // The angle moves exactly one degree per frame, to two decimals, including on the
            // frames where the swing turns.
            Assert.Equal(1f, Math.Abs(Angle(hook) - a), 2);
            min = Math.Min(min, Angle(hook));
            max = Math.Max(max, Angle(hook));
        }
        Assert.InRange(max, 100f, 102f);
        Assert.InRange(min, -102f, -100f);

        // Fired at -60 degrees, the hook misses: it goes out 16 units and comes back with nothing
        // hooked.
        Match.Until(() => Math.Abs(Angle(hook) + 60) < 1, 400);
        Match.Keys("G 1");
        float reach = 0;
        Match.Until(() => hook.Hooking, 20);
        while (hook.Hooking)
        {
            Match.Frames(1);
            reach = Math.Max(reach, Vector3.Distance(hook.myself.position, hook.HookPoint.position));
        }
        Assert.Equal(16f, reach, 1);
        Assert.False(hook.HookPlayer);

        // With the opponent 4 units ahead and the hook fired at 75 degrees, it catches the
        // opponent. The attack state then ends while the opponent is pinned and frozen with
        // animator speed 0.
        Match.Gap(4);
        Match.Until(() => Math.Abs(Angle(hook) - 75) < 1, 400);
        Match.Keys("G 1");
        Match.Until(() => hook.HookPlayer && !Match.One.State_Attack, 60);
        var two = Match.Two;
        Assert.True(two.木桩模式 && two.CantMove);
        Assert.Equal(0f, two.animator.speed);
        // A bomb thrown while holding lands more than 0.5 units past the hook point, and the held
        // opponent is pulled toward lower x.
        var x = two.transform.position.x;
        Match.Keys("T 1");
        var bomb = Spawned("手雷", 20)[0].transform;
        Assert.True(bomb.position.x > hook.HookPoint.position.x + 0.5f);
        Assert.True(two.transform.position.x < x);
        // Once the hook is back, the opponent is dropped onto the ground and unfrozen, and the
        // hook head rests on its point again.
        Match.Until(() => !hook.Hooking && !two.木桩模式, 100);
        Assert.Equal(Ground, two.transform.position.y, 2);
        Assert.False(two.CantMove);
        Assert.Equal(1f, two.animator.speed);
        Assert.Equal(hook.HookPoint.position, hook.myself.position);

        // Thrown with nothing hooked, the bomb falls straight down below the hook point.
        Match.Keys("- 30", "T 1");
        bomb = Spawned("手雷", 20)[0].transform;
        Assert.Equal(hook.HookPoint.position.x, bomb.position.x, 2);
        Assert.True(bomb.position.y < hook.HookPoint.position.y - 0.5f);
    }

    [Fact]
    public void 矿工_SuperOnlyWhileHolding_SlowMotionHooksStrikeFiveSecondsThenLaunchAndFreeBoth()
    {
        Start("矿工", "七枷社");
        var hook = Match.One.GetComponent<钩子>();
        // Saying the super command while holding no one enters 大招. It starts no HookAnimation, and
        // the attack state is cleared 50 frames later.
        Match.Keys("say 牛蛙");
        Assert.Equal("大招", Match.State(Match.One));
        Match.Frames(50);
        Assert.Null(UnityEngine.Object.FindObjectOfType<HookAnimation>());
        Assert.False(Match.One.State_Attack);

        var two = Match.Two;
        // At 1000 health the opponent cannot be knocked out, so the 900–990 range measures between
        // 10 and 100 points of hook damage.
        two.MaxHealth = two.CurrentHealth = 1000;
        Match.Gap(4);
        Match.Until(() => Math.Abs(Angle(hook) - 75) < 1, 400);
        Match.Keys("G 1");
        Match.Until(() => hook.HookPlayer && !Match.One.State_Attack, 60);
        Match.Keys("say 牛蛙");
        // Slow motion comes first: timeScale drops to 0.2 within 20 frames and returns to 1 within
        // 25 more, before the strikes start.
        Match.Until(() => Time.timeScale == 0.2f, 20);
        Match.Until(() => Time.timeScale == 1, 25);
        Match.Until(() => hook.IsDazhao, 30);
        var hooks = UnityEngine.Object.FindObjectOfType<HookAnimation>();
        Assert.True(two.MyAllSkill.矿工攻击 && Match.One.CantMove);
        Match.Frames(30);
        // For 30 + 170 frames the opponent stays frozen and pinned, and it has not been launched
        // yet when they end.
        for (var i = 0; i < 170; i++)
        {
            Match.Frames(1);
            Assert.True(two.CantMove && two.木桩模式);
        }
        Assert.InRange(two.CurrentHealth, 900f, 990f);
        Assert.NotEqual("击飞", Match.State(two));
        Match.Until(() => Match.State(two) == "击飞", 100);
        // A destroyed Unity object compares equal to null, so this waits for the HookAnimation to
        // be destroyed; after that, both fighters' flags must be cleared.
        Match.Until(() => hooks == null, 110);
        Assert.False(Match.One.CantMove || Match.One.State_Attack || hook.IsDazhao);
        Assert.False(two.MyAllSkill.矿工攻击 || two.CantMove || two.木桩模式);
    }

    [Fact]
    public void 矿工_OwnLaunchSpinsAndRisesInsteadOfTheArc()
    {
        Start("矿工", "火神");
        Match.Gap(2);
        var x = Match.One.transform.position.x;
        Match.Keys("End 1");
        // End launches the 矿工 himself. 15 frames later his z rotation is between 90 and 270
        // degrees, and after 40 more he is 30 above Ground, 2 units back and down 20 health.
        Match.Until(() => Match.State(Match.One) == "击飞", 30);
        Match.Frames(15);
        var spin = Match.One.transform.eulerAngles.z;
        Assert.InRange(spin, 90f, 270f);
        Match.Frames(40);
        Assert.Equal(Ground + 30, Match.One.transform.position.y, 1);
        Assert.Equal(80f, Match.One.CurrentHealth);
        Assert.Equal(x - 2, Match.One.transform.position.x, 1);
    }

    [Fact]
    public void 激光鱼_LasersArcsSlideAndLaserRainLeap()
    {
        Start("激光鱼", "七枷社");
        var one = Match.One;
        // G fires one bullet that costs the opponent 10 health; T fires three.
        Match.Keys("G 1");
        Assert.Single(Spawned("bullet", 40));
        Assert.Equal(90f, Match.Two.CurrentHealth);
        Match.Keys("T 1");
        Assert.Equal(3, Spawned("bullet", 50).Count);

        // In the air, G still fires one bullet. The jumped T bullet keeps its x to three decimals
        // and drops more than 0.5 units within 5 frames.
        Match.Keys("Space 1", "- 10", "G 1");
        Assert.Single(Spawned("bullet", 10));
        Match.Until(() => one.IsJumping == Player_Base.飞行状态.站立 && one.transform.position.y == Ground, 30);
        Match.Keys("Space 1", "- 10", "T 1");
        var down = Spawned("bullet", 10)[0].transform;
        var at = down.position;
        Match.Frames(5);
        Assert.Equal(at.x, down.position.x, 3);
        Assert.True(down.position.y < at.y - 0.5f);
        Match.Until(() => one.IsJumping == Player_Base.飞行状态.站立, 60);

        Match.Frames(20);
        var x = one.transform.position.x;
        // Y rises more than 1 unit and lands 6 ahead of x. H then hops at least 0.5 high and ends
        // at x + 3, which is 3 units back from where Y landed.
        Match.Keys("Y 1", "- 15");
        Assert.True(one.transform.position.y > Ground + 1);
        Match.Until(() => one.transform.position.y == Ground && !one.State_Attack, 40);
        Assert.Equal(x + 6, one.transform.position.x, 1);
        Match.Keys("H 1", "- 10");
        Assert.True(one.transform.position.y > Ground + 0.5f);
        Match.Until(() => one.transform.position.y == Ground && !one.State_Attack, 40);
        Assert.Equal(x + 3, one.transform.position.x, 1);

        // Two D taps 2 frames apart start the slide. The fighter is invincible during it but not
        // afterwards, and the slide carries it more than 8 units past x.
        Match.Keys("D 1", "- 2", "D 1", "- 5");
        Assert.True(Match.State(one) == "滑铲" && one.IsGod);
        Match.Until(() => !one.State_Attack, 30);
        Assert.True(one.transform.position.x > x + 8);
        Assert.False(one.IsGod);

        Match.Frames(10);
        Match.Gap(4);
        // Triggered through MyBTAI.CloseSkill instead of keys, the skill spawns two 光圈. It lands 4
        // units beyond the opponent, who had been placed 4 ahead.
        one.MyBTAI.CloseSkill("激光雨");
        Assert.Equal(2, Spawned("光圈", 30).Count);
        Assert.Equal("激光雨下落", Match.State(one));
        Match.Until(() => Match.State(one) == "walk", 60);
        Assert.Equal(Match.Two.transform.position.x + 4, one.transform.position.x, 1);
    }

    [Fact]
    public void 七枷社_BarrageAirStrikeDashPunchAndSuper()
    {
        Start("七枷社", "巨脚");
        var one = Match.One;
        var two = Match.Two;
        Match.Gap(2);
        var x = one.transform.position.x;
        // T carries the fighter 6 units forward over 105 frames and deals at least 8 damage.
        Match.Keys("T 1", "- 105");
        Assert.Equal(x + 6, one.transform.position.x, 1);
        Assert.True(two.CurrentHealth <= 92);

        Match.Gap(6);
        x = one.transform.position.x;
        // Jumping and then pressing G gives 空中打击, which also ends 6 units ahead.
        Match.Keys("Space 1", "- 10", "G 1");
        Assert.Equal("空中打击", Match.State(one));
        Match.Until(() => one.IsJumping == Player_Base.飞行状态.站立, 60);
        Assert.Equal(x + 6, one.transform.position.x, 1);

        Match.Gap(4);
        // After 3 running frames, G while running gives a punch that moves 4 more units and deals
        // exactly 10.
        Match.Keys("LeftShift D 3");
        x = one.transform.position.x;
        var hp = two.CurrentHealth;
        Match.Keys("LeftShift D G 1", "- 30", "LeftShift 1", "- 1");
        Assert.Equal(x + 4, one.transform.position.x, 1);
        Assert.Equal(hp - 10, two.CurrentHealth);

        Match.Frames(20);
        Match.Gap(2);
        hp = two.CurrentHealth;
        // The chat command starts 大招, which deals 10 within 20 frames.
        Match.Keys("say 好棒棒");
        Assert.Equal("大招", Match.State(one));
        Match.Frames(20);
        Assert.Equal(hp - 10, two.CurrentHealth);
    }

    [Fact]
    public void 八神_PigSunflowerChainAndMaidenGrabOnlyAnUndefendedOpponent()
    {
        Start("八神", "七枷社");
        var one = Match.One;
        var two = Match.Two;
        Match.Keys("G 1");
        Assert.Single(Spawned("猪", 70));
        Assert.Equal(90f, two.CurrentHealth);

        var x = one.transform.position.x;
        var states = new List<string>();
        // The state is sampled after each line. Each T advances the chain from 葵花1 to 葵花3, and 40
        // frames later the fighter is back to walk, more than 8 units ahead.
        foreach (var line in new[] { "T 1", "- 10", "T 1", "- 10", "T 1", "- 40" })
        {
            Match.Keys(line);
            states.Add(Match.State(one));
        }
        Assert.Equal(new[] { "葵花1", "葵花1", "葵花2", "葵花2", "葵花3", "walk" }, states);
        Assert.True(one.transform.position.x > x + 8);

        Match.Frames(30);
        Match.Gap(5);
        x = one.transform.position.x;
        // With L held across the command, the grab does not take: side one ends in walk 8 units
        // ahead, and the opponent keeps 90 health.
        Host.KeyDown(KeyCode.L);
        Match.Keys("- 2", "say 八稚女", "- 30");
        Host.KeyUp(KeyCode.L);
        Assert.Equal("walk", Match.State(one));
        Assert.Equal(x + 8, one.transform.position.x, 1);
        Assert.Equal(90f, two.CurrentHealth);

        Match.Frames(30);
        Match.Gap(5);
        Match.Keys("say 八稚女");
        Match.Until(() => Match.State(one) == "八稚女", 30);
        // One frame into 八稚女, the opponent sits at AttackPos and is pinned; the grab then costs it
        // 15 health.
        Match.Frames(1);
        Assert.Equal(one.AttackPos.position.x, two.transform.position.x, 2);
        Assert.True(two.木桩模式);
        Match.Until(() => Match.State(one) == "walk", 110);
        Assert.Equal(75f, two.CurrentHealth);
        // After the grab, the opponent placed 5 ahead stays there, showing it is no longer held at
        // AttackPos.
        Match.Gap(5);
        Match.Frames(2);
        Assert.Equal(one.transform.position.x + 5, two.transform.position.x, 2);
    }

    [Fact]
    public void 火神_FlameGrowsAndBurnsWhileOpen_BlastAndBindLaunch()
    {
        Start("火神", "七枷社");
        var two = Match.Two;
        Match.Gap(5);
        // No damage is done after 12 frames. The flame then deals 13, lets the opponent recover,
        // and deals 13 again once the opponent is moved back to 3 units.
        Match.Keys("G 1", "- 12");
        Assert.Equal(100f, two.CurrentHealth);
        Match.Until(() => two.CurrentHealth == 87, 20);
        Match.Until(() => !two.CantMove && !two.IsGod, 30);
        Match.Gap(3);
        Match.Until(() => two.CurrentHealth == 74, 10);
        // 40 frames later the flame is over: 20 frames at distance 3 cost nothing.
        Match.Frames(40);
        var hp = two.CurrentHealth;
        Match.Gap(3);
        Match.Frames(20);
        Assert.Equal(hp, two.CurrentHealth);

        Match.Gap(2);
        // T at distance 2 deals 20 damage and launches the opponent.
        Match.Keys("T 1", "- 20");
        Assert.Equal(hp - 20, two.CurrentHealth);
        Assert.Equal("击飞", Match.State(two));

        Match.Frames(60);
        // The bind tints the launched opponent yellow for more than 91 but fewer than 99 frames:
        // still yellow at 91, white by 99.
        Match.Keys("say 火神");
        Assert.Equal(Color.yellow, two.MyRender.color);
        Match.Frames(1);
        Assert.Equal("击飞", Match.State(two));
        Match.Frames(90);
        Assert.Equal(Color.yellow, two.MyRender.color);
        Match.Frames(8);
        Assert.Equal(Color.white, two.MyRender.color);
    }

    [Fact]
    public void 矿工_GetsUpOnTheGroundAfterHisOwnLaunch()
    {
        Start("矿工", "火神");
        Match.Gap(2);
        Match.Keys("End 1");
        // After his own launch, the 矿工 reaches 倒地 within 80 frames, and D stands him back up on
        // Ground.
        Match.Until(() => Match.State(Match.One) == "倒地", 80);
        Match.Keys("- 5", "D 1", "- 20");
        Assert.Equal("walk", Match.State(Match.One));
        Assert.Equal(Ground, Match.One.transform.position.y, 2);
    }

    [Fact]
    public void 激光鱼_LaserRainLeapKeepsItsFlagsAndHitsTheOpponentUnderIt()
    {
        Start("激光鱼", "七枷社");
        Match.Gap(5);
        Match.Keys("say 咸鱼翻身");
        Match.Until(() => Match.State(Match.One) == "激光雨下落", 30);
        // Pressing G during the fall does not cut it short. The state, the attack flag and the
        // invincible flag all stay set, and the landing still costs the opponent 12.
        Match.Keys("- 2", "G 1", "- 1");
        Assert.Equal("激光雨下落", Match.State(Match.One));
        Assert.True(Match.One.State_Attack && Match.One.IsGod);
        Match.Until(() => Match.State(Match.One) == "walk", 60);
        Assert.Equal(88f, Match.Two.CurrentHealth);
    }

    [Fact]
    public void 激光鱼_SpentBulletIsRemoved()
    {
        Start("激光鱼", "七枷社");
        Match.Keys("G 1");
        // Unity's bool conversion of a destroyed object is false, so this passes once the first
        // bullet is destroyed within 60 frames. If no bullet spawned, [0] throws instead.
        Assert.False(Spawned("bullet", 60)[0]);
    }

    [Fact]
    public void 八神_MaidenGrabHoldsTheOpponentOnlyUntilItsUnlock()
    {
        Start("八神", "七枷社");
        var one = Match.One;
        Match.Gap(5);
        Match.Keys("say 八稚女");
        Match.Until(() => Match.State(one) == "八稚女", 30);
        // Pressing G mid-grab does not end 八稚女. Afterwards, the opponent set 5 ahead stays put, so
        // the grab has let it go.
        Match.Keys("- 2", "G 1", "- 1");
        Assert.Equal("八稚女", Match.State(one));
        Match.Until(() => Match.State(one) == "walk", 110);
        Match.Gap(5);
        Match.Frames(2);
        Assert.Equal(one.transform.position.x + 5, Match.Two.transform.position.x, 2);
    }
}
