using UnityEngine;
using System;
using UnityEngine.Events;

[System.Serializable]
public class IntoAnimation : UnityEvent<string> { }

public class StateOver : StateMachineBehaviour
{
    private MyEvent nowEvent;
    //当前状态开始执行
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        string clipName = "";

        try
        {
            // Throws when the layer has no clip playing; clipName then stays empty and the catch logs
            // the object.
            clipName = animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        }
        catch (Exception)
        {
            Debug.Log("出错的对象是:" + animator.gameObject.name);
        }

        #region -------------------------------------------->执行额外动画效果准备



        // Assumes the animator object has Player_Base; nowEvent is cleared on a miss, so a
        // previous state's event does not fire again.
        if (animator.GetComponent<Player_Base>().AllActions.ContainsKey(clipName))
        {
            nowEvent = animator.GetComponent<Player_Base>().AllActions[clipName];
        }
        else nowEvent = null;

        // The checks skip a missing or unnamed event.
        if (nowEvent?.Name_ != null)
            nowEvent.OnBeginAnimationAnimatorExtra.Invoke(null, nowEvent);

        #endregion

    }
    //当前状态被动执行
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Runs every frame the state is active, for whichever event was last bound on enter.
        if (nowEvent?.Name_ != null)
            nowEvent.OnRunningAnimationAnimatorExtra.Invoke(null, nowEvent);
    }

    //当前状态执行完毕
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (nowEvent?.Name_ != null)
            nowEvent.OnOverAnimationAnimatorExtra.Invoke(null, nowEvent);
    }

}
