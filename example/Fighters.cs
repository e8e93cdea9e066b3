// The fighter prefabs that Unity's editor would hold, built from one plain table per fighter (shared/FIGHTERS.md).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using BansheeGz.BGSpline.Curve;

/// <summary>
/// Build reads a fighter's rows through Rows twice, once for the ActionList in Move and once for
/// the animator states in Controller, so each move becomes both a MyEvent and a state of the same
/// name. Voice adds the speech entry and Skills the opponent tree's moves. Table and Skills are
/// indexed directly by the fighter name, so a name missing from either throws KeyNotFoundException.
/// Voice is read with TryGetValue, so a fighter can lack an entry there.
/// </summary>
public static class Fighters
{
    // A row: state name, keys ("" = entered by name only), clip length, damage, then items:
    // "T FUNCTION" an animation event at T seconds, "EVENT>METHOD" / "EVENT>>METHOD" a persistent call
    // on that MyEvent event with no argument / with the event's own arguments, "TRIGGER->STATE" a transition,
    // "loop" (else it goes on to walk at its end).
    public static readonly Dictionary<string, object[][]> Table = new Dictionary<string, object[][]>
    {
        ["卡牌"] = new[]
        {
            Row("攻击", "J", 0.5f, 8, "0.25 攻击对方_Event"),
            Row("出牌", "U", 0.6f, 0, "0.3 卡牌_出牌"),
            Row("急进", "D D", 0.3f, 0, "OnInputBeginAttackExtra>卡牌_急进"),
            Row("急退", "A A", 0.3f, 0, "OnInputBeginAttackExtra>卡牌_急退"),
        },
        ["巨脚"] = new[]
        {
            Row("攻击", "J", 0.5f, 10, "0.25 攻击对方_Event"),
            Row("陨石", "U", 0.8f, 0, "0.2 巨脚_抛出陨石"),
            Row("煤气罐", "I", 0.6f, 0, "0.2 投射_扔煤气罐"),
            Row("跳扔", "Fly U", 1.1f, 0, "0 停止跳跃", "0.1 投射_跳扔煤气罐", "1.1 跳跃结束"),
        },
        ["花露水"] = new[]
        {
            Row("直线攻击", "J", 0.9f, 8, "0.05 花露水_直线攻击", "0.6 攻击对方_Event"),
            Row("喷洒", "U", 1.0f, 0, "0.05 花露水_喷洒"),
            Row("跳攻", "Fly J", 2.05f, 0, "0.05 花露水_跳攻"),
            Row("喷水", "I", 5.0f, 0, "0.05 花露水_花露水喷水"),
            Row("突进", "D D", 0.8f, 6, "OnInputBeginAttackExtra>花露水_突进", "0 花露水_突进无敌", "0.4 攻击对方_Event"),
        },
        ["高坚果"] = new[]
        {
            Row("攻击", "J", 0.5f, 8, "0.25 攻击对方_Event"),
            Row("变大", "U", 1.0f, 0, "0.1 高坚果_变大"),
            Row("护盾", "I", 0.5f, 0, "0.1 通用_加护盾", "OnOverAnimationAnimatorExtra>通用_攻击结束"),
        },
        ["矿工"] = new[]
        {
            Row("伸钩", "J", 0.5f, 0, "0.1 矿工_伸出钩子"),
            Row("炸弹", "U", 0.5f, 0, "0.2 矿工_发射炸弹"),
            Row("大招", "", 0.8f, 0, "0.05 矿工_大招", "0.8 矿工_判断是否正在大招"),
        },
        ["激光鱼"] = new[]
        {
            Row("射激光", "J", 0.5f, 6, "0.05 射激光"),
            Row("连射", "U", 0.9f, 6, "0.1 连射三发", "0.35 连射三发", "0.6 连射三发"),
            Row("跳攻", "Fly J", 0.5f, 6, "0.05 激光鱼_跳攻", "0.5 跳跃结束"),
            Row("下射", "Fly U", 0.5f, 6, "0.05 激光鱼_向下射激光"),
            Row("嘴攻", "K", 0.6f, 8, "0.05 激光鱼_嘴攻", "0.3 攻击对方_Event"),
            Row("往前顶", "I", 0.7f, 8, "0.05 激光鱼_往前顶", "0.35 攻击对方_Event"),
            Row("滑铲", "D D", 0.5f, 6, "OnInputBeginAttackExtra>激光鱼_闪避向前", "0.25 攻击对方_Event"),
            Row("激光雨", "", 1.0f, 12, "0 激光鱼_激光雨", "OnOverAnimationAnimatorExtra>>空操作", "连招->激光雨下落"),
            Row("激光雨下落", "", 1.0f, 12, "loop", "0.5 攻击对方_Event", "连招->walk"),
        },
        ["七枷社"] = new[]
        {
            Row("攻击", "J", 0.5f, 8, "0.25 攻击对方_Event"),
            Row("乱打", "U", 2.0f, 4, "0.05 七枷社_乱打", "0.4 攻击对方_Event", "0.8 攻击对方_Event", "1.2 攻击对方_Event", "1.6 攻击对方_Event"),
            Row("空中打击", "Fly J", 0.5f, 8, "0.05 七枷社_空中打击", "0.25 攻击对方_Event"),
            Row("冲拳", "LeftShift J", 0.5f, 10, "0.05 向前位移", "0.3 攻击对方_Event"),
            Row("大招", "", 1.2f, 10, "0.3 攻击对方_Event", "0.6 攻击对方_Event", "0.9 攻击对方_Event"),
        },
        ["八神"] = new[]
        {
            Row("暗勾手", "J", 0.5f, 0, "0.05 八神_暗勾手"),
            Row("葵花", "U", 0.5f, 0, "OnInputBeginAttackExtra>>葵花"),
            Row("葵花1", "", 0.5f, 6, "0 八神_葵花1位移", "0.25 攻击对方_Event", "连招->葵花2"),
            Row("葵花2", "", 0.5f, 6, "0 八神_葵花2位移", "0.25 攻击对方_Event", "连招->葵花3"),
            Row("葵花3", "", 0.5f, 8, "0.25 攻击对方_Event"),
            Row("八稚女开始", "", 0.6f, 0, "0 八稚女向前位移"),
            Row("八稚女", "", 2.0f, 5, "0 通用_正在攻击", "0 锁定对手", "0.4 攻击对方_Event", "0.8 攻击对方_Event", "1.2 攻击对方_Event", "1.8 取消锁定"),
        },
        ["火神"] = new[]
        {
            Row("火焰", "J", 0.6f, 0, "0.05 火焰"),
            Row("焰爆", "U", 0.6f, 0, "0.3 攻击对方_Event", "OnFrameAttackExtra>>焰爆"),
            Row("大招", "", 0.8f, 0, "OnInputBeginAttackExtra>>火缠"),
        },
    };

