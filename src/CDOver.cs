/*
 * Behavior tree condition that records Time.time in beforetime on each tick and always succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class CDOver : Conditional
{
    public SharedFloat NeedCd = 1;
    public float NowCd;

    float beforetime;
    public override TaskStatus OnUpdate()
    {
        beforetime= Time.time;
        return TaskStatus.Success;
    }
}
