using UnityEngine;
using System;
using UnityEngine.Events;

[System.Serializable]
public class IntoAnimation : UnityEvent<string> { }

public class StateOver : StateMachineBehaviour
{
    private MyEvent event__;
    //当前状态开始执行
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        string name_ = "";

        try
        {
            // Throws when the layer has no clip playing; name_ then stays empty and the catch logs
            // the object.
            name_ = animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        }
        catch (Exception)
        {
            Debug.Log("出错的对象是:" + animator.gameObject.name);
        }

        #region -------------------------------------------->执行额外动画效果准备



        // Assumes the animator object has Player_Base; event__ is cleared on a miss, so a
        // previous state's event does not fire again.
        if (animator.GetComponent<Player_Base>().AllActions.ContainsKey(name_))
        {
            event__ = animator.GetComponent<Player_Base>().AllActions[name_];
        }
        else event__ = null;

        // The checks skip a missing or unnamed event.
        if (event__?.Name_ != null)
            event__.OnBeginAnimationAnimatorExtra.Invoke(null, event__);

        #endregion

    }
    //当前状态被动执行
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Runs every frame the state is active, for whichever event was last bound on enter.
        if (event__?.Name_ != null)
            event__.OnRunningAnimationAnimatorExtra.Invoke(null, event__);
    }

    //当前状态执行完毕
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (event__?.Name_ != null)
            event__.OnOverAnimationAnimatorExtra.Invoke(null, event__);
    }

}
