/*
 * Behavior tree action that, during a round, stores the fighters' x gap passed through
 * MyTools.GetAbs in NowDistance; it succeeds on every tick and leaves the value unchanged before
 * the round.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using static MyTools;

public class GetDistance : Action
{
    public SharedFloat NowDistance;

    public override TaskStatus OnUpdate()
    {
       if(GameCenter.Instance.GameStart) NowDistance.Value = GetAbs((GameCenter.Instance.OnlinePlayer1.transform.position.x - GameCenter.Instance.OnlinePlayer2.transform.position.x));

        return TaskStatus.Success;
    }
}