    // Voice phrases and the Skill_Mod method each starts.
    static readonly Dictionary<string, string[]> Voice = new Dictionary<string, string[]>
    {
        ["卡牌"] = new[] { "出牌", "大招_卡牌" },
        ["巨脚"] = new[] { "巨脚", "大招_巨脚" },
        ["矿工"] = new[] { "牛蛙", "大招_矿工牛蛙" },
        ["激光鱼"] = new[] { "咸鱼翻身", "大招_咸鱼翻身" },
        ["七枷社"] = new[] { "好棒棒", "大招_七枷社好棒棒" },
        ["八神"] = new[] { "八稚女", "大招_八神大招" },
        ["火神"] = new[] { "火神", "大招_火神大招" },
    };

    // The opponent tree's near move (BTAI.CloseSkill) and, where there is one, its far move (BTAI.FarSkill).
    static readonly Dictionary<string, string[]> Skills = new Dictionary<string, string[]>
    {
        ["卡牌"] = new[] { "攻击", "出牌" },
        ["巨脚"] = new[] { "攻击", "陨石" },
        ["花露水"] = new[] { "直线攻击" },
        ["高坚果"] = new[] { "攻击" },
        ["矿工"] = new[] { "伸钩" },
        ["激光鱼"] = new[] { "往前顶", "射激光" },
        ["七枷社"] = new[] { "攻击" },
        ["八神"] = new[] { "暗勾手", "暗勾手" },
        ["火神"] = new[] { "火焰" },
    };

