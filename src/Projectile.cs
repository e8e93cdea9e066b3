/*
 * Flies an object by stepping its own velocity each frame of a linear DOTween timer, adding
 * acceleration, and turning it when isrotate is set. Each frame it also looks for an opponent
 * overlapping its scaled box. On a hit it has the owner's Skill_Mod deal Damage, and the run ends
 * on the first hit or when the time is up. The four AddForce overloads only fill in defaults for
 * 飞行.
 */
using UnityEngine;
using DG.Tweening;

// AddForce(direction, [speed along the direction, 0 = the Speed field], [acceleration: x and y, or y alone],
// [lifetime in seconds, else the LifeTime field], owner (null keeps the owner it had), [callback]).
public class Projectile : MonoBehaviour
{
    public Vector2 Direction = Vector2.right;
    public bool isrotate = false;
    public float Speed = 10;
    public float LifeTime = 2;
    public float Damage = 10;
    public float RotateSpeed = 720;
    /// <summary>
    /// Kept across calls, so a later launch with a null owner reuses it.
    /// </summary>
    private GameObject owner_;

    public Tweener AddForce(Vector2 direction, GameObject owner)
    {
        return 飞行(direction, 0, Vector2.zero, 0, owner, null);
    }
    public Tweener AddForce(Vector2 direction, float speed, float accelerationY, GameObject owner, TweenCallback callback = null)
    {
        return 飞行(direction, speed, new Vector2(0, accelerationY), 0, owner, callback);
    }
    public Tweener AddForce(Vector2 direction, float speed, float accelerationY, float lifetime, GameObject owner, TweenCallback callback = null)
    {
        return 飞行(direction, speed, new Vector2(0, accelerationY), lifetime, owner, callback);
    }
    public Tweener AddForce(Vector2 direction, float speed, float accelerationX, float accelerationY, float lifetime, GameObject owner, TweenCallback callback = null)
    {
        return 飞行(direction, speed, new Vector2(accelerationX, accelerationY), lifetime, owner, callback);
    }

    private Tweener 飞行(Vector2 direction, float speed, Vector2 acceleration, float lifetime, GameObject owner, TweenCallback callback)
    {
        if (owner != null) owner_ = owner;
        Direction = direction.normalized;
        // Speed 0 falls back to the Speed field: launching right with 0 gives a velocity of (10,
        // 0).
        Vector2 velocity = Direction * (speed != 0 ? speed : Speed);
        bool over = false;
        float t = 0;
        Tweener tweener = null;
        // The callback (without one, the object's removal) runs once, on the first hit or when the time is up;
        // then the tween is killed.
        void 结束()
        {
            if (over) return;
            over = true;
            if (callback != null) callback.Invoke();
            else Destroy(gameObject);
            tweener.Kill();
        }
        // The tweened value only serves as a clock for the duration, and the motion is computed in
        // OnUpdate.
        tweener = DOTween.To(() => t, x => t = x, 1, lifetime > 0 ? lifetime : LifeTime).SetEase(Ease.Linear);
        tweener.OnUpdate(() =>
        {
            if (over) return;
            float dt = Time.deltaTime;
            // Velocity is updated before position. With an acceleration y of -20 and dt 0.02,
            // velocity.y drops by 0.4 each frame.
            velocity += acceleration * dt;
            transform.position += (Vector3)(velocity * dt);
            if (velocity != Vector2.zero) Direction = velocity.normalized;
            if (isrotate) transform.Rotate(0, 0, RotateSpeed * dt);
            Player_Base target = 碰到的对手();
            if (target != null)
            {
                // A bare MyEvent carries only this projectile's Damage.
                owner_.GetComponent<Skill_Mod>().普通每帧受到攻击(target, new MyEvent { Attackdata_ = new AttackData { Damage = Damage } });
                结束();
            }
        }).OnComplete(结束);
        return tweener;
    }

    private Player_Base 碰到的对手()
    {
        if (owner_ == null) return null;
        Vector2 size = new Vector2(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
        // Mask 64 is layer 6, where Fighters puts each fighter root. The box is the absolute
        // scale, unrotated.
        foreach (Collider2D c in Physics2D.OverlapBoxAll(transform.position, size, 0, 64))
        {
            Player_Base player = c.GetComponent<Player_Base>();
            // The owner and players with IsGod are skipped, and the first other player found is
            // hit.
            if (c.gameObject != owner_ && player != null && !player.IsGod)
            {
                return player;
            }
        }
        return null;
    }
}
