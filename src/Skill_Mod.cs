/*
 * Runs one fighter's skills and hit reactions with DOTween. Each skill method sets state flags on
 * the Player_Base found on the same object, such as attacking, turn lock, invulnerability and move
 * lock. It then starts tweens or sequences that move the transform, spawn prefabs from
 * GameCenter.Instance.AllPrefab and play sounds, and registers them by name through 增加技能, so
 * starting a skill under a name already in use kills the old one. 打断 kills everything registered.
 * The methods taking (Player_Base, MyEvent) share one signature and act on the opponent passed in,
 * reaching that opponent's own Skill_Mod through MyAllSkill. Start must run before any skill,
 * because it fills Myself and myhook.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

/// <summary>
/// Within this class, State_Attack is cleared only by 通用_攻击结束, 通用_受击, 可以移动, 无状态, 无攻击和倒地, 通用_解除_愣住
/// and the completion callbacks in 花露水_花露水喷水, 激光鱼_激光雨 and 检测是否八稚女攻击模式. A skill that sets it stays
/// locked until one of these runs.
/// </summary>
public class Skill_Mod : MonoBehaviour
{
    public Player_Base Myself;
    public 钩子 myhook;
    /// <summary>
    /// Each name holds at most one Sequence. Entries are added or replaced but never removed, so 打断
    /// walks every name used so far.
    /// </summary>
    public Dictionary<string, Sequence> 所有技能 = new Dictionary<string, Sequence>(); //若现在已存在，那么之前的技能中断
    /// <summary>
    /// Same scheme for single Tweeners. 取消锁定 finds the lock tween here under the key "锁定对手".
    /// </summary>
    public Dictionary<string, Tweener> 所有动画 = new Dictionary<string, Tweener>(); //若现在已存在，那么之前的技能中断

    public Sequence 动画队列;
    /// <summary>
    /// Offset added to this transform's position for each afterimage spawned by 卡牌_急退 and 卡牌_急进.
    /// Only z is non-zero.
    /// </summary>
    Vector3 canyin = new Vector3(0, 0, 0.45f);
    /// <summary>
    /// The single running poison timer. It is null when no poison is active. AddPoison replaces it
    /// and ClearBuff kills it.
    /// </summary>
    Tweener 毒计时器;
    /// <summary>
    /// Poison effect parented to this object. It is created only when this field is null, so it
    /// survives a timer restart and is reused.
    /// </summary>
    GameObject 毒气fx;
    /// <summary>
    /// Tweened from 0 to 1 over five seconds only to drive 对手锁定 on each update. It is never reset,
    /// so later locks tween from 1 to 1, which still runs the full five seconds of updates.
    /// </summary>
    float 锁定time = 0;
    public bool 矿工勾中 = false;
    /// <summary>
    /// Set to true on the opponent by 矿工_大招. While it is true, 可以移动 returns early. Nothing in this
    /// class sets it back to false.
    /// </summary>
    public bool 矿工攻击 = false;
    /// <summary>
    /// The last knockback this instance started on an opponent. 击退 kills it before starting
    /// another, so two pushes never tween the same x at once.
    /// </summary>
    private Tweener beatback = null;
    private Tweener 击飞tween = null;
    /// <summary>
    /// Bezier parameter shared by every launch this instance starts. It ends at 1 after a launch
    /// and is reset to 0 only when a previous 击飞tween exists.
    /// </summary>
    private float 击飞T = 0;
    /// <summary>
    /// Kills any previous tween stored under the same name before storing the new one, so
    /// re-triggering a skill cuts off its earlier motion. Kill does not complete the old tween, so
    /// its OnComplete callbacks do not run.
    /// </summary>
    public void 增加技能(string Name_, Tweener tweener)
    {
        if(所有动画.ContainsKey(Name_))
        {
            if(所有动画[Name_] != null) 所有动画[Name_].Kill();
            所有动画[Name_] = tweener;
        }
        else
        {
            所有动画.Add(Name_, tweener);
        }
    }
    /// <summary>
    /// Sequence counterpart of the overload above, storing into 所有技能 instead of 所有动画.
    /// </summary>
    public void 增加技能(string Name_,Sequence sequence)
    {
        if(所有技能.ContainsKey(Name_))
        {
            if(所有技能[Name_] != null) 所有技能[Name_].Kill();
            所有技能[Name_] = sequence;
        }
        else
        {
            所有技能.Add(Name_, sequence);
        }
    }
    /// <summary>
    /// Kills every registered sequence and tween. Their OnComplete callbacks do not run, so flags
    /// those callbacks would have cleared stay as they are. Unregistered tweens, such as delayed
    /// resets and projectile flights, keep running. Animator speed and height are left untouched;
    /// 复位 handles those.
    /// </summary>
    public void 打断_无复位()
    {
        foreach (KeyValuePair<string, Sequence> skill in 所有技能)
        {
            if (skill.Value!=null)
            {
                skill.Value.Kill();
            }
        }
        foreach (KeyValuePair<string, Tweener> skill in 所有动画)
        {
            if (skill.Value != null)
            {
                skill.Value.Kill();
            }
        }
        // An interrupt while airborne must also end the jump, or the jump state would outlive the
        // killed motion.
        if (Myself.IsJumping != Player_Base.飞行状态.站立)
        {
            Myself.跳跃结束();
            Myself.停止跳跃();
        }
    }
    public void 打断()
    {
        打断_无复位();
        复位();
    }
    /// <summary>
    /// Undoes the animator freeze set by 激光鱼_激光雨 or 通用_愣住. It snaps the body back to ground height
    /// (SpawnPoint1 y plus Ground_Offset) with a zero-length tween. It does this only when the body
    /// is above ground and never lifts a body that is below.
    /// </summary>
    public void 复位()
    {
        Myself.animator.speed = 1;
        if (transform.position.y > GameCenter.Instance.SpawnPoint1.position.y + Myself.Ground_Offset)
            transform.DOMoveY(GameCenter.Instance.SpawnPoint1.position.y + Myself.Ground_Offset, 0);
    }

    /// <summary>
    /// Both lookups are on this GameObject. Any skill called before Start dereferences a null
    /// Myself.
    /// </summary>
    void Start()
    {
        myhook = GetComponent<钩子>();
        Myself = GetComponent<Player_Base>();
    }
    /// <summary>
    /// Invulnerable backdash: distance -6 times FaceDirection is always backward, over 0.2 s. IsGod
    /// is not cleared here.
    /// </summary>
    public void 卡牌_急退()
    {
        Myself.State_Attack = true;
        Myself.IsGod = true;
        Myself.FaceTurn = false;
        float canyincd = 0;
        增加技能("卡牌_急退", 水平位移(-6, 0.2f, Ease.Linear).OnUpdate(() =>
        {
            // The afterimage cooldown counts down by deltaTime. At 60 fps (about 0.0167 s per
            // frame), 0.02 becomes 0.0033, then -0.0134, so an afterimage appears every other
            // frame.
            if(canyincd <= 0)
            {
                GameCenter.Instance.Get残影(Myself.FaceDirection).transform.position = transform.position + canyin;
                canyincd = 0.02f;
            }
            else
            {
                canyincd -= Time.deltaTime;
            }
        }));
        Myself.animator.Play("急退");
        Myself.InputMoveGestureOder = "";
    }
    public void 卡牌_急进()
    {
        Myself.State_Attack = true;
        Myself.IsGod = true;
        Myself.FaceTurn = false;
        float canyincd = 0;
        // Registered under the same key as the backdash, so a forward dash kills a running
        // backdash and the reverse.
        增加技能("卡牌_急退", 水平位移(6, 0.2f, Ease.Linear).OnUpdate(() =>
        {
            if(canyincd <= 0)
            {
                GameCenter.Instance.Get残影(Myself.FaceDirection).transform.position = transform.position + canyin;
                canyincd = 0.02f;
            }
            else
            {
                canyincd -= Time.deltaTime;
            }
        }));
        Myself.animator.Play("急进");
        Myself.InputMoveGestureOder = "";
    }
    /// <summary>
    /// Gated by AttackCD, which is set to 0.8 after a throw. Random.Range(1, 7) on ints yields 1 to
    /// 6, because the upper bound is exclusive.
    /// </summary>
    public void 卡牌_出牌()
    {
        if (Myself.AttackCD <= 0)
        {
            Myself.State_Attack = true;
            Myself.FaceTurn = false;
            Myself.InputAttackGestureOder = "";
            GameObject pai = Instantiate(GameCenter.Instance.AllPrefab["牌"], Myself.AttackPos);
            pai.transform.localPosition = new Vector3(-0.5f * Myself.FaceDirection, 1.72f, 0);
            int paitype = UnityEngine.Random.Range(1, 7);
            pai.GetComponent<牌>().Show(Myself, paitype);
            // This sequence is not registered, so 打断 does not stop the throw. 飞出(paitype) returns
            // a delegate, which the trailing () invokes 1.5 s later.
            DOTween.Sequence().AppendCallback(() =>
            {
                pai.transform.DOScale(0.4f * Myself.FaceDirection, 0.2f);
            }).AppendInterval(1.5f).AppendCallback(() => pai.GetComponent<牌>().飞出(paitype)());
            Myself.AttackCD = 0.8f;
        }
    }
    public void ClearBuff()
    {
        Myself.MyRender.color = Color.white;
        if (毒气fx) Destroy(毒气fx);
        毒计时器.Kill();
        毒计时器 = null;
    }
    /// <summary>
    /// Each call restarts the timer rather than stacking, so continuous contact keeps the poison at
    /// a full PoisonTime from the latest hit. Damage is 8 per second: PoisonTime 10 deals 80 over
    /// an uninterrupted run.
    /// </summary>
    public void AddPoison(float PoisonTime)
    {
        毒计时器.Kill();
        毒计时器 = null;
        float time = 0;
        毒计时器 = DOTween.To(() => time, X => time = X, 1, PoisonTime).OnStart(() =>
          {
              if (毒气fx == null)
              {
                  毒气fx = Instantiate(GameCenter.Instance.AllPrefab["毒"]);
                  毒气fx.transform.parent = transform;
                  毒气fx.transform.localPosition = Vector3.zero;
                  Vector3 scalefx = 毒气fx.transform.localScale;
                  毒气fx.transform.localScale = new Vector2(scalefx.x * Myself.FaceDirection, scalefx.y);
              }
              Myself.MyRender.color = Color.green;
          }).OnUpdate(() =>
          {
              // Unity's overloaded bool test skips damage once the Player_Base has been destroyed.
              if (Myself) Myself.受到伤害(Time.deltaTime*8);

          }).OnComplete(() =>
          {

              // This runs only on natural completion. A restart through Kill skips it, which is
              // why OnStart reuses an existing 毒气fx instead of creating another.
              Myself.MyRender.color = Color.white;
              Destroy(毒气fx);
              毒计时器 = null;
          });
    }

    #region 技能
    /// <summary>
    /// The 大招_ methods only name an action. 通用_进入动画 does the gating, runs the action's extra
    /// callback and plays the animation of the same name.
    /// </summary>
    public void 大招_八神大招()
    {
        通用_进入动画("八稚女开始");
    }
    public void 大招_高坚果超血厚()
    {
    }
    public void 大招_七枷社好棒棒()
    {
        通用_进入动画("大招");
    }
    public void 大招_火神大招()
    {
        通用_进入动画("大招");
    }
    public void 大招_矿工牛蛙()
    {
        通用_进入动画("大招");
    }
    public void 大招_咸鱼翻身()
    {
        通用_进入动画("激光雨");
    }
    public void 大招_卡牌()
    {
        通用_进入动画("出牌");
    }
    public void 大招_巨脚()
    {
        通用_进入动画("攻击");

    }
    /// <summary>
    /// The spawn happens 0.4 s into a registered sequence, so an interrupt before then cancels the
    /// throw.
    /// </summary>
    public void 巨脚_抛出陨石()
    {
        print("抛出陨石");
        Myself.State_Attack = true;
        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        增加技能("巨脚_抛出陨石",
        DOTween.Sequence().AppendInterval(0.4f).AppendCallback(() =>
        {
            GameObject Projectile = Instantiate(GameCenter.Instance.AllPrefab["陨石"], Myself.AttackPos.position, Myself.AttackPos.rotation);

            Projectile.GetComponent<Projectile>().AddForce(Myself.FaceDirection * Vector2.right, 30, 0, -2, 2, gameObject);
        }));
    }
    public void 花露水_直线攻击()
    {
        Myself.State_Attack = true;
        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        增加技能("花露水_直线攻击", 水平位移(10f, 0.8f, Ease.Linear));
    }
    /// <summary>
    /// Allowed only when standing and free of attack, move lock and 木桩模式. It sets no flags;
    /// 花露水_突进无敌 is the method that sets State_Attack and IsGod.
    /// </summary>
    public void 花露水_突进()
    {
        if (Myself.IsJumping == Player_Base.飞行状态.站立 && !Myself.State_Attack && !Myself.CantMove && !Myself.木桩模式)
        {
            增加技能("花露水_突进", 水平位移(12f, 0.8f, Ease.Linear));
            Myself.animator.Play("突进");
        }
    }
    public void 花露水_突进无敌()
    {
        Myself.State_Attack = true;
        Myself.IsGod = true;
        Myself.FaceTurn = false;
        Myself.InputMoveGestureOder = "";
    }
    /// <summary>
    /// AttackArea is shrunk to a small box, then 0.45 s later grows to 4.23 by 4.55 over 0.4 s.
    /// Each update poisons whoever 攻击对方_单个 returns. In this class the area is left at its end size
    /// until the next spray, and 获取对手 reads the same field.
    /// </summary>
    public void 花露水_喷洒()
    {
        Myself.State_Attack = true;

        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        GameObject myProjectile = null;
        Myself.AttackArea = new Vector2(0.69f, 0.75f);
        Vector2 endsize = new Vector2(4.23f, 4.55f);
        增加技能("花露水_喷洒", DOTween.Sequence().AppendInterval(0.45f).AppendCallback(() =>
        {

            MasterAudio.PlaySound("喷雾");
            DOTween.To(() => Myself.AttackArea, X => Myself.AttackArea = X, endsize, 0.4f).OnUpdate(() =>
            {
                Myself.攻击对方_单个()?.GetComponent<Skill_Mod>().AddPoison(10f);
            });
            myProjectile = Instantiate(GameCenter.Instance.AllPrefab["花露水喷洒"]);
            Vector3 scale = myProjectile.transform.localScale;
            myProjectile.transform.localScale = new Vector2(scale.x * Myself.FaceDirection, scale.y);
            myProjectile.transform.position = Myself.AttackPos.position;
            Destroy(myProjectile, 3);
        }));
    }
    /// <summary>
    /// Timeline: wait 0.5 s, drop to y = -3.92 plus Ground_Offset in 0.1 s, wait 0.5 s, spawn the
    /// splash under the opponent's x, check 0.1 s later, then end the jump 0.8 s after that, for
    /// about 2.0 s in all.
    /// </summary>
    public void 花露水_跳攻()
    {
        GameObject myProjectile = null;
        Myself.停止跳跃();
        Myself.State_Attack = true;
        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        增加技能("花露水_跳攻", DOTween.Sequence().AppendInterval(0.5f).Append(transform.DOMoveY(-3.92f + Myself.Ground_Offset, 0.1f)).AppendInterval(0.5f).AppendCallback(() =>
        {
            myProjectile = Instantiate(GameCenter.Instance.AllPrefab["花露水爆水"]);
            MasterAudio.PlaySound("落水");
            myProjectile.transform.position = new Vector3(Myself.OpponentPlayer.position.x, -3.92f, 0);
            Destroy(myProjectile, 3);
        })
        .AppendInterval(0.1f).AppendCallback(() =>
        {
            // The distance includes y and the splash sits at -3.92. An opponent more than one unit
            // away from it, for example high in the air, escapes the launch.
            if (Vector2.Distance(myProjectile.transform.position, Myself.OpponentPlayer.position) < 1f)
            {
                被击飞(Myself.OpponentPlayerBase);//注意这里是被击飞
            }
        }).AppendInterval(0.8f).AppendCallback(() =>
        {
            Myself.跳跃结束();
            动画队列 = null;
        }));
    }
    /// <summary>
    /// Rises 2.7 units in 0.6 s, then glides 20 units over 4 s (5 units per second) while poisoning
    /// on contact. The glide is started inside the callback and is not registered, so 打断 stops it
    /// only before the rise finishes.
    /// </summary>
    public void 花露水_花露水喷水()
    {
        Myself.State_Attack = true;
        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        增加技能("花露水_花露水喷水", DOTween.Sequence().Append(transform.DOMoveY(transform.position.y + 2.7f, 0.6f)).AppendCallback(() =>
        {
            GameObject Projectile = Instantiate(GameCenter.Instance.AllPrefab["花露水喷水"]);
            MasterAudio.PlaySound("喷泉音效");
            Projectile.transform.parent = Myself.AttackPos;
            Vector3 scale = Projectile.transform.localScale;
            Projectile.transform.localPosition = new Vector3(0.9f, -2.49f, 0);
            Projectile.transform.localScale = new Vector3(scale.x * Myself.FaceDirection, scale.y, scale.z);
            transform.DOMoveX(transform.position.x + 20 * Myself.FaceDirection, 4).SetEase(Ease.Linear)
            .OnUpdate(() =>
            {
                var player = Myself.攻击对方_单个();
                //只有碰撞到对手 才会开始计算中毒
                player?.GetComponent<Skill_Mod>().AddPoison(10f);
            }).OnComplete(() =>
            {
                // On finishing the glide, the projectile is removed, the body descends to ground
                // height over 0.6 s and attack state is cleared.
                Destroy(Projectile);
                transform.DOMoveY(GameCenter.Instance.SpawnPoint1.position.y + Myself.Ground_Offset, 0.6f);
                Myself.State_Attack = false;
                Myself.FaceTurn = true;
                Myself.animator.Play("walk");
            });
        }));
    }
    public void 高坚果_受伤()
    {
    }
    /// <summary>
    /// Adds (FaceDirection, 1, 1) to the current scale on each call. For example, (1,1,1) facing
    /// right becomes (2,2,2), and a second call gives (3,3,3).
    /// </summary>
    public void 高坚果_变大()
    {
        print("变大");
        transform.DOScale(transform.localScale + new Vector3(Myself.FaceDirection, 1f, 1f), 0.8f).SetEase(Ease.OutBounce);
    }
    /// <summary>
    /// Clears attack and down state only when the hook neither holds a player nor is in its 大招
    /// mode.
    /// </summary>
    public void 矿工_判断是否正在大招()
    {
        if (!myhook.HookPlayer && !myhook.IsDazhao)
        {
            无攻击和倒地();
        }
    }
    /// <summary>
    /// Needs a hooked opponent that is not invulnerable. Both sequences use SetUpdate(true) and so
    /// run on unscaled time. This matters because timeScale drops to 0.2 partway through and is
    /// restored to 1 after 0.4 real seconds.
    /// </summary>
    public void 矿工_大招()
    {
        if (myhook.HookPlayer && !Myself.OpponentPlayerBase.IsGod)
        {
            增加技能("矿工_大招", DOTween.Sequence().AppendInterval(0.1f).AppendCallback(() =>
           {
               // Marks the opponent so its own 可以移动 returns early during the attack.
               Myself.OpponentPlayerBase.MyAllSkill.矿工攻击 = true;
               if (Myself.OpponentPlayer.name.Contains("巨脚")) Myself.OpponentPlayer.localScale = new Vector3(1, 1, 1);
               Myself.CantMove = true;
               Myself.State_Attack = true;
               GameObject targethit = Instantiate(GameCenter.Instance.AllPrefab["TargetHitExplosion"], Myself.AttackPos.position,
               Myself.AttackPos.rotation);
               Destroy(targethit, 0.7f);
           }).AppendInterval(0.15f).AppendCallback(() =>
           {
               GameObject targethit = Instantiate(GameCenter.Instance.AllPrefab["TargetHitExplosion"], Myself.AttackPos.position,
               Myself.AttackPos.rotation);
               Time.timeScale = 0.2f;
               GameObject fx = GameCenter.Instance.AllPrefab["HookAnimation"];
               GameObject hooks =
               Instantiate(fx, new Vector3(transform.position.x, transform.position.y, fx.transform.position.z),
               Myself.AttackPos.rotation);
               hooks.transform.DOScale(1, 0.3f);

                 DOTween.Sequence().AppendInterval(0.4f).AppendCallback(() => Time.timeScale = 1)
                   .AppendInterval(0.5f).AppendCallback(() =>
                   {
                       hooks.GetComponent<HookAnimation>().BeginAttack(Myself);
                   }).SetUpdate(true);
           }).SetUpdate(true));
        }
    }
    /// <summary>
    /// Called on the victim's instance, so Myself is the one hit. The hit animation starts at a
    /// random normalized time, so rapid repeated hits do not replay the same frame.
    /// </summary>
    public void 矿工_钩子攻击(float Damage)
    {
        Myself.CantMove = true;
        Myself.木桩模式 = true;
        Myself.animator.Play("受击", 0, UnityEngine.Random.Range(0, 1f));
        if (Myself.CurrentHealth > 0) Myself.受到伤害(Myself, Damage);
    }
    /// <summary>
    /// Launches this fighter with 5 extra, giving a flight of 7 units behind its facing. Damage is
    /// not read.
    /// </summary>
    public void 矿工_钩子击飞(float Damage)
    {
        击飞(Myself, 5f);
    }
    /// <summary>
    /// One full spin in 0.6 s while rising 30 units over 1 s.
    /// </summary>
    public void 矿工_受击()
    {
        transform.DORotate(new Vector3(0, 0, 360), 0.6f, RotateMode.FastBeyond360);
        transform.DOMoveY(transform.position.y + 30, 1f);
    }
    public void 矿工_伸出钩子()
    {
        if (myhook.HookPlayer == false)
            myhook.伸出();
    }
    public void 矿工_发射炸弹()
    {
        myhook.发射直线();
    }
    /// <summary>
    /// Same gate as 花露水_突进. The slide covers 12 units in 0.5 s (24 units per second) and is
    /// invulnerable.
    /// </summary>
    public void 激光鱼_闪避向前()
    {
        if (Myself.IsJumping == Player_Base.飞行状态.站立 && !Myself.State_Attack && !Myself.CantMove && !Myself.木桩模式)
        {
            Myself.State_Attack = true;
            Myself.IsGod = true;
            Myself.FaceTurn = false;
            增加技能("激光鱼_闪避向前", 水平位移(12f, 0.5f, Ease.Linear));
            Myself.animator.Play("滑铲");
            Myself.InputMoveGestureOder = "";
        }
    }
    public void 激光鱼_跳攻()
    {
        Myself.停止跳跃();
        Myself.State_Attack = true;
        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        MasterAudio.PlaySound("激光");
        GameObject Projectile = Instantiate(GameCenter.Instance.AllPrefab["bullet"], Myself.AttackPos.position, Myself.AttackPos.rotation);
        Projectile.GetComponent<Projectile>().AddForce(Myself.FaceDirection * Vector2.right, 0, -2, 0.3f, gameObject);
    }
    /// <summary>
    /// Freezes the animator and remembers its speed so the second ring's completion can restore it.
    /// Everything runs on unscaled time.
    /// </summary>
    public void 激光鱼_激光雨()
    {
        float speed = Myself.animator.speed;
        Myself.animator.speed = 0;
        增加技能("激光鱼_激光雨", DOTween.Sequence().AppendInterval(0.1f).AppendCallback(() =>
        {
            Myself.IsGod = true;
            Myself.State_Attack = true;
            Myself.FaceTurn = false;
            Myself.InputAttackGestureOder = "";
            MasterAudio.PlaySound("剑技");

            GameObject guanquan = Instantiate(GameCenter.Instance.AllPrefab["光圈"], Myself.AttackPos.position, Myself.AttackPos.rotation);
            guanquan.transform.DOScale(Vector3.zero, 0.3f).OnComplete(() => Destroy(guanquan)).SetUpdate(true);

        }).AppendInterval(0.15f).AppendCallback(() =>
        {
            GameObject guanquan = Instantiate(GameCenter.Instance.AllPrefab["光圈"], Myself.AttackPos.position, Myself.AttackPos.rotation);
            guanquan.transform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
            {
                通用_连招();
                Myself.animator.speed = speed;
                // The arc scales with the horizontal gap dx to the opponent. Distance is
                // clamp(2·dx, 7, 30) and time is clamp(2·dx/10, 0.6, 2). For dx = 5 this gives 10
                // units in 1.0 s; dx = 2 gives 7 units in 0.6 s; dx = 20 gives 30 units in 2 s. It
                // moves along FaceDirection, not toward the opponent.
                抛物线位移(Mathf.Clamp(2 * MyTools.GetAbs(transform.position.x - Myself.OpponentPlayer.position.x), 7, 30), 10, Mathf.Clamp(2 * MyTools.GetAbs(transform.position.x - Myself.OpponentPlayer.position.x) / 10, 0.6f, 2f), Ease.Linear).OnStart(() =>
                {
                }).OnComplete(() => { 通用_连招(); Myself.State_Attack = false; Myself.FaceTurn = true; });
                Destroy(guanquan);
            }).SetUpdate(true);
        }).SetUpdate(true));
    }
    public void 激光鱼_嘴攻()
    {
        Myself.State_Attack = true;
        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        MasterAudio.PlaySound("亲嘴");

        // Hops 3 units backward with a 2-unit rise in 0.4 s, then 复位 grounds the body.
        增加技能("激光鱼_嘴攻", 抛物线位移(-3, 2, 0.4f, Ease.Linear).OnComplete(() => 复位()));
    }
    public void 激光鱼_往前顶()
    {
        Myself.State_Attack = true;
        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        增加技能("激光鱼_往前顶", 抛物线位移(6, 3, 0.6f, Ease.Linear).OnComplete(() => 复位()));
    }
    public void 射激光()
    {
        Myself.State_Attack = true;
        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        增加技能("射激光", DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
        {
            MasterAudio.PlaySound("激光");
            GameObject Projectile = Instantiate(GameCenter.Instance.AllPrefab["bullet"], Myself.AttackPos.position, Myself.AttackPos.rotation);
            Projectile.GetComponent<Projectile>().AddForce(Myself.FaceDirection * Vector2.right, 30, 0, -2, 0.6f, gameObject);
        }));
    }
    public void 激光鱼_向下射激光()
    {
        MasterAudio.PlaySound("激光");
        GameObject Projectile = Instantiate(GameCenter.Instance.AllPrefab["bullet"], Myself.AttackPos.position, Myself.AttackPos.rotation);
        Projectile.GetComponent<Projectile>().AddForce(Vector2.down, 0, -10, 0.5f, gameObject);
    }
    /// <summary>
    /// Shares the "射激光" key with 射激光, so each cancels the other's pending shot. It spawns one
    /// projectile per call.
    /// </summary>
    public void 连射三发()
    {
        增加技能("射激光", DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
        {
            SpawnProjectile("bullet");
        }));

    }
    public void 七枷社_空中打击()
    {
        增加技能("七枷社_空中打击", 抛物线位移(6, 6, 0.3f, Ease.Linear));
    }
    public void 七枷社_乱打()
    {
        增加技能("七枷社_乱打", 水平位移(6, 2f, Ease.Linear));
    }
    /// <summary>
    /// opponent defaults to null but is dereferenced, so a caller must pass it. It deals 20 damage,
    /// then launches with 3 extra, for 5 units.
    /// </summary>
    public void 焰爆(Player_Base opponent = null, MyEvent attackedata = default)
    {
        opponent.受到伤害(opponent, 20f);
        击飞(opponent, 3f);
    }

    /// <summary>
    /// The gate checks this fighter's state, not the opponent's. The yellow tint is cleared after 2
    /// s by an unregistered sequence. The launch uses extra 0, so the flight is 2 units.
    /// </summary>
    public void 火缠(Player_Base opponent, MyEvent attackedata)
    {
        if (Myself.State_Attack == false && !Myself.IsOnlyDragState && !Myself.木桩模式 && !Myself.CantMove)
        {
            Myself.State_Attack = true;
            Myself.FaceTurn = false;
            Myself.InputAttackGestureOder = "";
            MasterAudio.PlaySound("放火");
            opponent.MyRender.color = Color.yellow;
            DOTween.Sequence().AppendInterval(2f).AppendCallback(() => opponent.MyRender.color = Color.white);
            击飞(opponent, attackedata);
        }
    }
    public void 火焰()
    {
        增加技能("火焰", DOTween.Sequence().AppendInterval(0.1f).AppendCallback(() =>
        {
            MasterAudio.PlaySound("火魔法");
            GameObject Projectile = Instantiate(GameCenter.Instance.AllPrefab["Fire"]);
            Vector3 scale = Projectile.transform.localScale;
            Projectile.GetComponent<FireAttack>().Direction = Myself.FaceDirection;
            Projectile.transform.position = Myself.AttackPos.position;

            // When facing left, the spawn point moves 0.4 units further left. The z scale carries
            // the facing sign.
            if (Myself.FaceDirection < 0)
            {
                Projectile.transform.position = new Vector3(Myself.AttackPos.position.x - 0.4f, Myself.AttackPos.position.y, Myself.AttackPos.position.z);

            }


            Projectile.transform.localScale = new Vector3(scale.x, scale.y, Myself.FaceDirection * scale.z);
            Destroy(Projectile, 4f);
        }));
    }
    /// <summary>
    /// Only the straight-up jump (height 6 over 1 s) is registered. The throw 0.4 s in is not, so
    /// 打断 cancels the jump but not the canister. Its callback mirrors the flight's y direction to
    /// make a bounce, and the object is destroyed when the second flight's tween is killed.
    /// </summary>
    public void 投射_跳扔煤气罐()
    {
        增加技能("投射_跳扔煤气罐", 抛物线位移(0, 6, 1f, Ease.Linear));
        DOTween.Sequence().AppendInterval(0.4f).AppendCallback(() =>
        {
            GameObject Projectile = Instantiate(GameCenter.Instance.AllPrefab["煤气罐"], Myself.AttackPos.position, Myself.AttackPos.rotation);
            Vector3 scale = Projectile.transform.localScale;
            Projectile.GetComponent<Projectile>().isrotate = true;

            if (Myself.FaceDirection == -1)
            {
                Projectile.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
            }

            Projectile.GetComponent<Projectile>().AddForce(new Vector2(Myself.FaceDirection, -0.6f), 0, 4, 0.6f, gameObject, () =>
            {
                Vector2 dir = Projectile.GetComponent<Projectile>().Direction;
                dir.y = -dir.y;
                Projectile.GetComponent<Projectile>().AddForce(dir, null).OnKill(() => Destroy(Projectile));
            });
        });

    }
    /// <summary>
    /// Ground version of the throw. It uses the same bounce of mirroring y and destroying the
    /// object when the second flight is killed.
    /// </summary>
    public void 投射_扔煤气罐()
    {
        增加技能("投射_扔煤气罐", DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() =>
        {
            GameObject Projectile = Instantiate(GameCenter.Instance.AllPrefab["煤气罐"], Myself.AttackPos.position, Myself.AttackPos.rotation);
            Vector3 scale = Projectile.transform.localScale;
            Projectile.GetComponent<Projectile>().isrotate = true;

            if (Myself.FaceDirection == -1)
            {
                Projectile.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
            }
            Projectile.GetComponent<Projectile>().AddForce(Myself.FaceDirection * Vector2.right, 4, -2, gameObject, () =>
            {
                Vector2 dir = Projectile.GetComponent<Projectile>().Direction;
                dir.y = -dir.y;
                Projectile.GetComponent<Projectile>().AddForce(dir, null).OnKill(() => Destroy(Projectile));
            });
        }));
    }
    public void 八稚女向前位移(Player_Base opponent = null, MyEvent attackedata = default)
    {
        print("八稚女向前位移");
        Myself.State_Attack = true;
        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        // Every update of the 8-unit dash runs 检测是否八稚女攻击模式, which can kill the dash on contact.
        增加技能("八稚女向前位移", 水平位移(8, 0.4f, Ease.Linear, 检测是否八稚女攻击模式));
    }
    /// <summary>
    /// Looks for a non-defending, non-invulnerable opponent in the attack box. On a hit it switches
    /// to 八稚女, kills the dash so no further updates run, and schedules an unregistered reset of
    /// IsGod, CantMove and State_Attack 3.5 s later. 水平位移 ignores the returned bool.
    /// </summary>
    public bool 检测是否八稚女攻击模式(Tweener tweener)
    {
        Player_Base opponent = 获取对手();
        if (opponent != null && !opponent.Defend && !opponent.IsGod)
        {
            Myself.animator.Play("八稚女");
            Myself.State_Attack = true;
            Myself.FaceTurn = false;
            Myself.InputAttackGestureOder = "";
            DOTween.Sequence().AppendInterval(3.5f).AppendCallback(() =>
            {
                Myself.IsGod = false;
                Myself.CantMove = false;
                Myself.State_Attack = false;
            });
            tweener.Kill();
            return true;
        }
        return false;
    }
    /// <summary>
    /// Pins the opponent's x to AttackPos x on every update for 5 s. It leaves the opponent in 木桩模式
    /// after the pin ends; 通用_解除木桩 is the call that clears it.
    /// </summary>
    public void 锁定对手()
    {
        Myself.OpponentPlayerBase.木桩模式 = true;
        Myself.OpponentPlayerBase.animator.Play("受击", 0);
        Myself.OpponentPlayerBase.IsOnlyDragState = false;

        增加技能("锁定对手", DOTween.To(() =>  锁定time, X =>  锁定time = X, 1, 5).OnUpdate(对手锁定));
    }
    /// <summary>
    /// Stops the pin early. It does not touch the opponent's 木桩模式.
    /// </summary>
    public void 取消锁定(Player_Base opponent = null, MyEvent attackedata = default)
    {
        Tweener 锁定tween;
        所有动画.TryGetValue("锁定对手", out 锁定tween);
        if(锁定tween != null)
        {
            锁定tween.Kill();
        }
    }

    void 对手锁定()
    {
        Myself.OpponentPlayer.position = new Vector3(Myself.AttackPos.position.x, Myself.OpponentPlayer.position.y, Myself.OpponentPlayer.position.z);
    }
    public void 锁定对手(Player_Base opponent = null, MyEvent attackedata = default)
    {
        锁定对手();
    }
    /// <summary>
    /// The opponent stays with CantMove set, because 击退's completion clears only IsGod and
    /// IsOnlyDragState.
    /// </summary>
    public void 防守(Player_Base opponent = null, MyEvent attackedata = default)
    {
        opponent.CantMove = true; //防则不可移动
        opponent.animator.Play("站防");
        击退(opponent, attackedata);
     }
    /// <summary>
    /// Pushes the opponent away from its own facing by clamp(Damage / 3, 2, 4) over 0.3 s. For
    /// example, Damage 9 gives 3, Damage 3 gives 2 and Damage 30 gives 4.
    /// </summary>
    public void 击退(Player_Base opponent, float Damage)
    {
        print("击退cantmove");
        opponent.CantMove = true; //被击退 是不可以移动

        if(beatback == null)
            beatback = opponent.transform.DOMoveX(opponent.transform.position.x + -opponent.FaceDirection * Mathf.Clamp(Damage / 3, 2, 4), 0.3f).OnComplete(() => { opponent.IsGod = false; opponent.IsOnlyDragState = false; });
        else
        {
            beatback.Kill();
            beatback = opponent.transform.DOMoveX(opponent.transform.position.x + -opponent.FaceDirection * Mathf.Clamp(Damage / 3, 2, 4), 0.3f).OnComplete(() => { opponent.IsGod = false; opponent.IsOnlyDragState = false; });
        }
    }
    /// <summary>
    /// A null event falls back to 0 damage, which gives the minimum push of 2.
    /// </summary>
    public void 击退(Player_Base opponent = null, MyEvent attackedata = default)
    {
        击退(opponent, attackedata?.Attackdata_.Damage ?? 0);
    }
    /// <summary>
    /// 不会受到击退效果 每一帧都在受到攻击 无所谓对手是怎样的用这个肯定没错
    /// </summary>
    /// <param name="opponent"></param>
    /// <param name="attackedata"></param>
    public void 普通无击退每帧受到攻击(Player_Base opponent = null, MyEvent attackedata = default)
    {
        // Comparing attack ids makes a continuous hitbox trigger 防守 only once per attack, not
        // every frame.
        if (opponent.Defend == true && opponent.LastGetattackid != Myself.lastAttackid)
        {
            opponent.LastGetattackid = Myself.lastAttackid;
            防守(opponent, attackedata);
        }
        else if (opponent.GetAttackCD <= 0 && !opponent.IsGod && opponent.CurrentHealth > 0)
        {
            opponent.BegetAttackCount++;
            // Interrupting the victim's skills first stops its registered motion from fighting the
            // hit.
            opponent.MyAllSkill.打断();
            opponent.设置攻击CD(Myself);//才设置攻击CD 
            //特效
            if (attackedata.Attackdata_ != null && attackedata.Attackdata_.AttackFx.Count > 0)
                Myself.生成特效(attackedata.Attackdata_.AttackFx[UnityEngine.Random.Range(0, attackedata.Attackdata_.AttackFx.Count)], Myself.AttackPos.position);
            // A victim with CantMove set, for example after 防守 or a launch, is still counted and
            // interrupted but takes no damage on this path.
            if (opponent.CantMove == false)
            {
                opponent.GetAttackCD = 0.1f;
                                             //受伤
                opponent.animator.Play("受击", 0, 0); //播放受击动画
                opponent.受到伤害(opponent, attackedata.Attackdata_.Damage);//血量扣除
                // A killing hit launches with 4 extra, for 6 units.
                if (opponent.CurrentHealth <= 0)
                    击飞(opponent, attackedata, 4f);//死亡就击飞
            }

        }
    }
    /// <summary>
    /// 只会在对方没在攻击，无defend，无须士，血量>0的时候受到攻击
    /// </summary>
    /// <param name="opponent"></param>
    /// <param name="attackedata"></param>
    public void 普通每帧受到攻击(Player_Base opponent = null, MyEvent attackedata = default)
    {
        if (opponent.Defend == true && opponent.LastGetattackid != Myself.lastAttackid)
        {
            opponent.LastGetattackid = Myself.lastAttackid;
            防守(opponent, attackedata);
        }
        else if (opponent.GetAttackCD <= 0 && !opponent.IsGod && opponent.CurrentHealth > 0)
        {
            opponent.BegetAttackCount++;
            opponent.MyAllSkill.打断();
            opponent.设置攻击CD(Myself);//才设置攻击CD 
                                        //特效
            if (attackedata.Attackdata_ != null && attackedata.Attackdata_.AttackFx.Count > 0)
                Myself.生成特效(attackedata.Attackdata_.AttackFx[UnityEngine.Random.Range(0, attackedata.Attackdata_.AttackFx.Count)], Myself.AttackPos.position);
            if (opponent.CantMove == false)
            {
				// Unlike the no-knockback variant, a victim not in 木桩模式 is made invulnerable and
				// pushed. 击退's completion clears IsGod 0.3 s later, so hits during the push skip
				// the damage branch. Pinned 木桩 victims take damage without moving.
				if(!opponent.木桩模式)
				{
					opponent.IsGod = true;
					击退(opponent, attackedata);
				}
				

				opponent.GetAttackCD = 0.1f;
                                             //受伤
                opponent.animator.Play("受击", 0, 0); //播放受击动画
                opponent.受到伤害(opponent, attackedata.Attackdata_.Damage);//血量扣除
                if (opponent.CurrentHealth <= 0)
                    击飞(opponent, attackedata, 4f);//死亡就击飞
            }

        }
    }
    /// <summary>
    /// Always sets CantMove. Fighters whose name contains 矿工 are not moved; for them the returned
    /// value is whatever launch was stored last, which may be null. Others fly on a quadratic
    /// Bezier to ground height 2 + extra units behind their facing. For example, start (0,0),
    /// facing right, extra 3, ground at 0: end (-5,0), mid (-2.5,1), duration 0.3 + 5/10 = 0.8 s.
    /// </summary>
    public Tweener 击飞(Player_Base opponent, float flydistanceextra = 0)
    {
        opponent.CantMove = true;
        print("击飞cantmove");
        if (!opponent.name.Contains("矿工"))
        {
            // One launch tween is shared by this attacker across targets, so a new launch kills
            // the old one and restarts the curve from its start.
            if (击飞tween != null)
            {
                击飞T = 0;
                击飞tween.Kill();
            }
            Vector3 start = opponent.transform.position;
            Vector3 end = new Vector3(-(2 + flydistanceextra) * opponent.FaceDirection + start.x, GameCenter.Instance.SpawnPoint1.position.y + opponent.Ground_Offset, start.z);
            Vector3 mid = new Vector3(-((2 + flydistanceextra) / 2) * opponent.FaceDirection + start.x, opponent.transform.position.y + 1f, start.z);
            击飞tween = DOTween.To(() => 击飞T, X => 击飞T = X, 1, 0.3f + Vector2.Distance(start, end) / 10).SetEase(Ease.Linear).OnUpdate(() => { opponent.transform.position = MyTools.GetBezierPoint(击飞T, start, mid, end); });
        }
        opponent.animator.Play("击飞", 0, 0); //播放击飞动画
        return 击飞tween;
    }
    public Tweener 击飞(Player_Base opponent, MyEvent attackedata, float flydistanceextra = 0)
    {
        return 击飞(opponent, flydistanceextra);
    }
    public void 被击飞(Player_Base opponent, MyEvent attackedata)
    {
        被击飞(opponent, attackedata, 0);
    }
    /// <summary>
    /// Deals a fixed 10 damage with Myself as the source, whatever the event carries. GetAttackCD
    /// is set to 0.2 here, against 0.1 in the per-frame handlers. This path null-checks
    /// attackedata.
    /// </summary>
    public void 被击飞(Player_Base opponent, MyEvent attackedata = default, float flydistanceextra=0)
    {
        print("被击飞0:"+ opponent.GetAttackCD + "IsGod" + opponent.IsGod+ "health:" + opponent.CurrentHealth);

        if (opponent.Defend == true && opponent.LastGetattackid != Myself.lastAttackid)
        {
            opponent.LastGetattackid = Myself.lastAttackid;
            防守(opponent, attackedata);
        }
        else if (!opponent.IsGod && opponent.CurrentHealth > 0 && opponent.GetAttackCD <= 0)
        {

            opponent.GetAttackCD = 0.2f;
            opponent.MyAllSkill.打断();
            opponent.BegetAttackCount++;
            opponent.受到伤害(Myself, 10);
            opponent.CantMove = true;
            print("被击飞cantmove");
            //特效
            if (attackedata?.Attackdata_ != null && attackedata.Attackdata_.AttackFx.Count > 0)
                Myself.生成特效(attackedata.Attackdata_.AttackFx[UnityEngine.Random.Range(0, attackedata.Attackdata_.AttackFx.Count)], Myself.AttackPos.position);
            击飞(opponent, attackedata, flydistanceextra).OnComplete(() =>
            {
            }); //播放击飞动画

        }
    }
    public void 向前位移(Player_Base opponent = null, MyEvent attackedata = default)
    {
        Myself.State_Attack = true;
        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        增加技能("向前位移", 水平位移(4, 0.4f, Ease.Linear));
    }
    /// <summary>
    /// Plays the animation whose name the event carries, only when this fighter is free.
    /// </summary>
    public void 普通攻击动画(Player_Base opponent = null, MyEvent attackedata = default)
    {
        if (!Myself.State_Attack && !Myself.IsOnlyDragState && !Myself.木桩模式 && !Myself.CantMove)
        {
            Myself.animator.Play(attackedata.Name_);
            Myself.State_Attack = true; //正在攻击当中
            Myself.FaceTurn = false;
            Myself.InputAttackGestureOder = "";
        }
    }
    #region 八神
    public void 八神_暗勾手(Player_Base opponent = null, MyEvent attackedata = default)
    {
        增加技能("八神_暗勾手", DOTween.Sequence().AppendInterval(0.2f).AppendCallback(() => 
        {
            SpawnProjectile("猪");
        }));

    }
    public void 八神_葵花2位移()
    {
        增加技能("八神_葵花2位移", 水平位移(7f, 0.4f, Ease.Linear));
    }
    public void 八神_葵花1位移()
    {
        增加技能("八神_葵花1位移", 水平位移(4f,0.4f, Ease.Linear));
    }
    /// <summary>
    /// Chains the 葵花 stages. In any 葵花 clip other than 葵花3 it fires the 连招 trigger. Outside 葵花 it
    /// starts 葵花1. During 葵花3 it does nothing. Layer 0 must have a clip playing, or the [0] index
    /// throws.
    /// </summary>
    public void 葵花(Player_Base opponent = null, MyEvent attackedata = default)
    {
        if (attackedata.Name_ == null) return;
        string OldAnimatorName = Myself.animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        Myself.FaceTurn = false;
        Myself.InputAttackGestureOder = "";
        if (OldAnimatorName.Contains("葵花") && OldAnimatorName != "葵花3")
        {
            Myself.animator.SetTrigger("连招");
        }
        else if (OldAnimatorName != "葵花3")
        {
            Myself.animator.Play("葵花1");
        }
    }
    #endregion

    #region 语法糖
    /// <summary>
    /// Same standing and free gate as 激光鱼_闪避向前. The retreat is invulnerable, 6 units backward over
    /// 0.5 s.
    /// </summary>
    public void 急退(Player_Base opponent = null, MyEvent attackedata = default)
    {
        if (Myself.IsJumping == Player_Base.飞行状态.站立 && !Myself.State_Attack && !Myself.CantMove && !Myself.木桩模式)
        {
            Myself.State_Attack = true;
            Myself.IsGod = true;
            Myself.FaceTurn = false;
            增加技能("急退", 水平位移(-6f, 0.5f, Ease.Linear));
            Myself.animator.Play("急退");
            Myself.InputMoveGestureOder = "";
        }
    }
    public void 闪避向前(Player_Base opponent = null, MyEvent attackedata = default)
    {
        if (Myself.IsJumping == Player_Base.飞行状态.站立 && !Myself.State_Attack && !Myself.CantMove && !Myself.木桩模式)
        {
        Myself.State_Attack = true;
        Myself.IsGod = true;
        Myself.FaceTurn = false;
        增加技能("闪避向前", 水平位移(7f, 0.5f, Ease.Linear));
        Myself.animator.Play("闪避向前");
        Myself.InputMoveGestureOder = "";
        }
    }
    #endregion
    #region 通用
    public Tweener float_水平位移(float distance, float time)
    {
        return 水平位移(distance, time, Ease.Linear);
    }
    /// <summary>
    /// Called with the tween on every update so the judge can Kill it. 水平位移 ignores the result.
    /// </summary>
    public delegate bool OnDotweenRunning(Tweener tweener);
    /// <summary>
    /// The target x is fixed at call time as x + distance·FaceDirection, clamped to within
    /// PlayerDistance of the current x. For example, with PlayerDistance 5, a distance of 8 moves
    /// only 5. The tween is not registered unless the caller passes it to 增加技能.
    /// </summary>
    public Tweener 水平位移(float distance, float time, Ease ease, OnDotweenRunning JudgeStop = null)
    {
        Tweener tweener = transform.DOMoveX(Mathf.Clamp(transform.position.x + distance * Myself.FaceDirection, transform.position.x - GameCenter.Instance.NowSceneDate.PlayerDistance, transform.position.x + GameCenter.Instance.NowSceneDate.PlayerDistance),
              time).SetEase(ease);
        tweener.OnUpdate(() =>
        {
            JudgeStop?.Invoke(tweener);
        });
        return tweener;
    }
    /// <summary>
    /// end sits at the same height, distance·FaceDirection away, and mid is raised by Hight over
    /// their midpoint. For example, x = 0, facing left, distance 6, Hight 3: end x = -6, mid (-3, y
    /// + 3).
    /// </summary>
    public Tweener 抛物线位移(float distance, float Hight, float time, Ease ease, OnDotweenRunning JudgeStop = null)
    {
        Vector3 start = transform.position;
        Vector3 end = transform.position + new Vector3(Myself.FaceDirection * distance, 0);
        Vector3 mid = (start + end) / 2 + new Vector3(0, Hight);
        Tweener tweener = MyTools.抛物线(start, mid, end, time, transform, JudgeStop); //指第一个点走向第三个点 并且经过第二个点 没有经过第一个点

        return tweener;
    }
    /// <summary>
    /// Mirrors x scale when facing left. The object is destroyed when its flight tween is killed.
    /// </summary>
    public void SpawnProjectile(string ProjectileName)
    {
        GameObject Projectile = Instantiate(GameCenter.Instance.AllPrefab[ProjectileName], Myself.AttackPos.position, Myself.AttackPos.rotation);
        Vector3 scale = Projectile.transform.localScale;
        if (Myself.FaceDirection == -1)
        {
            Projectile.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
        }
        Projectile.GetComponent<Projectile>().AddForce(Myself.FaceDirection * Vector2.right, gameObject).OnKill(() => Destroy(Projectile));
    }
    /// <summary>
    /// Random.Range(0, 2) on ints yields 0 or 1, a 50% split between an 8-second shield and 通用_加治疗.
    /// The shield's reset is unregistered and sets IsGod false after 8 s, whatever else set it.
    /// </summary>
    public void 通用_加护盾()
    {
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            Myself.IsGod = true;
            GameObject hudun = Instantiate(GameCenter.Instance.AllPrefab["护盾"]);
            hudun.transform.parent = Myself.BodyCenter;
            hudun.transform.localPosition = Vector3.zero;
            //特效
            DOTween.Sequence().AppendInterval(8f).AppendCallback(() =>
            {
                Myself.IsGod = false;
                Destroy(hudun);
            });
        }
        else
        {
            通用_加治疗();
        }
    }
    public void 通用_正在攻击() => Myself.State_Attack = true;

    /// <summary>
    /// Heals 10 per second for 8 s, 80 in total, then removes the effect.
    /// </summary>
    public void 通用_加治疗()
    {
        GameObject 治疗 = Instantiate(GameCenter.Instance.AllPrefab["治疗盾"]);
        治疗.transform.parent = Myself.BodyCenter;
        治疗.transform.localPosition = Vector3.zero;
        float t = 0;
        DOTween.To(() => t, X => t = X, 1, 8).OnUpdate(() =>
        {
            Myself.增加血量(Time.deltaTime * 10);
        }).OnComplete(() => { Destroy(治疗); });
    }
    public void 通用_可以转向() => Myself.FaceTurn = true; //可以随时转向
    public void 通用_攻击结束()
    {
        Myself.State_Attack = false; //正在攻击当中结束 可以进行其他操作
        Myself.FaceTurn = true; //可以随时转向
        print("无状态");
    }


    public void 通用_连招() => Myself.animator.SetTrigger("连招");
    public void 通用_受击()
    {
        Myself.FaceTurn = true; //可以随时转向
        Myself.State_Attack = false;
    }

    /// <summary>
    /// Returns the animator speed from before the freeze so the caller can hand it to 通用_解除_愣住.
    /// That is the intended pairing of calls.
    /// </summary>
    public float 通用_愣住()
    {
        打断_无复位();
        Myself.FaceTurn = false; //禁止转向
        Myself.CantMove = true; //愣住的时候不能移动了
        Myself.IsOnlyDragState = false;
        Myself.木桩模式 = true;
        Myself.IsGod = false;
        Myself.State_Attack = true;
        print("动画速度:" + Myself.animator.speed);
        float temp = Myself.animator.speed;
        Myself.animator.speed = 0;
        return temp;
    }
    public void 通用_解除_愣住(float animatorspeed = 1)
    {
        print("速度是" + animatorspeed);
        Myself.animator.speed = animatorspeed;
        Myself.animator.Play("idle");
        Myself.FaceTurn = true; //可以转向
        Myself.CantMove = false; //可以移动了
        Myself.木桩模式 = false;
        Myself.State_Attack = false;
        Myself.IsGod = false;

    }
    /// <summary>
    /// Collideroffset index 1 is the lying offset, 0 the standing one used by 通用_站立状态, and 2 the
    /// crouching one used by 通用_蹲.
    /// </summary>
    public void 通用_倒地状态(Player_Base opponent = null, MyEvent attackedata = default)
    {
        Myself.FaceTurn = false; //禁止转向
        Myself.CantMove = false; //倒地的时候能移动了
        Myself.IsOnlyDragState = true;
        Myself.木桩模式 = false;
        if (Myself.MyCollider)
            Myself.MyCollider.offset = Myself.Collideroffset[1];
    }   
    /// <summary>
    /// Same down state as 通用_倒地状态, but applied to the opponent and leaving its 木桩模式 alone.
    /// </summary>
    public void 对手_通用_倒地状态()
    {
        print(gameObject.name + "倒地");
        Myself.OpponentPlayerBase.FaceTurn = false; //禁止转向
        Myself.OpponentPlayerBase.CantMove = false; //倒地的时候能移动了
        Myself.OpponentPlayerBase.IsOnlyDragState = true;
        if (Myself.OpponentPlayerBase.MyCollider)
            Myself.OpponentPlayerBase.MyCollider.offset = Myself.OpponentPlayerBase.Collideroffset[1];
    }
    /// <summary>
    /// A dead fighter stays down, with no get-up trigger and no collider change.
    /// </summary>
    public void 通用_非_倒地状态(Player_Base opponent = null, MyEvent attackedata = default)
    {
        if (Myself.CurrentHealth > 0)
        {
            Myself.IsOnlyDragState = false;
            Myself.animator.SetTrigger("起身");
            if (Myself.MyCollider)
                Myself.MyCollider.offset = Myself.Collideroffset[0];
        }

    }
    public void 通用_蹲(Player_Base opponent = null, MyEvent attackedata = default)
    {
        if (Myself.MyCollider)
        {
            Myself.MyCollider.offset = Myself.Collideroffset[2];
        }

    }
    public void 通用_站立状态(Player_Base opponent = null, MyEvent attackedata = default)
    {
        if (Myself.MyCollider)
            Myself.MyCollider.offset = Myself.Collideroffset[0];
        Myself.IsOnlyDragState = false;
    }
    /// <summary>
    /// Counterpart to 锁定对手, clearing the opponent's pin flag.
    /// </summary>
    public void 通用_解除木桩() => Myself.OpponentPlayerBase.木桩模式 = false;

    public void 通用_禁止转向(Player_Base opponent = null, MyEvent attackedata = default) => Myself.FaceTurn = false;
    public void 通用_可以转向(Player_Base opponent = null, MyEvent attackedata = default) => Myself.FaceTurn = true;
    public void 空操作(Player_Base opponent = null, MyEvent attackedata = default)
    {
        return;
    }
    public void 对手_通用_禁止移动(Player_Base opponent = null, MyEvent attackedata = default)
    {
        print("对手_通用_禁止移动cantmove");
        Myself.OpponentPlayerBase.CantMove = true;
    }
    public void 禁止移动(Player_Base opponent = null, MyEvent attackedata = default)
    {
        print("禁止移动cantmove");
        Myself.CantMove = true;
    }
    public void 可以移动(Player_Base opponent = null, MyEvent attackedata = default)
    {
		if (矿工攻击)
			return;
        Myself.CantMove = false;
        Myself.木桩模式 = false;
        Myself.State_Attack = false;
    }
    public void 无敌(Player_Base opponent = null, MyEvent attackedata = default) => Myself.IsGod = true;

    public void 通用_起身(Player_Base opponent = null, MyEvent attackedata = default) => Myself.animator.SetTrigger("起身");
    public void 无敌解除(Player_Base opponent = null, MyEvent attackedata = default) => Myself.IsGod = false;

    /// <summary>
    /// Entered only when this fighter is free: not attacking, not move-locked, not pinned, and
    /// either not downed or already dead. The name must be a key of AllActions, or the indexer
    /// throws. The action's extra callback runs before the animation starts.
    /// </summary>
    public void 通用_进入动画(string animationname)
    {
        if (!Myself.State_Attack && !Myself.CantMove && !Myself.木桩模式 && (!Myself.IsOnlyDragState || Myself.CurrentHealth <= 0))
        {
            Myself.AllActions[animationname].OnInputBeginAttackExtra.Invoke(Myself.OpponentPlayerBase, Myself.AllActions[animationname]);
            print("通用_进入动画:" + animationname);
            Myself.animator.Play(animationname);
            Myself.State_Attack = true; //正在攻击当中
            Myself.FaceTurn = false; //此时禁止转向
            Myself.InputAttackGestureOder = "";
            if (Myself.MyCollider)
                Myself.MyCollider.offset = Myself.Collideroffset[0];
        }
    }

    /// <summary>
    /// Unlike 无状态, this leaves CantMove as it is.
    /// </summary>
    public void 无攻击和倒地(Player_Base opponent = null, MyEvent attackedata = default)
    {
        print(gameObject.name + "无攻击和倒地结束");
        Myself.State_Attack = false; //正在攻击当中结束 可以进行其他操作
        Myself.FaceTurn = true; //可以随时转向
        Myself.木桩模式 = false;
        Myself.IsOnlyDragState = false;
        Myself.IsGod = false;
    }
    public void 无状态(Player_Base opponent = null, MyEvent attackedata = default)
    {
        print("无状态");
        Myself.State_Attack = false;
        Myself.IsGod = false; //可以再次被攻击了
        Myself.FaceTurn = true;//可以转向
        Myself.IsOnlyDragState = false;
        Myself.CantMove = false;
        Myself.木桩模式 = false;
    }
    /// <summary>
    /// Boxes at AttackPos with size AttackArea under the given layer mask, and returns the first
    /// collider not on this object. The result can be null if that collider has no Player_Base.
    /// </summary>
    public Player_Base 获取对手()
    {
        Collider2D[] colliders = Physics2D.OverlapBoxAll(Myself.AttackPos.position, Myself.AttackArea, 0, 64);
        foreach (Collider2D item in colliders)
        {
            if (item.gameObject != gameObject)
            {
                return item.GetComponent<Player_Base>();
            }
        }
        return null;
    }

    #endregion
    #endregion

}
