/*
 * Succeeds when the direction from side one's fighter to this agent lies close to the hook's z
 * rotation plus 85 degrees.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class 判断角度 : Conditional
{
    private float 角度;
    private float 角度2;
    private float 弧度2;
    private float 角度差;
    private Vector2 norm;
    public override TaskStatus OnUpdate()
    {
        norm =-(GameCenter.Instance.OnlinePlayer1.transform.position - transform.position).normalized;

        角度 = MyTools.GetInspectorRotationValueMethod(GameCenter.Instance.OnlinePlayer2Player_Base.MyAllSkill.myhook.myself).z + 85;
        角度2 = Vector2.Angle(norm, Vector2.right);
        Debug.Log(string.Format("角度差:{0}",角度2-角度));
        角度差 = 角度2 - 角度;
        // With a hook rotation of 0, 角度 is 85, so the check passes for 角度2 strictly between 75 and
        // 135.
        if (角度差 >-10&& 角度差<50) return TaskStatus.Success;
        else return TaskStatus.Failure;
    }
}
