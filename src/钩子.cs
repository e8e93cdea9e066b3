/*
 * Runs a swinging hook. While Hooking is false, the head at myself rocks between about ±100
 * degrees, and a LineRenderer joins Point1 and Point2 every step and in the editor. 伸出 shoots the
 * head along its down axis and grabs the first non-invulnerable collider on layer mask 64. It then
 * drags that target along for 1 s, sets it back on the ground and frees it. HookPlayer is true
 * only during that drag, and it decides where 发射直线 fires.
 */
using UnityEngine;
using DG.Tweening;

public class 钩子 : MonoBehaviour
{
    public float ConstAngelDelta = 1f;
    public float AngelDelta = 0f;
    public bool Hooking = false;
    public bool HookPlayer = false;
    public bool IsDazhao = false;

    public LineRenderer 线;
    public Transform HookPoint, Point1, Point2, myself;

    /// <summary>
    /// With the default AngelDelta of 0 the head never moves, because nowangle never crosses ±100.
    /// Once the head is moving at ConstAngelDelta 1, it turns back after passing a bound: at 101
    /// the step becomes -1.
    /// </summary>
    void FixedUpdate()
    {
        if (!Hooking)
        {
            myself.Rotate(new Vector3(0, 0, AngelDelta));
            nowangle += AngelDelta;
            if (nowangle < -100) AngelDelta = ConstAngelDelta;
            else if (nowangle > 100) AngelDelta = -1 * ConstAngelDelta;
        }
        // The line is refreshed even while Hooking, so the rope follows the extending head.
        线.SetPosition(0, Point1.position);
        线.SetPosition(1, Point2.position);
    }
    private float nowangle;
    private void Start()
    {
        // When health drops to 0 or below, Die removes the BoxCollider2D.
        GetComponent<Player_Base>().OnCurrentHealthChange += Die;
    }
    public void Die(float value)
    {
        if (value <= 0)
        {
            Destroy(GetComponent<BoxCollider2D>());
        }
    }


    public void 发射直线()
    {
        // During a drag, the shot aims at the hook head instead of straight down.
        if (HookPlayer == false)
        {
            GameObject obj = Instantiate(GameCenter.Instance.AllPrefab["手雷"], HookPoint.position, HookPoint.rotation);
            obj.GetComponent<Projectile>().AddForce(Vector2.down, 0, -9, 1.1f, this.gameObject, null);
        }
        else
        {
            向目标发射();
        }
    }
    private Skill_Mod hookplayerbase = null;
    private float beforeanimatorspeed = 1f;
    public Tweener 被钩子的物体 = null;

    public void 向目标发射()
    {
        GameObject obj = Instantiate(GameCenter.Instance.AllPrefab["手雷"], HookPoint.position, HookPoint.rotation);

        // The direction runs from HookPoint toward the head, normalised so only its direction
        // reaches AddForce.
        obj.GetComponent<Projectile>().AddForce((myself.transform.position - HookPoint.position).normalized, 0, -16, 1.1f, this.gameObject, null);
    }

    /// <summary>
    /// The Hooking guard blocks a second extension until the return tween completes. The head
    /// travels 16 units along -up in 1 s. When that tween is killed or finishes, it flies back to
    /// HookPoint in 0.3 s.
    /// </summary>
    public void 伸出()
    {
        if (Hooking == false)
        {

            Hooking = true;
            var dos = myself.transform.DOMove(myself.transform.position + -myself.transform.up * 16, 1f);
            dos.OnKill(() =>
            {
                MyTools.抛物线(myself.transform.position, HookPoint, 0.3f, myself.transform, null).OnComplete(() =>
                {
                    Hooking = false;
                });
            });

            float Dragt = 0;
            // On every tween update, a 1×1 box at the head is checked for targets.
            dos.OnUpdate(() =>
            {
                Collider2D[] areaobjs = Physics2D.OverlapBoxAll(myself.transform.position, new Vector2(1, 1), 0, 64);
                foreach (Collider2D obj in areaobjs)
                {

                    if (obj.gameObject != gameObject && !obj.GetComponent<Player_Base>().IsGod)
                    {
                        // DOTween keeps one OnKill callback, so this replaces the 0.3 s return
                        // with a 1 s return after a grab.
                        dos.OnKill(() =>
                        {
                            MyTools.抛物线(myself.transform.position, HookPoint, 1f, myself.transform, null).OnComplete(() =>
                              {
                                  Hooking = false;
                              });
                        });

                        hookplayerbase = obj.GetComponent<Skill_Mod>();
                        // The returned value is kept and handed back to 通用_解除_愣住 when the drag
                        // ends.
                        beforeanimatorspeed = hookplayerbase.通用_愣住();

                        // Offset keeps the target at the same position relative to the head while
                        // the head flies back.
                        Vector3 Offset = obj.gameObject.transform.position - myself.transform.position;
                        // The 0→1 tween over 1 s only acts as a per-frame driver. Each update pins
                        // the target to the head and holds HookPlayer and 矿工勾中 true.
                        var tower = DOTween.To(() => Dragt, (float X) =>
                         {

                             Dragt = X;
                             HookPlayer = true;
                             GetComponent<Skill_Mod>().矿工勾中 = true;
                             obj.transform.position = myself.transform.position + Offset;
                         }, 1, 1).OnComplete(() =>
                          {
                              Dragt = 0;
                              HookPlayer = false;

                              GetComponent<Skill_Mod>().矿工勾中 = false;
                              // The target keeps its x and drops to SpawnPoint1's y plus its own
                              // Ground_Offset over 0.3 s, and only then is it released.
                              obj.transform.DOMove(new Vector3(obj.transform.position.x, GameCenter.Instance.SpawnPoint1.position.y + obj.GetComponent<Player_Base>().Ground_Offset, 0), 0.3f).OnComplete(() =>
                              {

                                  hookplayerbase.通用_解除_愣住(beforeanimatorspeed);
                              });
                          });
                        // Killing the tween here starts the 1 s return, and break limits the grab
                        // to one target.
                        dos.Kill();
                        break;
                    }
                }
            });
        }
    }

    public bool 解除状态吗 = false;
    private void OnDrawGizmos()
    {
        if (线 != null)
        {
            // This keeps the rope drawn correctly in the editor scene view.
            线.SetPosition(0, Point1.position);
            线.SetPosition(1, Point2.position);
        }
    }


    private void el()
    {
        MyTools.抛物线(myself.transform.position, HookPoint, 1f, myself.transform, null).OnComplete(() =>
                          {
                              Hooking = false;
                          });
    }

    private void en()
    {
        hookplayerbase.通用_解除_愣住(beforeanimatorspeed);
    }
}
