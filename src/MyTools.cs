using UnityEngine;
using DG.Tweening;

public static class MyTools
{
    public static float GetAbs(float a)
    {
        return a < 0 ? -a : a;
    }
    public static Vector3 GetBetweenPoint(Vector3 a, Vector3 b, float t)
    {
        return a + (b - a) * t;
    }
    public static Vector3 GetBezierPoint(float t, Vector3 start, Vector3 control, Vector3 end)
    {
        float u = 1 - t;
        return u * u * start + 2 * u * t * control + t * t * end;
    }
    public static Tweener 抛物线(Vector3 start, Vector3 control, Vector3 end, float time, Transform obj, Skill_Mod.OnDotweenRunning JudgeStop = null)
    {
        return 沿曲线(t => GetBezierPoint(t, start, control, end), time, obj, JudgeStop);
    }
    // The target may move: the curve's end and its control point (halfway to the end) follow it.
    public static Tweener 抛物线(Vector3 start, Transform target, float time, Transform obj, Skill_Mod.OnDotweenRunning JudgeStop)
    {
        return 沿曲线(t => GetBezierPoint(t, start, GetBetweenPoint(start, target.position, 0.5f), target.position), time, obj, JudgeStop);
    }
    // Moves obj to point(t) as t goes linearly from 0 to 1, calling JudgeStop on every update.
    private static Tweener 沿曲线(System.Func<float, Vector3> point, float time, Transform obj, Skill_Mod.OnDotweenRunning JudgeStop)
    {
        float t = 0;
        Tweener tweener = null;
        tweener = DOTween.To(() => t, x =>
        {
            t = x;
            obj.position = point(t);
        }, 1, time).SetEase(Ease.Linear);
        tweener.OnUpdate(() => JudgeStop?.Invoke(tweener));
        return tweener;
    }
    // localEulerAngles as the inspector shows them: each angle in -180..180.
    public static Vector3 GetInspectorRotationValueMethod(Transform transform)
    {
        Vector3 angles = transform.localEulerAngles;
        return new Vector3(To180(angles.x), To180(angles.y), To180(angles.z));
    }
    private static float To180(float angle)
    {
        return angle > 180 ? angle - 360 : angle;
    }
}
