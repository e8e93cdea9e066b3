/*
 * Controls one fighter in a 2D fighting game. Each frame while the match runs, Update ticks
 * timers, reads the left or the right keyboard layout, moves the fighter and turns it toward the
 * opponent. Key presses are added as letters to two combo strings that clear after short timeouts.
 * 攻击状态 and 移动姿势 look those strings up in AllActionsName and fire the matching MyEvent's
 * UnityEvents, which InitAction builds from ActionList and wires to Skill_Mod handlers. Animation
 * callbacks come back by clip name to hit colliders in a box. Health, a tweened jump and values
 * pushed to a Behavior Designer tree share this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System;
using BehaviorDesigner.Runtime;
#region MyEvent



[System.Serializable]
public class GetAttackShow : UnityEvent<Player_Base> { }

[System.Serializable]
public class AnimationPlayAndMove : UnityEvent<MyEvent> { }


/// <summary>
/// Arguments are the target fighter and the move. Calls made from input or from the animator-state
/// methods below pass null for the target.
/// </summary>
[System.Serializable]
public class AttackEvent : UnityEvent<Player_Base, MyEvent> { }

[System.Serializable]
public class MyEvent
{
    public string Name_;
    public AttackData Attackdata_;
    /// <summary>
    /// InitAction adds a default Skill_Mod listener to four of these events, but only when no
    /// listener was assigned in the Inspector. OnEndFrameAttackOver, OnBeginAnimationAnimatorExtra
    /// and OnRunningAnimationAnimatorExtra get no default listener.
    /// </summary>
    public AttackEvent OnBeginGetAttackExtra = new AttackEvent();
    public AttackEvent OnInputBeginAttackExtra = new AttackEvent();
    public AttackEvent OnFrameAttackExtra = new AttackEvent();
    public AttackEvent OnEndFrameAttackOver = new AttackEvent();
    public AttackEvent OnBeginAnimationAnimatorExtra = new AttackEvent();
    public AttackEvent OnRunningAnimationAnimatorExtra = new AttackEvent();
    public AttackEvent OnOverAnimationAnimatorExtra = new AttackEvent();
}

[System.Serializable]
public class AttackData
{
    public float Damage;
    public Vector2 AttackArea;
    public List<string> AttackFx = new List<string>();
    /// <summary>
    /// The names of these keys, joined in order, form the combo key in AllActionsName. An empty
    /// list makes InitAction give the move a numeric key instead.
    /// </summary>
    public List<MyKeyCode> KeyList = new List<MyKeyCode>();
}




#endregion

public class Player_Base : MonoBehaviour
{
    #region 语音系统
    [Header("语音系统")]
    public List<Speech> AllSpeech;
    #endregion
    #region 事件委托
    /// <summary>
    /// Counter for the numeric keys of moves with an empty KeyList. The first such move gets "1",
    /// the next "2", and so on.
    /// </summary>
    [Header("事件委托")] public int actionname = 1;
    public List<MyEvent> ActionList;
    /// <summary>
    /// AllActions maps a move name to its MyEvent, and AllActionsName maps a combo key to a move
    /// name. Both stay null until InitAction runs in Start.
    /// </summary>
    public Dictionary<string, MyEvent> AllActions;
    public Dictionary<string, string> AllActionsName;
    #endregion
    #region 连招系统
    /// <summary>
    /// Both buffers receive the same letters, but each has its own timeout. After the last key
    /// press the attack buffer clears after InPutOderJudgeCd (0.5 s) and the move buffer after
    /// InPutMoveOderJudgeCd (0.1 s). For example, A then G within half a second leaves "AJ" in the
    /// attack buffer.
    /// </summary>
    [Header("连招系统")]public string InputAttackGestureOder = "";
    public string InputMoveGestureOder = "";
    [SerializeField] private float InputAttackCd;
    [SerializeField] private float InputMoveCd;
    public float InPutOderJudgeCd = 0.5f;
    public float InPutMoveOderJudgeCd = 0.1f;
    /// <summary>
    /// Each call restarts both timers, so a run of quick presses keeps growing the strings until a
    /// pause longer than the timeout.
    /// </summary>
    private void AddInput(KeyCode key)
    {
        InputAttackGestureOder += key.ToString();
        InputMoveGestureOder += key.ToString();
        InputAttackCd = InPutOderJudgeCd;
        InputMoveCd = InPutMoveOderJudgeCd;
    }
    #endregion
    #region 右侧状态
    /// <summary>
    /// A positive value opens a 1-second window, after which Update resets the count to 0. Every
    /// write is copied to the tree variable "BeGetAttackCount" when MyBTAI is set.
    /// </summary>
    public int BegetAttackCount
    {
        get { return begetattackcount; }
        set {

            begetattackcount = value;
            if (value > 0)
            {
                BeginAttackCountCd = 1;
            
            
            }
            if (MyBTAI)
                MyBTAI.BT.SetVariableValue("BeGetAttackCount", begetattackcount);
        }
    }

    #endregion
    #region Ai

    /// <summary>
    /// Pushed every frame to the behavior tree variable of the same name by 位置纠正.
    /// </summary>
    public float 攻击欲望 = 1;

    #endregion
    #region 玩家外围
    public Transform OpponentPlayer;

    public Player_Base OpponentPlayerBase;

    public Skill_Mod MyAllSkill;
    #endregion
    #region 状态限制
    [Header("状态限制")] public bool IsRight = false;
    public bool State_Attack = false;

    public bool State_Jump = false;

    public bool Defend;

    public bool 木桩模式 = false;

    public bool IsOnlyDragState = false;

    public bool CantMove = false;

    public bool IsGod = false;

    public BTAI MyBTAI;
    public SpriteRenderer MyRender;

    public Transform BodyCenter;
    #region 技能状态
    public float GetAttackCD = 0;
    public float AttackCD = 0;
    public int lastAttackid = 0;

    public bool HaveDefend = true;
    #region 特殊技能
    public int LastGetattackid = 0;
    #endregion
    #endregion
    #endregion

    #region 基础数据
    [Header("基础数据")]
    [SerializeField]private int begetattackcount = 0;
    #region 围墙碰撞
    /// <summary>
    /// Destroyed when health reaches zero, so the fighter stops colliding.
    /// </summary>
    [Tooltip("0:站立,1:倒地,2:蹲")]public Collider2D MyCollider;
    public Vector2[] Collideroffset;
    #endregion
    /// <summary>
    /// Counts down in Update. At zero it resets BegetAttackCount.
    /// </summary>
    private float BeginAttackCountCd = 0;
    public float Ground_Offset = 0;

    public float MaxHealth = 100;
    public float CurrentHealth = 0;

    public Slider Myslider;

    public UnityAction<float> OnCurrentHealthChange;
    public UnityAction OnDie;

    /// <summary>
    /// Clamps to the range 0..MaxHealth. With MaxHealth 100, adding 20 to 90 gives 100 and the
    /// slider shows 1.
    /// </summary>
    public void 增加血量(float health)
    {
        CurrentHealth = Mathf.Clamp(CurrentHealth + health, 0, MaxHealth);
        Myslider.value = CurrentHealth / MaxHealth;
    }
    /// <summary>
    /// The opponent argument is not used; this only forwards the damage.
    /// </summary>
    public void 受到伤害(Player_Base opponent, float Damage)
    {
        受到伤害(Damage);
        
    }
    /// <summary>
    /// Clamps health at 0, so 50 damage on 30 health gives exactly 0. That makes the equality test
    /// below reliable. Then it updates the slider and listeners with the health fraction.
    /// </summary>
    public void 受到伤害(float Damage)
    {
        CurrentHealth = Mathf.Clamp(CurrentHealth - Damage, 0, MaxHealth);
        if (Myslider)
            Myslider.value = CurrentHealth / MaxHealth;
        if (OnCurrentHealthChange!=null)
            OnCurrentHealthChange.Invoke(CurrentHealth / MaxHealth);
        // Death runs only while the game is not already over. In order it fires OnDie, clears
        // buffs, launches this fighter with 击飞 at 7, declares the opponent the winner, and removes
        // the collider and any BehaviorTree. Update stops processing once health is 0.
        if (CurrentHealth == 0 && !GameCenter.Instance.GameOver)
        {
            OnDie?.Invoke();
            MyAllSkill.ClearBuff();
            MyAllSkill.击飞(GetComponent<Player_Base>(), 7);
            GameCenter.Instance.SetGameover( OpponentPlayerBase);
            Destroy(MyCollider);
            if (GetComponent<BehaviorTree>())
                Destroy(GetComponent<BehaviorTree>());
        }
    }



    #region 面向
    /// <summary>
    /// 1 when the opponent has greater x, otherwise -1. 面向修正 sets it, and the input methods use it
    /// to flip left/right keys.
    /// </summary>
    [Header("姿势状态")] public int FaceDirection = 1;
    #endregion

    #region 移动动作
    private float WalkSpeed;

    public float WalkSpeedConst = 4;

    public float RunSpeedConst = 11;

    private Vector3 Scale;

    /// <summary>
    /// The getter reads the animator's "run" bool. The setter also sets WalkSpeed: with the
    /// defaults, walking is 4 and running is 4 + 11 = 15 units per second. WalkSpeed stays 0 until
    /// Start sets IsRun to false.
    /// </summary>
    public bool IsRun
    {
        get => animator.GetBool("run");
        set
        {
            if (value)
            {
                WalkSpeed = WalkSpeedConst + RunSpeedConst;
            }
            else
            {
                WalkSpeed = WalkSpeedConst;
            }
            animator.SetBool("run", value);
        }
    }

    /// <summary>
    /// Squatting can start only while not running. Setting false always clears it.
    /// </summary>
    public bool IsSquat
    {
        get => animator.GetBool("squat");
        set
        {
            if (value&&!animator.GetBool("run"))
            {
                animator.SetBool("squat", true);
            }
            else if(!value)
            {
                animator.SetBool("squat", false);
            }
        }
    }

    #region 玩家碰撞体
    [Tooltip("不跟随面相旋转的物体")]public List<Transform> NoRotateObj;
    #endregion

    /// <summary>
    /// Raw horizontal axis value in -1..1, read fresh each frame by the input method for this side.
    /// </summary>
    public float Direction;

    public Animator animator;

    #endregion

    #region

    /// <summary>
    /// Only the setter has an effect; the getter returns true whatever the state. Setting true
    /// starts a jump only from 站立, when not attacking and not in the downed drag state.
    /// </summary>
    public bool IsJump
    {
        get => true;
        set
        {
            if(!value)
                animator.ResetTrigger("IsJump");
            else
            {
                if (IsJumping == 飞行状态.站立 && !State_Attack&&!IsOnlyDragState)
                {
                    跳跃();
                    State_Jump = true;
                    animator.SetTrigger("jump");

                }
            }
        }
    }



    #region 跳跃

    //跳跃状态

    [Header("跳跃状态")]
    public float JumpProgress = 0f;
    /// <summary>
    /// In this file 跳跃 moves through 开始上升, 上升中, 开始下降 and 下降中, and 跳跃结束 returns to 站立.
    /// </summary>
    public enum 飞行状态
    {
        站立 ,
        开始上升,
        上升中,
        上升完毕,
        开始下降,
        下降中,
        下降完毕,
        结束,


    }
    public 飞行状态 IsJumping = 飞行状态.站立;
    //跳跃垂直移动距离
    public float JumpDistanceGround = 0f;
    //跳跃速度
    public float JumpSpeed = 15;
    //跳跃时间
    public float JumpTime = 1f;

    /// <summary>
    /// Holds the tween now running, first the rise and then the fall, so 停止跳跃 can kill whichever is
    /// active.
    /// </summary>
    public Tweener JumpState;

    /// <summary>
    /// Runs two chained tweens of JumpProgress, 0 to 1 then 1 to 0, each lasting JumpTime / 2. The
    /// height comes from Translate at JumpSpeed per second on each update, not from JumpProgress.
    /// With the defaults that is about 15 × 0.5 = 7.5 units up and then down. 跳跃结束 then snaps y to
    /// the ground, which removes any frame-rate drift. The start also sets the opponent's tree
    /// variable "Jump".
    /// </summary>
    public void 跳跃()
    {
        JumpState = DOTween.To(() => JumpProgress, t => JumpProgress = t, 1, JumpTime / 2).OnStart(() => 
        {
            OpponentPlayerBase?.MyBTAI?.BT?.SetVariableValue("Jump", true);
            IsJumping = 飞行状态.开始上升;
        })
        .OnUpdate
        (
        () =>
        {
            IsJumping = 飞行状态.上升中;
            transform.Translate(0, Time.deltaTime * JumpSpeed, 0);
            }).OnComplete(() =>
            {

                JumpState = DOTween.To(() => JumpProgress, t => JumpProgress = t, 0, JumpTime / 2).OnStart(() =>
                {


                    IsJumping = 飞行状态.开始下降;
                })
    .OnUpdate
    (
    () =>
    {
        IsJumping = 飞行状态.下降中;
        transform.Translate(0, -Time.deltaTime * JumpSpeed, 0);
    }).OnComplete(() => 
    {


        跳跃结束();
    });
            });
    }
    
    /// <summary>
    /// Cancels the jump tween, so 跳跃结束 never runs for it. Unlike 跳跃结束, this does not reset
    /// IsJumping or the height.
    /// </summary>
    public void 停止跳跃()
    {
        OpponentPlayerBase?.MyBTAI?.BT?.SetVariableValue("Jump", false);
        JumpState.Kill();
        State_Jump = false;
    }
    /// <summary>
    /// Ground height is SpawnPoint1's y plus Ground_Offset. Both combo buffers are cleared, so keys
    /// pressed in the air do not carry into a ground combo.
    /// </summary>
    public void 跳跃结束()
    {
        OpponentPlayerBase?.MyBTAI?.BT?.SetVariableValue("Jump", false);
        transform.position = new Vector3(transform.position.x, GameCenter.Instance.SpawnPoint1.position.y + Ground_Offset);
        IsJumping = 飞行状态.站立;
        animator.Play("walk");
        State_Jump = false;
        State_Attack = false;

        InputAttackGestureOder = "";
        InputMoveGestureOder = "";
    }
    #endregion
    #region 攻击动作判定
    //普通攻击
    public void 开始攻击动画(MyEvent mm)
    {

        // The target is null here. With no Inspector listener, InitAction's default sends this to
        // Skill_Mod.普通攻击动画.
        mm.OnInputBeginAttackExtra.Invoke(null, mm);

    }
    #endregion
    #region 按键获取
   public void 攻击状态(KeyCode key)
    {
        // A fresh id in 1..9999 tags this attack, so 设置攻击CD on the target can tell a new attack
        // from repeated hits by the same one.
        lastAttackid = UnityEngine.Random.Range(1, 10000);

        // Posture prefix, checked in this order: squatting gives "S", airborne gives "Fly",
        // running gives "LeftShift", otherwise none.
        string Skey = "";
        if (IsSquat)
        {
            Skey += KeyCode.S.ToString();
        }
        else if (IsJumping != 飞行状态.站立)
        {
            Skey += MyKeyCode.Fly.ToString();
        }
       else  if (IsRun)
        {
            Skey += KeyCode.LeftShift.ToString();
        }
        print("按键顺序:" + InputAttackGestureOder);
        // The combo lookup puts the prefix after the buffer; the buffer already holds this key
        // because AddInput ran earlier in the same frame. Standing with buffer "DJ" looks up "DJ";
        // squatting looks up "DJS".
        if (AllActionsName.ContainsKey(InputAttackGestureOder+Skey))
        {
            print(Skey + key.ToString());
            开始攻击动画(AllActions[AllActionsName[InputAttackGestureOder + Skey]]); //动作执行 
        }
        else if (AllActionsName.ContainsKey(Skey + key.ToString())&&Skey+ key.ToString()!="None")
        {

        
            print(Skey  + key.ToString());
            开始攻击动画(AllActions[AllActionsName[Skey+ key.ToString()]]);
        }

    }
    #endregion

    /// <summary>
    /// Gets up only when downed, still alive and the game has started. It fires the "起身" trigger
    /// and turns facing updates back on.
    /// </summary>
    public void 通用_非_倒地状态()
    {
        if (IsOnlyDragState&&CurrentHealth>0&& GameCenter.Instance.GameStart)
        {
            IsOnlyDragState = false;
            animator.SetTrigger("起身");
            FaceTurn = true;
        }
    }
    /// <summary>
    /// Uses the short move buffer, so only quick sequences within 0.1 s of each other match.
    /// GetPersistentEventCount counts only Inspector-assigned listeners, so the default listeners
    /// added by InitAction do not count. A move runs here only through an Inspector listener on its
    /// input event, or otherwise on its animator-begin event.
    /// </summary>
    public void 移动姿势()
    {
        string key = InputMoveGestureOder;
        通用_非_倒地状态();
        if (AllActionsName.ContainsKey(key))
        {
            if (AllActions[AllActionsName[key]].OnInputBeginAttackExtra.GetPersistentEventCount() > 0)
            {
                AllActions[AllActionsName[key]].OnInputBeginAttackExtra.Invoke(null, AllActions[AllActionsName[key]]);
            }
            else if (AllActions[AllActionsName[key]].OnBeginAnimationAnimatorExtra.GetPersistentEventCount() > 0)
            {
                AllActions[AllActionsName[key]].OnBeginAnimationAnimatorExtra.Invoke(null, AllActions[AllActionsName[key]]);

            }
        }
    }
    public void r获取按键()
    {
        if (Input.GetKeyDown(KeyCode.Insert))
        {
            AddInput(KeyCode.J);
        }
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            AddInput(KeyCode.K);
        }

        if (Input.GetKeyDown(KeyCode.End))
        {
            AddInput(KeyCode.U);
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            AddInput(KeyCode.I);
        }

        if (Input.GetKeyDown(KeyCode.J))
        {
            if (FaceDirection == 1)
                AddInput(KeyCode.A);
            else
                AddInput(KeyCode.D);
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            if (FaceDirection == 1)
                AddInput(KeyCode.D);

            else
                AddInput(KeyCode.A);
        }

        if (Input.GetKeyDown(KeyCode.I))
        {
            AddInput(KeyCode.W);
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            AddInput(KeyCode.S);
        }
    }
   /// <summary>
   /// Defend turns on within 4 units of the opponent while moving away from them. F1 turns the
   /// behavior tree off. Keys are buffered through r获取按键 before 攻击状态 or 移动姿势 read the buffers.
   /// </summary>
   public void GetRightInput()
    {
        Direction = Input.GetAxis("MyHorizontal");


        if (Input.GetKeyDown(KeyCode.F1))
        {
            MyBTAI.BT.enabled = false;
        }


        #region 横向碰撞体
        //面对对方
        if (OpponentPlayer != null)
            if (MyTools.GetAbs(OpponentPlayer.position.x - GetComponent<Transform>().position.x) < 4 && Direction * FaceDirection < 0 && !木桩模式 && !IsOnlyDragState && !State_Attack&&HaveDefend)
            {
                Defend = true;
          
            }
            else if (Defend&& HaveDefend)
            {
                Defend = false;
                CantMove = false;

            }
        #endregion

        if (!CantMove && !木桩模式 )
        {
            r获取按键();

            if (!State_Attack )
            {
                if (!IsSquat)
                {

                    // Positive when moving toward the opponent. An axis of 1 while FaceDirection
                    // is -1 gives -1, which is a backward walk.
                    GetComponent<Animator>().SetFloat("walk", Input.GetAxis("MyHorizontal") * FaceDirection);

                    if (Input.GetKeyDown(KeyCode.B))
                    {
                        IsRun = true;
                    }
                    // Running stops on B release or on any move away from the opponent. B starts a
                    // run only on the frame it is pressed.
                    if (Input.GetKeyUp(KeyCode.B) || Direction * FaceDirection < 0 || State_Attack||IsOnlyDragState)
                    {
                        IsRun = false;
                    }

                    if (Input.GetKeyDown(KeyCode.M) && !State_Attack&&!IsOnlyDragState)
                    {
                        IsJump = true;
                    }
                }

                if (Input.GetKeyDown(KeyCode.Insert))
                {
                    攻击状态(KeyCode.J);
                }
                if (Input.GetKeyDown(KeyCode.Delete))
                {
                    攻击状态(KeyCode.K);
                }

                if (Input.GetKeyDown(KeyCode.End))
                {
                    攻击状态(KeyCode.U);
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    攻击状态(KeyCode.I);
                }

                if (Input.GetKeyDown(KeyCode.J))
                {
                    移动姿势();
                }
                if (Input.GetKeyDown(KeyCode.L))
                {
                    移动姿势();
                }

                if (Input.GetKeyDown(KeyCode.I))
                {
                    移动姿势();
                }
                if (Input.GetKeyDown(KeyCode.K))
                {
                    移动姿势();
                }



                // Holding K while grounded squats. Otherwise every frame, unless downed, calls
                // 通用_站立状态 and clears the squat.
                if (Input.GetKey(KeyCode.K) && IsJumping == 飞行状态.站立)
                {
                    IsSquat = true;
                }
                else if (!IsOnlyDragState)
                {
                    MyAllSkill.通用_站立状态(null, new MyEvent());
                    IsSquat = false;
                }
                else
                    IsSquat = false;
            }

            // Walks only when standing free, or keeps drifting during an attack started in the
            // air. An axis of 1 at run speed moves 15 units per second.
            if ((!IsSquat && !State_Attack&&!IsOnlyDragState) || (State_Attack && State_Jump))
            {
                transform.Translate(Direction * Time.deltaTime * WalkSpeed, 0, 0);
            }
        }
    }
    /// <summary>
    /// Left-side layout: G, H, T and Y become J, K, U and I. W and S stay as they are. A and D are
    /// swapped by FaceDirection so that A means away from the opponent.
    /// </summary>
    public void 获取按键()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            AddInput(KeyCode.J);
        }
        if (Input.GetKeyDown(KeyCode.H))
        {
            AddInput(KeyCode.K);
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            AddInput(KeyCode.U);
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
            AddInput(KeyCode.I);
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            if (FaceDirection == 1)
                AddInput(KeyCode.A);
            else
                AddInput(KeyCode.D);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            if (FaceDirection == 1)
                AddInput(KeyCode.D);
            else
                AddInput(KeyCode.A);
        }
        if (Input.GetKeyDown(KeyCode.W))
        {
            AddInput(KeyCode.W);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            AddInput(KeyCode.S);
        }
    }
    /// <summary>
    /// Same flow as GetRightInput with the "Horizontal" axis. LeftShift is read as held, so running
    /// is re-set every frame, and Space jumps. This side has no F1 toggle.
    /// </summary>
    public void GetLeftInput()
    {
        Direction = Input.GetAxis("Horizontal");


        //面对对方
        if (OpponentPlayer != null)
            if (MyTools.GetAbs(OpponentPlayer.position.x - GetComponent<Transform>().position.x) < 4 && Direction * FaceDirection < 0 && Direction != 0&&!木桩模式&&!IsOnlyDragState && !State_Attack&&HaveDefend)
            {
                Defend = true;

            }
            else if (Defend&& HaveDefend) { Defend = false;
                CantMove = false;
            }
        if (!CantMove && !木桩模式 )
        {
            获取按键();

            if (!State_Attack)
            {
                if (!IsSquat)
                {
                    GetComponent<Animator>().SetFloat("walk", Input.GetAxis("Horizontal") * FaceDirection);

                  
                    if (Input.GetKey(KeyCode.LeftShift))//run
                    {
                        IsRun = true;
                    }
                    if (Input.GetKeyUp(KeyCode.LeftShift)||Direction*FaceDirection<0|| State_Attack|| IsOnlyDragState)
                    {
                        IsRun = false;
                    }
                   

                    if (Input.GetKeyDown(KeyCode.Space) && !State_Attack&&!IsOnlyDragState)
                    {
                        IsJump = true;
                    }
                }

                if (Input.GetKeyDown(KeyCode.G))
                {
                    攻击状态(KeyCode.J);
                }
                if (Input.GetKeyDown(KeyCode.H))
                {
                    攻击状态(KeyCode.K);
                }

                if (Input.GetKeyDown(KeyCode.T))
                {
                    攻击状态(KeyCode.U);
                }

                if (Input.GetKeyDown(KeyCode.Y))
                {
                    攻击状态(KeyCode.I);
                }

                if (Input.GetKeyDown(KeyCode.A))
                {
                    移动姿势();
                }
                if (Input.GetKeyDown(KeyCode.D))
                {
                    移动姿势();
                }

                if (Input.GetKeyDown(KeyCode.W))
                {
                    移动姿势();
                }
                if (Input.GetKeyDown(KeyCode.S))
                {
                    移动姿势();
                }




                if (Input.GetKey(KeyCode.S) && IsJumping == 飞行状态.站立)
                {
                    IsSquat = true;
                }
                else if (!IsOnlyDragState)
                {
                    MyAllSkill.通用_站立状态(null, new MyEvent());
                    IsSquat = false;
                }
                else
                    IsSquat = false;
            }

            if ((!IsSquat && !State_Attack && !IsOnlyDragState) || (State_Attack && State_Jump))
            {
                transform.Translate(Direction * Time.deltaTime * WalkSpeed, 0, 0);
            }
        }
    }
    #endregion
    #region 技能CD
    /// <summary>
    /// Each timer counts down only while positive, so it stops just below zero. Once a combo timer
    /// runs out, its buffer is emptied. After one key press, the move buffer clears about 0.1 s
    /// later and the attack buffer about 0.5 s later unless another key comes.
    /// </summary>
    public void OrderCDJudge()
    {
        if (GetAttackCD > 0)
        {
            GetAttackCD -= Time.deltaTime;
        }
        if (AttackCD > 0)
        {
            AttackCD -= Time.deltaTime;
        }
        if (InputAttackCd > 0)
        {
            InputAttackCd -= Time.deltaTime;
        }
        else if (InputAttackCd <= 0 && InputAttackGestureOder.Length > 0)
        {
            InputAttackGestureOder = "";


        }
        if (InputMoveCd > 0)
        {
            InputMoveCd -= Time.deltaTime;
        }
        else if (InputMoveCd <= 0 && InputMoveGestureOder.Length > 0)
        {
            InputMoveGestureOder = "";
            
        }
    }
    #endregion
    #region 事件注册
    /// <summary>
    /// Registers this fighter with GameCenter, then fills both dictionaries from ActionList.
    /// Dictionary.Add throws on a duplicate move name or combo key, which stops the loop. Every
    /// entry needs a non-null Attackdata_.
    /// </summary>
    public void InitAction()
    {
        GameCenter.Instance.AddPlayer(gameObject);
        AllActions = new Dictionary<string, MyEvent>();
        AllActionsName = new Dictionary<string, string>();
        string key = "";
        string key2 = "";
        foreach (MyEvent m in ActionList)
        {
            //对MyEvent注册回调事件
            if (m.OnBeginGetAttackExtra.GetPersistentEventCount() <= 0)
            {
                m.OnBeginGetAttackExtra.AddListener(
                delegate (Player_Base me, MyEvent MyEvent)
                {
                    MyAllSkill.普通每帧受到攻击(me, MyEvent);
                });

            }
            if (m.OnInputBeginAttackExtra.GetPersistentEventCount() <= 0)
            {
                m.OnInputBeginAttackExtra.AddListener(
                    delegate (Player_Base me, MyEvent MyEvent)
                    {
   
                        MyAllSkill.普通攻击动画(me, MyEvent);

                    });

            }
            if (m.OnFrameAttackExtra.GetPersistentEventCount() <= 0)
            {
                m.OnFrameAttackExtra.AddListener(
                    delegate (Player_Base me, MyEvent MyEvent)
                    {
                        MyAllSkill.普通每帧受到攻击(me, MyEvent);
                    });

            }
            if (m.OnOverAnimationAnimatorExtra.GetPersistentEventCount() <= 0)
            {
                m.OnOverAnimationAnimatorExtra.AddListener(
                   delegate (Player_Base me, MyEvent MyEvent)
                   {

                       MyAllSkill.无攻击和倒地(me, MyEvent);

                   });
                //结束

            }
            #region 虚拟字典
            AllActions.Add(m.Name_, m);

            // Numeric keys such as "1" never equal a buffer made of key names, so these moves are
            // reached only by name through the animation methods.
            if (m.Attackdata_.KeyList.Count <= 0)
            {
                key = actionname++.ToString();

            }
            else
            {
                foreach (MyKeyCode key21 in m.Attackdata_.KeyList)
                {
                    key += key21.ToString();
                }
            }
            AllActionsName.Add(key, m.Name_);
            // Builds a debug summary in the form "DJ:<name>--" for each move, printed once after
            // the loop.
            key2 += key + ":" + m.Name_ + "--";
            key = "";
            #endregion

        }

        print("所有组合:" + key2);



    }
#endregion
    private void Awake()
    {
        // Keeps the original scale so 面向修正 can flip using its absolute x without building up sign
        // changes.
        Scale = transform.localScale;
    }
    /// <summary>
    /// InitAction must run before any input lookup. IsRun = false must come after animator is
    /// assigned, because its setter writes to the animator.
    /// </summary>
    private void Start()
    {
        InitAction();
        CurrentHealth = MaxHealth;
        animator = GetComponent<Animator>();
        IsRun = false;
    }

    public void 位置纠正()
    {
        // Sends the x distance between GameCenter's two online players to the tree. Then it clamps
        // x to the camera's x ± the scene's PlayerDistance: with the camera at 0 and
        // PlayerDistance 8, x = 9.5 becomes 8.
        MyBTAI?.BT?.SetVariableValue("PlayerDistance", MyTools.GetAbs(GameCenter.Instance.OnlinePlayer1.transform.position.x - GameCenter.Instance.OnlinePlayer2.transform.position.x));
        MyBTAI?.BT?.SetVariableValue("攻击欲望", 攻击欲望);
        transform.position = new Vector3(Mathf.Clamp(transform.position.x, Camera.main.transform.position.x - GameCenter.Instance.NowSceneDate.PlayerDistance, Camera.main.transform.position.x + GameCenter.Instance.NowSceneDate.PlayerDistance), transform.position.y, transform.position.z);
    }
    private void Update()
    {
        // Nothing runs before the game starts or after this fighter's health reaches 0.
        if (GameCenter.Instance.GameStart&&CurrentHealth>0)
        {
            if (BeginAttackCountCd > 0)
            {
                BeginAttackCountCd -= Time.deltaTime;
            }
            else if (BeginAttackCountCd <= 0 && BegetAttackCount > 0)
                BegetAttackCount = 0;

            位置纠正();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
              Application.Quit();
            }

            // Input stops once the game is over, but facing correction below still runs.
            if (!GameCenter.Instance.GameOver)
            {
                if (!IsRight)//左
                {
                    OrderCDJudge();
                    GetLeftInput();
                }
                else//右
                {

                    OrderCDJudge();
                    GetRightInput();

                }

            }
            面向修正();

        }
    }
    #region 移动判断辅助
    public bool FaceTurn = true;

    #endregion
    /// <summary>
    /// Only while FaceTurn is true, this flips the x scale sign toward the opponent. Each
    /// NoRotateObj entry gets its local x scale set to the same sign as FaceDirection. With no
    /// opponent it only sets FaceDirection to 1.
    /// </summary>
    public void 面向修正()
    {

        if (FaceTurn)
        {

            if (OpponentPlayer != null)
            {
                FaceDirection = OpponentPlayer.position.x - transform.position.x > 0 ? 1 : -1;
                transform.localScale = new Vector3(FaceDirection * MyTools.GetAbs(Scale.x), Scale.y, Scale.z);
                
                if (FaceDirection < 0)
                {
                    foreach (Transform m in NoRotateObj)
                    {
                        m.localScale = new Vector3(FaceDirection * MyTools.GetAbs(m.localScale.x), m.localScale.y, m.localScale.z);
                    }
                }
                else if (FaceDirection > 0)
                {
                    foreach (Transform m in NoRotateObj)
                    {
                        m.localScale = new Vector3(MyTools.GetAbs(m.localScale.x), m.localScale.y, m.localScale.z);
                    }
                }
            }
            else
            {
                FaceDirection = 1;
            }
        }
    }
    #region 特效处理

    public void 生成特效(string FxName, Vector3 Pos)
    {
        // The prefab is looked up by name in GameCenter.AllPrefab and placed at Pos.
        GameObject t = Instantiate(GameCenter.Instance.AllPrefab[FxName]);
        t.transform.position = Pos;

    }

    #endregion
    #region 动作事件
    /// <summary>
    /// Resets GetAttackCD only when the attacker's lastAttackid differs from the last one seen.
    /// Further hits from the same attack leave the cooldown as it is.
    /// </summary>
    public void 设置攻击CD(Player_Base Attacker)
    {
        if (LastGetattackid != Attacker.lastAttackid)
        {
            LastGetattackid = Attacker.lastAttackid;
            GetAttackCD = 0;
        }
    }

    /// <summary>
    /// Uses AttackArea as it stands, either the Inspector value or the last one set by 攻击对方_Event.
    /// Mask 64 selects only layer index 6. It returns the first collider that is not this fighter,
    /// after firing the frame event on it.
    /// </summary>
    public GameObject 攻击对方_单个()
    {
        string m = animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;

        if (AllActions.ContainsKey(m))
        {
            MyEvent mm = AllActions[m];

            Collider2D[] cc = Physics2D.OverlapBoxAll(AttackPos.position, AttackArea, 0, 64);
            foreach (Collider2D c in cc)
            {
                if (c.gameObject != gameObject)
                {
                    mm.OnFrameAttackExtra.Invoke(c.GetComponent<Player_Base>(), mm);
                    return c.gameObject;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Box size for hit tests, overwritten by every 攻击对方_Event call and drawn by the gizmo.
    /// </summary>
    public Vector2 AttackArea = new Vector2(1,1);
    /// <summary>
    /// Meant as an animation event. EndFramAttack 1 fires the end-of-attack event; any other value
    /// fires the begin-hit and frame-hit events. Every overlapping collider not on this object is
    /// handled, so a fighter with several colliders in the box is hit once per collider.
    /// </summary>
    public void 攻击对方_Event(int EndFramAttack = 0)
    {
        //通过动作名，获取AllActions中的MyEvent
        string m = animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        
        if (  AllActions.ContainsKey(m))
        {
            MyEvent mm = AllActions[m];
            AttackArea = mm.Attackdata_.AttackArea;
            Collider2D[] cc = Physics2D.OverlapBoxAll(AttackPos.position, AttackArea, 0, 64);
            foreach ( Collider2D c in cc)
            {
                if (c.gameObject != gameObject)
                {
                    if (EndFramAttack == 1)//结束帧
                        {
                        mm.OnEndFrameAttackOver.Invoke(c.GetComponent<Player_Base>(), mm);
                    }
                    else
                    {
                        mm.OnBeginGetAttackExtra.Invoke(c.GetComponent<Player_Base>(), mm);
                        mm.OnFrameAttackExtra.Invoke(c.GetComponent<Player_Base>(), mm);

                    }
                }
            }
        }
       
    }

    /// <summary>
    /// These five callbacks fire one event of the named move with a null target. The name must be a
    /// key in AllActions, or the lookup throws KeyNotFoundException.
    /// </summary>
    public void 动画进入(string AnimationName)
    {
        AllActions[AnimationName].OnBeginAnimationAnimatorExtra.Invoke(null, AllActions[AnimationName]);
    }
    public void 动画攻击帧开始(string AnimationName)
    {
        AllActions[AnimationName].OnBeginGetAttackExtra.Invoke(null, AllActions[AnimationName]);
    }
    public void 动画攻击帧(string AnimationName)
    {
        AllActions[AnimationName].OnFrameAttackExtra.Invoke(null, AllActions[AnimationName]);
    }
    public void 攻击帧结束(string AnimationName)
    {
        AllActions[AnimationName].OnEndFrameAttackOver.Invoke(null, AllActions[AnimationName]);
    }
    public void 动画结束(string AnimationName)
    {
        AllActions[AnimationName].OnOverAnimationAnimatorExtra.Invoke(null, AllActions[AnimationName]);
    }

    #endregion
    #region 辅助方法
    [Header("定位对象")]
    public Transform AttackPos;
    /// <summary>
    /// Draws the hit box in the editor while selected; AttackPos must be assigned.
    /// </summary>
    private void OnDrawGizmosSelected()
    {

        Gizmos.DrawWireCube(AttackPos.position,AttackArea);
    }
    #endregion
}
#endregion
