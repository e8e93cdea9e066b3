/*
 * Drives a fighter by faking keyboard input through user32's keybd_event, so the game reads the
 * AI's moves as key presses. Forward and Back pick the direction key from FaceDirection after
 * releasing the direction and attack keys. Run and squat re-send their press for one second from a
 * DOTween tween. The two skill methods pass a name on to the IntoAnimation fields.
 */
using UnityEngine;
using DG;
using DG.Tweening;
using System.Runtime.InteropServices;
using Com.LuisPedroFonseca.ProCamera2D;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine.AI;

public class BTAI : MonoBehaviour
{
    public BehaviorTree BT;
    /// <summary>
    /// The third argument 0 presses the key and 2 releases it.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "keybd_event")]
    public static extern void Keybd_event(byte bvk, byte bScan, int dwFlags, int dwExtraInfo);
    public Player_Base myself;
    public IntoAnimation FarRangeSkill;
    public IntoAnimation CloseRangeSkill;
    public void Forward()
    {
        ClearBeforKey();
        // With FaceDirection 1 the right key is pressed, with any other value the left; Back does
        // the opposite.
        if(myself.FaceDirection==1)
        {
            Right_Down();
        }
        else
        {
            Left_Down();
        }
    }
    public void Back()
    {
        ClearBeforKey();
        if (myself.FaceDirection == 1) Left_Down();
        else Right_Down();
    }
    /// <summary>
    /// ClearAllKey also ends run and squat, killing their tweens; ClearBeforKey leaves those two
    /// held, and ClearGesture releases only them.
    /// </summary>
    public void ClearAllKey()
    {
        Left_Up();
        Right_Up();
        Run_Up();
        Squat_Up();

        J_Key_Up();
        K_Key_Up();
        U_Key_Up();
        I_Key_Up();
    }
    public void ClearGesture()
    {
        Run_Up();
        Squat_Up();
    }
    public void ClearBeforKey()
    {
        Left_Up();
        Right_Up();
        J_Key_Up();
        K_Key_Up();
        U_Key_Up();
        I_Key_Up();
    }


    public void Left_Down() => Keybd_event(74, 0, 0, 0);
    public void Left_Up() => Keybd_event(74, 0, 2, 0);
    public void Right_Down() => Keybd_event(76, 0, 0, 0);
    public void Right_Up() => Keybd_event(76, 0, 2, 0);

    Tweener run=null;
    /// <summary>
    /// Presses once, then again on every frame of a one-second tween so the key reads as held; a
    /// second call restarts that second. Run_Up kills the tween before releasing, so no press
    /// follows the release.
    /// </summary>
    public void Run_Down()
    {
        Keybd_event(66, 0, 0, 0);
        if (run != null) run.Kill();
        run = DOTween.To(()=>t,x=>t=x,1f,1).OnUpdate(()=> {
            Keybd_event(66, 0, 0, 0);
        }).OnComplete(()=> {
            run_t = 0;
        });
    }
    float run_t=0;
    public void Run_Up()
    {
        if (run != null) run.Kill();
        run_t = 0;
        Keybd_event(66, 0, 2, 0);
    }
    public void Jump()
    {
        Keybd_event(77, 0, 0, 0);
    }
    public void Jump_Up()
    {
        Keybd_event(77, 0, 2, 0);
    }
    float t = 0;
    Tweener tweener = null;
    /// <summary>
    /// Re-sends the squat key each frame for one second, then releases it through Squat_Up.
    /// </summary>
    public void Squat_Down()
    {
        t = 0;
        if (tweener != null) tweener.Kill();
        tweener = DOTween.To(() => t, x => t = x, 1f, 1).OnUpdate(() =>
        {
            Keybd_event(75, 0, 1, 0);
        }).OnComplete(()=> { Squat_Up(); });
    }
    public void Squat_Up()
    {
        Keybd_event(75, 0, 2, 0);
        t = 0;
        tweener.Kill();
    }

    public void J_Key_Down() => Keybd_event(45, 0, 0, 0);
    public void J_Key_Up() => Keybd_event(45, 0, 2, 0);
    public void K_Key_Down() => Keybd_event(46, 0, 0, 0);
    public void K_Key_Up() => Keybd_event(46, 0, 2, 0);
    public void U_Key_Down() => Keybd_event(35, 0, 0, 0);
    public void U_Key_Up() => Keybd_event(35, 0, 2, 0);
    public void I_Key_Down() => Keybd_event(40, 0, 0, 0);
    public void I_Key_Up() => Keybd_event(40, 0, 2, 0);


    public void CloseSkill(string Name_)
    {
        CloseRangeSkill.Invoke(Name_);
    }
    public void FarSkill(string Name_)
    {
        FarRangeSkill.Invoke(Name_);
    }
}
