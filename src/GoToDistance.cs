/*
 * Updates NowDistance with the fighters' x gap through MyTools.GetAbs, as GetDistance does, but
 * returns Running on every tick, so it never ends by itself.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using static MyTools;

public class GoToDistance : Action
{
    public SharedFloat NowDistance;

    public float AimDistance;
    public override TaskStatus OnUpdate()
    {
        if (GameCenter.Instance.GameStart) NowDistance.Value = GetAbs((GameCenter.Instance.OnlinePlayer1.transform.position.x - GameCenter.Instance.OnlinePlayer2.transform.position.x));
        return TaskStatus.Running;
    }
}
