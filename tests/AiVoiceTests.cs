/*
 * Drives whole matches through the Match helper to check side two's behaviour tree AI and the
 * speech keyword path. With aiOff false, the tree picks moves by distance and presses side two's
 * keys itself, and the game mirrors its values into tree variables. The JudgeCanAttack,
 * GoToDistance and skill helpers are also called directly, and spoken phrases go through
 * KeywordRecognizer.Hear to start a fighter's move.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using UnityEngine.Windows.Speech;
using Xunit;

public class AiVoiceTests
{
    /// <summary>
    /// A name the tree lacks gives null here instead of throwing, so an Equal against it fails; a
    /// float cast of that null throws instead.
    /// </summary>
    static object Var(Player_Base p, string name)
    {
        return p.MyBTAI.BT.GetVariable(name)?.GetValue();
    }

    [Fact]
    public void TreeEntersTheFarMoveFromAfarThenWalksInToTheNearMove()
    {
        Match.Start("卡牌", "激光鱼", aiOff: false);
        // The tree walks first, fires 射激光 within 5 frames once the gap is 15, and walks again at a
        // gap of 5.
        Match.Until(() => Match.State(Match.Two) == "walk", 100);
        Match.Gap(15);
        Match.Until(() => Match.State(Match.Two) == "射激光", 5);
        Match.Gap(5);
        Match.Until(() => Match.State(Match.Two) == "walk", 100);
        Match.Frames(2);
        // While walking in, the tree holds J, which Input maps to the minus side of the
        // MyHorizontal axis, so side two moves left toward side one.
        Assert.True(Input.GetKey(KeyCode.J));
        var hp = Match.One.CurrentHealth;
        // The near move may only start once the gap has closed to at most 2.5 units, and its hit
        // must cost side one health within 30 frames.
        Match.Until(() => Match.State(Match.Two) == "往前顶", 400);
        Assert.InRange(Match.Two.transform.position.x - Match.One.transform.position.x, 0, 2.5f);
        Match.Until(() => Match.One.CurrentHealth < hp, 30);
    }

    [Fact]
    public void F1StopsSideTwosTree()
    {
        Match.Start("卡牌", "巨脚", aiOff: false);
        // F1 turns side two's tree off. Its x, kept to two decimals over 300 frames, and side
        // one's unchanged health show that nothing acts for side two afterwards.
        Match.Keys("F1 1", "J 1");
        var x = Match.Two.transform.position.x;
        var hp = Match.One.CurrentHealth;
        Match.Frames(300);
        Assert.False(Match.Two.MyBTAI.BT.enabled);
        Assert.Equal(x, Match.Two.transform.position.x, 2);
        Assert.Equal(hp, Match.One.CurrentHealth);
    }

    [Fact]
    public void JudgeCanAttackFailsWhileSideTwoAttacksOrCannotMove()
    {
        Match.Start("卡牌", "巨脚");
        var judge = new JudgeCanAttack();
        // Side one attacking does not make the check fail. Each later step sets one of side two's
        // blocking flags and clears the one before, so every Failure comes from that flag alone.
        Match.One.State_Attack = true;
        Assert.Equal(TaskStatus.Success, judge.OnUpdate());
        Match.Two.State_Attack = true;
        Assert.Equal(TaskStatus.Failure, judge.OnUpdate());
        Match.Two.State_Attack = false;
        Match.Two.CantMove = true;
        Assert.Equal(TaskStatus.Failure, judge.OnUpdate());
        Match.Two.CantMove = false;
        Match.Two.木桩模式 = true;
        Assert.Equal(TaskStatus.Failure, judge.OnUpdate());
    }

    [Fact]
    public void GameWritesItsValuesIntoTheTree()
    {
        Match.Start("卡牌", "巨脚", aiOff: false);
        var two = Match.Two;
        var gap = two.transform.position.x - Match.One.transform.position.x;
        Assert.Equal(gap, (float)Var(two, "NowDistance"), 0.1f);
        Assert.Equal(gap, (float)Var(two, "PlayerDistance"), 0.1f);
        Assert.Same(two.gameObject, Var(two, "Myself"));
        Assert.Equal(1f, Var(two, "攻击欲望"));
        Assert.Equal(100f, Var(two, "Health"));
        Match.Keys("F1 1", "J 1");
        // Created outside any tree and with the tree off, a GoToDistance still reports Running and
        // writes the live gap into its own SharedFloat.
        var go = new GoToDistance { NowDistance = new SharedFloat() };
        Assert.Equal(TaskStatus.Running, go.OnUpdate());
        Assert.Equal(two.transform.position.x - Match.One.transform.position.x, go.NowDistance.Value, 0.001f);
        Match.Gap(1.5f);
        Match.Keys("G 1", "- 20");
        Assert.Equal(1, Var(two, "BeGetAttackCount"));
        Assert.Equal(two.CurrentHealth, Var(two, "Health"));
        Assert.True(two.CurrentHealth < 100);
        Match.Keys("- 60", "Space 1", "- 5");
        Assert.Equal(true, Var(two, "Jump"));
        Match.Keys("- 80");
        Assert.Equal(false, Var(two, "Jump"));
    }

    [Fact]
    public void CloseAndFarSkillEnterTheNamedMove()
    {
        Match.Start("卡牌", "巨脚");
        var ai = Match.Two.MyBTAI;
        ai.CloseSkill("攻击");
        Match.Frames(1);
        Assert.Equal("攻击", Match.State(Match.Two));
        Match.Until(() => !Match.Two.State_Attack, 100);
        ai.CloseRangeSkill = new IntoAnimation();
        ai.FarSkill("陨石");
        Match.Frames(1);
        Assert.Equal("陨石", Match.State(Match.Two));
    }

    [Fact]
    public void HeardPhraseStartsItsFightersMove()
    {
        Match.Start("卡牌", "巨脚");
        Match.Keys("say 出牌");
        Assert.Equal("出牌", Match.State(Match.One));
        // Hear returns false only when no running recognizer holds the phrase, so destroying
        // GameCenter and letting a frame pass must leave none for 出牌.
        Object.Destroy(GameCenter.Instance.gameObject);
        Match.Frames(1);
        Assert.False(KeywordRecognizer.Hear("出牌"));
    }

    [Fact]
    public void AfterARoundTheNextPairsPhrasesAreHeard()
    {
        // Each side gets a comma list of fighters, one for each round; side two's second entry,
        // 巨脚, comes in as a clone after the first one loses.
        var gc = Match.Start("卡牌,巨脚", "矿工,巨脚");
        Assert.True(KeywordRecognizer.Hear("牛蛙"));
        // With health at 1, the single G hit ends the round, so GameStart stays false until the
        // next round begins.
        Match.Two.CurrentHealth = 1;
        Match.Gap(1.5f);
        Match.Keys("G 1", "- 30");
        Assert.False(gc.GameStart);
        Match.Until(() => gc.GameStart, 800);
        Match.Frames(110);
        Assert.Equal("巨脚(Clone)", Match.Two.name);
        // 牛蛙 was heard in the first round but not after the change, so recognizers follow the
        // fighters in play, and the new pair's phrases then start their moves.
        Assert.False(KeywordRecognizer.Hear("牛蛙"));
        Match.Keys("say 巨脚");
        Assert.Equal("攻击", Match.State(Match.Two));
        Match.Keys("say 出牌");
        Assert.Equal("出牌", Match.State(Match.One));
    }
}
