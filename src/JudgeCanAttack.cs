/*
 * Behavior tree condition on side two's fighter: it fails while CantMove, State_Attack or 木桩模式 is
 * set, and succeeds otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class JudgeCanAttack : Conditional
{
    public override TaskStatus OnUpdate()
    {
        if (GameCenter.Instance.OnlinePlayer2Player_Base.CantMove || GameCenter.Instance.OnlinePlayer2Player_Base.State_Attack || GameCenter.Instance.OnlinePlayer2Player_Base.木桩模式) return TaskStatus.Failure;
        else return TaskStatus.Success;
    }
}
