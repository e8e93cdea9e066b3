/*
 * Behavior tree condition that succeeds while GameCenter's GameStart is set and fails otherwise,
 * without waiting.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class JudgeGameStart : Conditional
{
    public override TaskStatus OnUpdate()
    {
        if (GameCenter.Instance.GameStart) return TaskStatus.Success;
        else return TaskStatus.Failure;
    }
}
