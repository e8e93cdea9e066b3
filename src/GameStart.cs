/*
 * Behavior tree condition that stays Running until GameCenter's GameStart is set, then stores this
 * agent's GameObject in Myself and succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class GameStart : Conditional
{
    public SharedGameObject Myself;

    public override TaskStatus OnUpdate()
    {
        if(GameCenter.Instance.GameStart)
        {
            Myself.Value = gameObject;
            return TaskStatus.Success;
        }
        else
        {
            return TaskStatus.Running;
        }
    }
}