    /// <summary>
    /// Packs one row as {name, keys, length, damage, items}, which Move and Controller read back by
    /// these indexes. Damage is a float parameter, so an int literal such as 8 is stored as a boxed
    /// float. Move's (float) unboxing casts need that, and a boxed int there would throw
    /// InvalidCastException.
    /// </summary>
    static object[] Row(string name, string keys, float length, float damage, params string[] items)
    {
        return new object[] { name, keys, length, damage, items };
    }

    // Fighters without their own dash on these keys get Skill_Mod's common one.
    static readonly object[][] Basics =
    {
        Row("闪避向前", "D D", 0.5f, 0, "OnInputBeginAttackExtra>闪避向前"),
        Row("急退", "A A", 0.5f, 0, "OnInputBeginAttackExtra>急退"),
    };

    static IEnumerable<object[]> Rows(string fighter)
    {
        // Basics are matched by exact key text, not by state name. 卡牌 lists both "D D" and "A A",
        // so it gets neither basic, and 巨脚 lists neither and gets both. 花露水 lists only "D D" and
        // gets only 急退. The fighter's own rows come first in the result.
        return Table[fighter].Concat(Basics.Where(b => !Table[fighter].Any(r => (string)r[1] == (string)b[1])));
    }

    public static GameObject Build(string fighter)
    {
        var root = Host.Prefab(fighter);
        // Layer 6 is bit 64, the mask Projectile's overlap test searches, so projectiles can hit
        // the fighter only on this layer.
        root.layer = 6;
        var attackPos = Child(root, "AttackPos", new Vector3(1, 0.5f, 0));
        var bodyCenter = Child(root, "BodyCenter", new Vector3(0, 0.5f, 0));
        var collider = root.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(1.2f, 3);
        var animator = root.AddComponent<Animator>();
        animator.enabled = false;
        animator.runtimeAnimatorController = Controller(fighter);
        var me = root.AddComponent<Player_Base>();
        var skill = root.AddComponent<Skill_Mod>();
        var ai = root.AddComponent<BTAI>();
        var tree = root.AddComponent<BehaviorTree>();
        tree.enabled = false;
        me.animator = animator;
        me.MyAllSkill = skill;
        me.MyBTAI = ai;
        me.MyRender = root.AddComponent<SpriteRenderer>();
        me.MyCollider = collider;
        me.Collideroffset = new[] { Vector2.zero, new Vector2(0, -1), new Vector2(0, -0.5f) };
        me.AttackPos = attackPos.transform;
        me.BodyCenter = bodyCenter.transform;
        me.NoRotateObj = new List<Transform>();
        // This makes one MyEvent per row, in Rows' order: own rows, then added basics. Parts later
        // edits these same objects, which is why Parts is called only after this.
        me.ActionList = Rows(fighter).Select(row => Move(skill, row)).ToList();
        me.AllSpeech = new List<Speech>();
        // 花露水 and 高坚果 have no Voice entry and keep an empty AllSpeech.
        if (Voice.TryGetValue(fighter, out var voice))
        {
            var speech = new Speech { Name_ = voice[0], action = new UnityEvent() };
            // For 卡牌 the Speech is named 出牌 and calls Skill_Mod.大招_卡牌 with no argument.
            speech.action.AddPersistentCall(skill, voice[1], PersistentListenerMode.Void);
            me.AllSpeech.Add(speech);
        }
        ai.BT = tree;
        ai.myself = me;
        ai.CloseRangeSkill = new IntoAnimation();
        ai.FarRangeSkill = new IntoAnimation();
        // Both range events hold the same call to 通用_进入动画. Which move is meant travels separately,
        // as the string argument of the CloseSkill and FarSkill invocations below.
        ai.CloseRangeSkill.AddPersistentCall(skill, "通用_进入动画");
        ai.FarRangeSkill.AddPersistentCall(skill, "通用_进入动画");
        // Tasks are added in this order, ending with the near/far choice. GetDistance's shared
        // variable has the name NowDistance, the same name every Distance comparison gives its
        // float1.
        tree.AddTask(new JudgeGameStart());
        tree.AddTask(new GameStart { Myself = new SharedGameObject { Name = "Myself" } });
        tree.AddTask(new GetDistance { NowDistance = new SharedFloat { Name = "NowDistance" } });
        tree.AddTask(Invoke("Forward"));
        tree.AddTask(new JudgeCanAttack());
        tree.AddTask(new CDOver());
        // Up close the J key and the near move; from afar the ranged move, for a fighter that has one.
        var near = new Sequence();
        if (fighter != "花露水")
        {
            // Walk in before attacking; 花露水's 直线攻击 is a long lunge that hits from where it stands.
            near.children.Add(Distance(FloatComparison.Operation.LessThan, 2.5f));
        }
        if (fighter == "矿工")
        {
            // For 矿工 the 判断角度 task sits between the range check and the J press, so the Sequence
            // stops there if it fails.
            near.children.Add(new 判断角度());
        }
        near.children.Add(Invoke("J_Key_Down"));
        // The near move's name, such as 攻击 for 卡牌, reaches BTAI.CloseSkill as a plain string.
        near.children.Add(Invoke("CloseSkill", Skills[fighter][0]));
        // The Selector tries the near Sequence first and the far one only when near fails. For a
        // fighter with both, neither distance check passes between 2.5 and 14, so no move is
        // chosen there.
        var choice = new Selector();
        choice.children.Add(near);
        // Only 卡牌, 巨脚, 激光鱼 and 八神 list two moves, and 八神's far move is 暗勾手 again.
        if (Skills[fighter].Length > 1)
        {
            // Far is past 14: the sides fly in from 30 apart and land 10 apart, and a ranged hit pushes about 3 more.
            var far = new Sequence();
            far.children.Add(Distance(FloatComparison.Operation.GreaterThan, 14));
            far.children.Add(Invoke("FarSkill", Skills[fighter][1]));
            choice.children.Add(far);
        }
        tree.AddTask(choice);
        // Parts runs last because it edits ActionList entries and hangs children on the finished
        // root.
        Parts(fighter, root, me);
        return root;
    }

