/*
 * Plays each side-one fighter through its moves against a side two whose tree is off, checking
 * states, positions, health, colours and spawned clones. Keys, spoken phrases and frame steps are
 * driven through Match. Every test starts from Begin's layout, and Spawned waits for a projectile
 * clone by name. Positions are measured against an x read just before a move. Expected values come
 * from the fixed distances, damage amounts and frame counts the moves use, so changing a move's
 * speed, reach or timing changes these numbers.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using DG.Tweening;

public class FightersOneTests
{
    static Player_Base One => Match.One;
    static Player_Base Two => Match.Two;

    // Starts a match with side two's tree off, lets its opening move end, and sets side two gap units ahead.
    static GameCenter Begin(string one, string two, float gap)
    {
        var gc = Match.Start(one, two);
        Match.Frames(60);
        Match.Gap(gap);
        return gc;
    }

    /// <summary>
    /// Waits up to 40 frames for the clone, whose name carries the (Clone) suffix that Instantiate
    /// adds, then fetches its Projectile.
    /// </summary>
    static Projectile Spawned(string name)
    {
        Match.Until(() => GameObject.Find(name + "(Clone)"), 40);
        return GameObject.Find(name + "(Clone)").GetComponent<Projectile>();
    }

    [Fact]
    public void 卡牌出牌急进急退和语音()
    {
        var gc = Begin("卡牌", "花露水", 4);
        // x is read between the two A presses, so the 6 units asserted below measure the dash
        // alone.
        Match.Keys("A 1");
        var x = One.transform.position.x;
        Match.Keys("- 2", "A 1", "- 5");
        Assert.Equal("急退", Match.State(One));
        Assert.True(One.IsGod);
        Match.Frames(15);
        Assert.Equal(x - 6, One.transform.position.x, 1);
        Assert.False(One.IsGod);
        // Only afterimages with alpha above zero are checked, so faded entries in gc.残影 do not
        // count; each visible one must lie along the 6-unit path.
        var images = gc.残影.Where(o => o.GetComponent<SpriteRenderer>().color.a > 0).ToList();
        Assert.True(images.Count >= 2);
        Assert.All(images, o => Assert.InRange(o.transform.position.x, x - 6, x));
        Match.Keys("D 1");
        x = One.transform.position.x;
        Match.Keys("- 2", "D 1", "- 5");
        Assert.Equal("急进", Match.State(One));
        Assert.True(One.IsGod);
        Match.Frames(15);
        Assert.Equal(x + 6, One.transform.position.x, 1);

        Match.Gap(3);
        Match.Keys("T 1", "- 20");
        Assert.Equal("出牌", Match.State(One));
        Assert.NotEmpty(One.AttackPos.Find("牌(Clone)").GetComponent<牌>().SpawnPais);
        Match.Until(() => Two.CurrentHealth < 100, 200);
        // This wait lets the first 出牌 end, so the state checked after the spoken phrase comes from
        // the voice path.
        Match.Frames(100);
        Match.Keys("say 出牌", "- 1");
        Assert.Equal("出牌", Match.State(One));
    }

    [Fact]
    public void 两边同时急进残影都淡出()
    {
        var gc = Begin("卡牌", "卡牌", 8);
        // D and J are pressed in the same frames, so both sides double-tap forward together; side
        // two does so through J, the minus side of its axis. After 60 frames every entry in the
        // shared gc.残影 must have faded to alpha 0.
        Match.Keys("D J 1", "- 2", "D J 1", "- 5");
        Assert.Equal("急进", Match.State(One));
        Assert.Equal("急进", Match.State(Two));
        Match.Frames(60);
        Assert.All(gc.残影, o => Assert.Equal(0, o.GetComponent<SpriteRenderer>().color.a));
    }

    // Each hand and its flight, reached as 卡牌_出牌 reaches them; cards hit through 单张.OnTriggerEnter2D.
    [Theory]
    [InlineData(1, 1)]
    [InlineData(2, 4)]
    [InlineData(3, 6)]
    [InlineData(4, 1)]
    [InlineData(5, 4)]
    [InlineData(6, 5)]
    public void 牌每手牌飞出命中(int id, int cards)
    {
        // The hand is placed under AttackPos at the same local offset and shrinks to 0.4 scale
        // over 0.2 s, so that Show and 飞出 run as they do in play.
        Begin("卡牌", "花露水", 3);
        var pai = Object.Instantiate(GameCenter.Instance.AllPrefab["牌"], One.AttackPos);
        pai.transform.localPosition = new Vector3(-0.5f, 1.72f, 0);
        var hand = pai.GetComponent<牌>();
        hand.Show(One, id);
        pai.transform.DOScale(0.4f, 0.2f);
        // Hands 1 to 5 must spawn exactly the count in the data, while hand 6 may spawn anywhere
        // from 5 up to 19 cards.
        Assert.InRange(hand.SpawnPais.Count, cards, id == 6 ? 19 : cards);
        // The sum of every card's Damage is the most the hand can deal, so the health lost after
        // the hits must lie between 1 and this sum.
        var damage = hand.SpawnPais.Sum(c => c.Damage);
        Match.Frames(75);
        // 飞出 returns the action that launches the hand, so it is invoked at once.
        hand.飞出(id)();
        // Hands 1 to 4 hurt through their cards. Hands 5 and 6 instead knock side two into 击飞 for
        // exactly 10 and leave a Boom2 that grows and fades.
        if (id < 5)
        {
            Match.Until(() => Two.CurrentHealth < 100, 150);
            // Cards that are already inactive when health first drops count as the ones that hit.
            // The place each one stopped is kept to compare after 150 more frames.
            var hits = hand.SpawnPais.Where(c => !c.gameObject.activeSelf).ToDictionary(c => c, c => c.transform.position);
            Match.Frames(150);
            Assert.InRange(100 - Two.CurrentHealth, 1, damage);
            // c && ... uses Unity's Object truth test, so a card that has been destroyed also
            // passes.
            Assert.All(hand.SpawnPais, c => Assert.False(c && c.gameObject.activeSelf));
            // A card that hit stops where it hit.
            Assert.All(hits, h => Assert.Equal(h.Value, h.Key.transform.position));
            return;
        }
        Match.Until(() => Match.State(Two) == "击飞", 60);
        Assert.Equal(90, Two.CurrentHealth);
        Assert.All(hand.SpawnPais, c => Assert.False(c.gameObject.activeSelf));
        var boom = GameObject.Find("Boom2(Clone)");
        Match.Frames(26);
        // 26 frames after 击飞 the boom has scale 2 and is fading. It is destroyed 10 frames later,
        // which the Object truth test reports as false.
        Assert.Equal(2, boom.transform.localScale.x, 2);
        Assert.True(boom.GetComponent<SpriteRenderer>().color.a < 1);
        Match.Frames(10);
        Assert.False(boom);
    }

    [Fact]
    public void 巨脚陨石煤气罐跳扔与死亡()
    {
        Begin("巨脚", "花露水", 4);
        var tree = One.MyBTAI.BT;
        Match.Keys("T 1");
        var rock = Spawned("陨石").transform;
        var x = rock.position.x;
        Match.Until(() => Two.CurrentHealth == 90, 10);
        Assert.True(rock.position.x > x + 1);

        Match.Frames(60);
        Match.Gap(4);
        Match.Keys("Y 1");
        var can = Spawned("煤气罐");
        Match.Frames(2);
        // Two frames after it appears, the 煤气罐 heads down. By the time its Direction.y turns
        // positive, side two is at 80, 10 below the 陨石 hit.
        Assert.True(can.Direction.y < 0);
        Match.Until(() => can.Direction.y > 0, 120);
        Assert.Equal(80, Two.CurrentHealth, 0);
        Match.Until(() => !can, 120);

        Match.Frames(60);
        Match.Keys("Space 5", "T 1");
        Assert.Equal("跳扔", Match.State(One));
        can = Spawned("煤气罐");
        Match.Frames(2);
        Assert.True(can.Direction.y < 0);
        Match.Until(() => can.Direction.y > 0, 60);
        Match.Until(() => !can, 120);

        Match.Keys("say 巨脚", "- 1");
        Assert.Equal("攻击", Match.State(One));
        // Side one's tree variable Health follows CurrentHealth and catches up within one frame of
        // the 30 damage.
        Assert.Equal(One.CurrentHealth, (float)tree.GetVariable("Health").GetValue());
        One.受到伤害(30);
        Match.Frames(1);
        Assert.Equal(One.CurrentHealth, (float)tree.GetVariable("Health").GetValue());
        var foot = One.GetComponent<巨脚>().foot1;
        // 100 damage kills side one, and the fade of both foot sprites must finish within 51
        // frames.
        One.受到伤害(100);
        Match.Frames(51);
        Assert.Equal(0, foot.color.a, 2);
        Assert.Equal(0, One.GetComponent<巨脚>().foot2.color.a, 2);
    }

    [Fact]
    public void 花露水直线攻击喷水喷洒跳攻突进()
    {
        Begin("花露水", "高坚果", 7);
        var x = One.transform.position.x;
        Match.Keys("G 1", "- 44");
        Assert.Equal(x + 9, One.transform.position.x, 1);
        Assert.Equal(92, Two.CurrentHealth);

        Match.Frames(60);
        Match.Gap(4);
        x = One.transform.position.x;
        Match.Keys("Y 1", "- 35");
        // -3.92 is the standing height that the later asserts return to; Y lifts side one 2.7
        // above it.
        Assert.Equal(-3.92f + 2.7f, One.transform.position.y, 2);
        Assert.Equal(Color.white, Two.MyRender.color);
        // Side two is still white at first and turns green once poison from the spray takes hold.
        Match.Until(() => Two.MyRender.color.Equals(Color.green), 100);
        Assert.Equal("喷水", Match.State(One));
        Match.Until(() => Match.State(One) == "walk", 200);
        Assert.Equal(x + 20, One.transform.position.x, 1);
        Match.Frames(31);
        Assert.Equal(-3.92f, One.transform.position.y, 2);
        // ClearBuff ends the poison, so its ticks and colour do not carry into the next part.
        Two.MyAllSkill.ClearBuff();

        Match.Frames(60);
        Match.Gap(1.5f);
        var hp = Two.CurrentHealth;
        Match.Keys("T 1", "- 45");
        Assert.Equal(Color.green, Two.MyRender.color);
        Match.Frames(100);
        // The range is 8 a second for 1.7 to 2.3 seconds of poison, which allows for when the
        // ticks fall within the wait.
        Assert.InRange(Two.CurrentHealth, hp - 8 * 2.3f, hp - 8 * 1.7f);
        Two.MyAllSkill.ClearBuff();

        Match.Frames(100);
        Match.Gap(3);
        hp = Two.CurrentHealth;
        Match.Keys("Space 10", "G 1", "- 35");
        Assert.Equal(-3.92f, One.transform.position.y, 2);
        Match.Until(() => Match.State(Two) == "击飞", 40);
        Assert.Equal(hp - 10, Two.CurrentHealth, 0);
        Match.Frames(60);
        Assert.Equal(Player_Base.飞行状态.站立, One.IsJumping);

        // A defended splash plays 站防 and pushes back, without attack data and without damage.
        Match.Keys("L 1", "- 30");
        Match.Gap(1);
        hp = Two.CurrentHealth;
        Match.Keys("Space 10", "G 1", "- 40");
        // L is held down rather than tapped, so side two is defending when the splash arrives; it
        // is released once 站防 begins.
        Host.KeyDown(KeyCode.L);
        Match.Until(() => Match.State(Two) == "站防", 40);
        Host.KeyUp(KeyCode.L);
        Assert.Equal(hp, Two.CurrentHealth);
        x = Two.transform.position.x;
        Match.Frames(15);
        // Although no damage is dealt, side two must be pushed more than one unit to the right
        // within 15 frames.
        Assert.True(Two.transform.position.x > x + 1);
        Match.Frames(40);

        // -6 places side two six units to the left, so the double A tap runs toward it and must
        // carry side one 9 units left.
        Match.Gap(-6);
        Match.Keys("A 1");
        x = One.transform.position.x;
        Match.Keys("- 2", "A 1", "- 5");
        Assert.Equal("突进", Match.State(One));
        Assert.True(One.IsGod);
        Match.Frames(40);
        Assert.Equal(x - 9, One.transform.position.x, 1);
    }

    // Poison: one timer at a time, 8 health a second for 10 s, cleared at death.
    [Fact]
    public void 毒只有一个计时器并在死亡时清除()
    {
        Begin("花露水", "高坚果", 3);
        var skill = Two.MyAllSkill;
        skill.AddPoison(10);
        Match.Frames(100);
        // A second AddPoison 100 frames in must replace the first timer, leaving a single 毒(Clone)
        // child.
        skill.AddPoison(10);
        Match.Frames(1);
        Assert.Single(Enumerable.Range(0, Two.transform.childCount), i => Two.transform.GetChild(i).name == "毒(Clone)");
        Match.Frames(497);
        // 100 - 8*12 = 4 counts twelve seconds of ticks: those before the restart plus the full 10
        // s of the second timer. Four frames later the poison ends, the colour returns to white
        // and the child is gone.
        Assert.Equal(100 - 8 * 12, Two.CurrentHealth, 0);
        Assert.Equal(Color.green, Two.MyRender.color);
        Match.Frames(4);
        Assert.Equal(Color.white, Two.MyRender.color);
        Assert.Null(Two.transform.Find("毒(Clone)"));

        skill.AddPoison(10);
        Match.Frames(2);
        // Death 2 frames into a new poison must clear the colour and the child at once.
        Two.受到伤害(100);
        Match.Frames(1);
        Assert.Equal(Color.white, Two.MyRender.color);
        Assert.Null(Two.transform.Find("毒(Clone)"));
    }

    [Fact]
    public void 高坚果变大护盾与样子()
    {
        Begin("高坚果", "花露水", 6);
        Match.Keys("T 1", "- 45");
        Assert.Equal("变大", Match.State(One));
        Assert.Equal(2, One.transform.localScale.y, 2);

        Match.Frames(20);
        bool shield = false, heal = false;
        // Y picks 护盾 or 治疗盾 by chance, so it is tried up to 8 times until both have been seen; if
        // either is never seen, the test fails.
        for (var i = 0; i < 8 && !(shield && heal); i++)
        {
            // Health is cut to 10 first, so the 80 heal fits below 100: 10 + 80 = 90 after 380
            // frames.
            One.受到伤害(One.CurrentHealth - 10);
            var hp = One.CurrentHealth;
            Match.Keys("Y 1", "- 30");
            if (One.BodyCenter.Find("护盾(Clone)"))
            {
                shield = true;
                Assert.True(One.IsGod);
                // The shield keeps side one untouchable for 360 frames and must end within 20
                // more.
                Match.Frames(360);
                Assert.True(One.IsGod);
                Match.Frames(20);
                Assert.False(One.IsGod);
            }
            else
            {
                heal = true;
                Assert.NotNull(One.BodyCenter.Find("治疗盾(Clone)"));
                Match.Frames(380);
                Assert.Equal(hp + 80, One.CurrentHealth, 0);
            }
            Match.Frames(20);
            // Once either shield ends, nothing may remain under BodyCenter.
            Assert.Equal(0, One.BodyCenter.childCount);
        }
        Assert.True(shield && heal);

        var look = One.GetComponent<高坚果>().显示样子;
        foreach (var (hp, name) in new[] { (20f, "大残"), (50f, "受伤"), (80f, "健康") })
        {
            // The amount is CurrentHealth minus the target, so each step lands health on 20, 50
            // and 80; going from 20 to 50, the amount is -30.
            One.受到伤害(One.CurrentHealth - hp);
            Match.Frames(1);
            Assert.Equal(name, look.CurrentState);
        }
    }

    [Fact]
    public void 巨脚跳扔在抛物线之后落地()
    {
        Begin("巨脚", "花露水", 4);
        Match.Keys("Space 5", "T 1");
        Match.Until(() => Match.State(One) == "walk", 80);
        Match.Frames(20);
        Assert.Equal(-3.92f, One.transform.position.y, 2);
    }

    // A ground G before 跳攻 is over does not start a second splash on the lying opponent.
    [Fact]
    public void 花露水跳攻只落一次水()
    {
        Begin("花露水", "高坚果", 3);
        Match.Keys("Space 10", "G 1");
        Match.Until(() => Match.State(Two) == "击飞", 80);
        // The second G comes while side two lies in 击飞, and 90 means that only the first hit of 10
        // landed.
        Match.Keys("G 1", "- 70");
        Assert.Equal(90, Two.CurrentHealth, 0);
    }

    [Fact]
    public void 高坚果朝左变大()
    {
        Begin("卡牌", "高坚果", 3);
        // End starts side two's growth. Side two faces left with a negative x scale, so doubling
        // gives -2 rather than 2.
        Match.Keys("End 1", "- 45");
        Assert.Equal(-2, Two.transform.localScale.x, 2);
    }
}