    static Task Invoke(string method, string argument = "")
    {
        // The method gets one string, which is empty when none is given, as for Forward and
        // J_Key_Down.
        return new InvokeMethod { componentName = "BTAI", methodName = method, stringArgument = argument };
    }

    static Task Distance(FloatComparison.Operation operation, float value)
    {
        // float1 is the shared NowDistance and float2 the fixed limit, so Distance(LessThan, 2.5f)
        // passes while NowDistance is under 2.5.
        return new FloatComparison { operation = operation, float1 = new SharedFloat { Name = "NowDistance" }, float2 = value };
    }

    static GameObject Child(GameObject parent, string name, Vector3 local)
    {
        var child = new GameObject(name);
        // Parenting with worldPositionStays false and then setting localPosition makes the given
        // offset relative to the parent, wherever the parent is.
        child.transform.SetParent(parent.transform, false);
        child.transform.localPosition = local;
        return child;
    }

    // Persistent calls are wired on the prefab, so Instantiate points them at the copy's Skill_Mod.
    static MyEvent Move(Skill_Mod skill, object[] row)
    {
        var m = new MyEvent { Name_ = (string)row[0], Attackdata_ = new AttackData() };
        m.Attackdata_.Damage = (float)row[3];
        // Every move starts with a 2 by 3 AttackArea, which Parts replaces for 花露水 and for 激光雨下落.
        m.Attackdata_.AttackArea = new Vector2(2, 3);
        // Only moves that do damage get the hit effect, so a damage-0 row such as 出牌 gets an empty
        // list.
        m.Attackdata_.AttackFx = (float)row[3] > 0 ? new List<string> { "TargetHitExplosion" } : new List<string>();
        // "Fly U" gives [Fly, U], and an empty key string gives an empty list, so that move is
        // reached only by name. Enum.Parse is case-sensitive and throws on a name MyKeyCode lacks.
        m.Attackdata_.KeyList = ((string)row[1]).Split(' ', System.StringSplitOptions.RemoveEmptyEntries)
            .Select(k => (MyKeyCode)System.Enum.Parse(typeof(MyKeyCode), k)).ToList();
        // Timed items have no '>', and "TRIGGER->STATE" items contain one but are excluded by the
        // "->" test and left to Controller, so only persistent-call items pass.
        foreach (var item in ((string[])row[4]).Where(i => i.Contains('>') && !i.Contains("->")))
        {
            var own = item.Contains(">>");
            // With RemoveEmptyEntries, both "OnInputBeginAttackExtra>葵花" and
            // "OnInputBeginAttackExtra>>葵花" split into the same two parts. The doubled '>'
            // therefore survives only in the own flag.
            var parts = item.Split('>', System.StringSplitOptions.RemoveEmptyEntries);
            // The first part must be the exact name of a public field on MyEvent holding a
            // UnityEventBase. For any other name GetField returns null and GetValue throws
            // NullReferenceException.
            var evt = (UnityEventBase)typeof(MyEvent).GetField(parts[0]).GetValue(m);
            // EventDefined passes the event's own arguments to the method, while Void calls it
            // with none.
            evt.AddPersistentCall(skill, parts[1], own ? PersistentListenerMode.EventDefined : PersistentListenerMode.Void);
        }
        return m;
    }

    static RuntimeAnimatorController Controller(string fighter)
    {
        var c = new RuntimeAnimatorController();
        // The third argument marks a looping state, and the fourth names the state entered when a
        // non-looping one ends.
        c.AddState("idle", 1, true);
        c.AddState("walk", 1, true);
        c.defaultState = "walk";
        c.AddState("jump", 1, false, "walk");
        c.AddState("受击", 0.3f, false, "walk").AddEvent(0.3f, "可以移动");
        c.AddState("站防", 0.3f, false, "walk").AddEvent(0.3f, "可以移动");
        // 击飞 fires 通用_倒地状态 at its very end, 0.8, then goes to 倒地, which loops until the 起身 trigger
        // set below.
        c.AddState("击飞", 0.8f, false, "倒地").AddEvent(0.8f, "通用_倒地状态");
        c.AddState("倒地", 1, true);
        c.AddState("起身", 0.3f, false, "walk").AddEvent(0.3f, "无状态");
        // Transitions take (from, trigger, to), and this jump transition is given no source state.
        c.AddTransition(null, "jump", "jump");
        c.AddTransition("倒地", "起身", "起身");
        if (fighter == "矿工")
        {
            // 矿工 adds 矿工_受击 at the start of 击飞 and 复位 at the end of 起身, next to the events those
            // states already have.
            c.GetState("击飞").AddEvent(0, "矿工_受击");
            c.GetState("起身").AddEvent(0.3f, "复位");
        }
        // These are the same Rows as in Build, so every ActionList entry has a state of the same
        // name.
        foreach (var row in Rows(fighter))
        {
            var items = (string[])row[4];
            var name = (string)row[0];
            // A "loop" item makes the state loop with no next state. Any other move returns to
            // walk after its length, for example 攻击 after 0.5.
            var state = c.AddState(name, (float)row[2], items.Contains("loop"), items.Contains("loop") ? null : "walk");
            // StateOver goes on move states only, not on the common states above.
            state.AddBehaviour<StateOver>();
            foreach (var item in items)
            {
                var at = item.IndexOf(' ');
                // A timed item starts with a digit and has a space after the time: "0.25
                // 攻击对方_Event" gives at = 4 and an event at 0.25 calling 攻击对方_Event. "loop" and
                // "EVENT>METHOD" items match neither branch and are skipped here.
                if (at > 0 && char.IsDigit(item[0]))
                {
                    // Invariant culture keeps '.' as the decimal mark whatever the machine's
                    // locale. The function name is everything after the first space.
                    state.AddEvent(float.Parse(item.Substring(0, at), CultureInfo.InvariantCulture), item.Substring(at + 1));
                }
                else if (item.Contains("->"))
                {
                    // In 激光雨, "连招->激光雨下落" gives a transition from 激光雨, on trigger 连招, to 激光雨下落.
                    var t = item.Split("->");
                    c.AddTransition(name, t[0], t[1]);
                }
            }
        }
        return c;
    }

    // Each fighter's own parts (钩子, 巨脚, 高坚果) and hit boxes.
    static void Parts(string fighter, GameObject root, Player_Base me)
    {
        if (fighter == "巨脚")
        {
            var feet = root.AddComponent<巨脚>();
            feet.myself = me;
            // The feet are child sprites 0.3 to either side of the root and 1.4 below it.
            feet.foot1 = Child(root, "foot1", new Vector3(-0.3f, -1.4f, 0)).AddComponent<SpriteRenderer>();
            feet.foot2 = Child(root, "foot2", new Vector3(0.3f, -1.4f, 0)).AddComponent<SpriteRenderer>();
        }
        if (fighter == "花露水")
        {
            // Tall enough to reach a standing opponent from 喷水's glide, 2.7 above the ground.
            me.AttackArea = new Vector2(2, 4);
            // ActionList is already filled, so this replaces the 2 by 3 area Move gave every 花露水
            // move, basics included.
            me.ActionList.ForEach(m => m.Attackdata_.AttackArea = me.AttackArea);
        }
        if (fighter == "激光鱼")
        {
            // The rain reaches the ground from the top of the leap (AttackPos 5.5 above the ground).
            me.ActionList.Find(m => m.Name_ == "激光雨下落").Attackdata_.AttackArea = new Vector2(2, 12);
        }
        if (fighter == "高坚果")
        {
            var nut = root.AddComponent<高坚果>();
            nut.Myself = me;
            // The nut's look runs on its own child Animator with three looping states, apart from
            // the root's move controller.
            var look = new RuntimeAnimatorController();
            look.AddState("健康", 1, true);
            look.AddState("受伤", 1, true);
            look.AddState("大残", 1, true);
            nut.显示样子 = Child(root, "显示样子", Vector3.zero).AddComponent<Animator>();
            nut.显示样子.runtimeAnimatorController = look;
        }
        if (fighter == "矿工")
        {
            var hook = root.AddComponent<钩子>();
            // HookPoint and Hook start at the same local point (0.5, 1). Point1 is HookPoint
            // itself, while Point2 is Hook's child 0.5 below it, so it moves with Hook.
            hook.HookPoint = Child(root, "HookPoint", new Vector3(0.5f, 1, 0)).transform;
            hook.myself = Child(root, "Hook", new Vector3(0.5f, 1, 0)).transform;
            hook.AngelDelta = hook.ConstAngelDelta;
            hook.Point1 = hook.HookPoint;
            hook.Point2 = Child(hook.myself.gameObject, "Point2", new Vector3(0, -0.5f, 0)).transform;
            hook.线 = root.AddComponent<LineRenderer>();
        }
    }

    // The effect and projectile prefabs that the moves ask GameCenter.AllPrefab for.
    public static List<GameObject> Effects()
    {
        var list = new List<GameObject>();
        // These names get bare prefabs, with no component added here.
        foreach (var name in new[] { "Ready", "GO", "paiboom", "FlamethrowerSharpFire", "IceFloorTrail", "LightningFloorBlueTrail",
            "SmokeWhiteTrail", "SoftFireTrail", "毒", "护盾", "治疗盾", "花露水喷洒", "花露水爆水", "花露水喷水",
            "TargetHitExplosion", "SparkRadialExplosionYellow", "光圈" })
        {
            list.Add(Host.Prefab(name));
        }
        var boom = Host.Prefab("Boom2");
        boom.AddComponent<SpriteRenderer>();
        boom.AddComponent<AutoScale>();
        list.Add(boom);
        foreach (var name in new[] { "陨石", "煤气罐", "手雷", "bullet", "猪" })
        {
            var p = Host.Prefab(name);
            p.AddComponent<SpriteRenderer>();
            // Each projectile keeps Projectile's field defaults: speed 10, lifetime 2, damage 10.
            // Its hit box follows its own scale.
            p.AddComponent<Projectile>();
            list.Add(p);
        }
        var fire = Host.Prefab("Fire");
        var flame = fire.AddComponent<FireAttack>();
        flame.AttackFx = new List<string> { "TargetHitExplosion" };
        // Set writes the fields by name, so non-public ones work too. Each boxed value must suit
        // the field's type; a float field, for instance, needs 1f rather than 1.
        Set(flame, "StartColliderBox", new Vector2(1, 1));
        Set(flame, "EndColliderBox", new Vector2(6, 2));
        Set(flame, "Duringtime", 1f);
        Set(flame, "CenterPos", new Vector3(0.5f, 0, 0));
        Set(flame, "EndCenterPos", new Vector3(3, 0, 0));
        list.Add(fire);
        list.Add(Cards());
        list.Add(Hooks());
        return list;
    }

    static GameObject Cards()
    {
        var card = Host.Prefab("单牌");
        card.AddComponent<SpriteRenderer>();
        // The single card is a trigger, and it is the prefab 牌 refers to through its 单牌 field.
        card.AddComponent<BoxCollider2D>().isTrigger = true;
        card.AddComponent<单张>();
        var hand = Host.Prefab("牌");
        var pai = hand.AddComponent<牌>();
        pai.单牌 = card;
        pai.AllPai = new List<同种花色>();
        // This makes four suits of 13 sprites and a fifth of 2, 54 in all, named suit-number, so
        // the last one is "4-1".
        for (var suit = 0; suit < 5; suit++)
        {
            // ToList runs the Select during this iteration. A deferred query would read suit after
            // the loop ends, when it is 5.
            var sprites = Enumerable.Range(0, suit < 4 ? 13 : 2).Select(n => new Sprite { name = suit + "-" + n }).ToList();
            pai.AllPai.Add(new 同种花色 { pais = sprites });
        }
        return hand;
    }

    static GameObject Hooks()
    {
        var root = Host.Prefab("HookAnimation");
        var anim = root.AddComponent<HookAnimation>();
        anim.Hooks = new List<Hook>();
        for (var i = 0; i < 2; i++)
        {
            var h = Child(root, "Hook" + i, Vector3.zero);
            h.AddComponent<SpriteRenderer>();
            var hook = h.AddComponent<Hook>();
            hook.MyCurve = h.AddComponent<BGCurve>();
            hook.MyCurve.AddPoint(new BGCurvePoint());
            // The two hooks mirror each other through 2i-1 and 4i-2. Hook0 gets MidPointLocal (-1,
            // 4) and endpoint (-2, -2), and Hook1 gets (1, 4) and (2, -2).
            hook.MidPointLocal = new Vector3(2 * i - 1, 4, 0);
            hook.AnimationEndpointLocal = new Vector3(4 * i - 2, -2, 0);
            anim.Hooks.Add(hook);
        }
        return root;
    }

    public static void Set(object target, string field, object value)
    {
        // This searches public and non-public instance fields of the object's own type, so private
        // fields declared in a base class are not found. An unknown name makes GetField return
        // null and SetValue throw NullReferenceException, and a value of the wrong type throws
        // ArgumentException.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }
}
