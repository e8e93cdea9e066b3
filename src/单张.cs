/*
 * Runs a damaging projectile. Show arms it with an owner, two prefab keys and the tween moving it.
 * The first qualifying trigger hit passes damage to the target's Skill_Mod and removes the
 * projectile through Die.
 */
using UnityEngine;
using DG.Tweening;

public class 单张 : MonoBehaviour
{
    public Player_Base myself;
    public Vector3 direction;
    public string Trail;
    public string AttackFx;
    private Tweener mytweener;
    private GameObject trailfx;
    public float Damage = 3;
    public bool Canattack = false;
    private Vector3 pairotate = new Vector3(0, 0, 2);
    /// <summary>
    /// Until this runs, myself is unset and canattack is false, so no hit counts. Trail and
    /// AttackFx are keys into GameCenter.Instance.AllPrefab, and the trail is parented here so it
    /// follows the projectile.
    /// </summary>
    public void Show(string Trail, string AttackFx, Player_Base myself, Tweener mytweener)
    {
        this.Trail = Trail;
        this.AttackFx = AttackFx;
        this.myself = myself;
        canattack = true;
        this.mytweener = mytweener;

        trailfx = Instantiate(GameCenter.Instance.AllPrefab[Trail], transform);
        trailfx.transform.localPosition = Vector3.zero;
    }
    public bool canattack
    {
        get { return Canattack; }
        set { Canattack = value; }
    }
    private Vector2 mid, end;
    private void OnTriggerEnter2D(Collider2D other)
    {
        // The hit is skipped for the owner, for invulnerable targets, for colliders without
        // Player_Base and before Show.
        if (myself && other.gameObject.GetComponent<Player_Base>()?.IsGod == false && other.gameObject != myself.gameObject && canattack == true)
        {
            MyEvent data = new MyEvent
            {
                Attackdata_ = new AttackData
                {
                    Damage = Damage,
                }
            };

            // A target with Player_Base but no Skill_Mod takes no damage, yet the projectile still
            // dies.
            if (other.gameObject.GetComponent<Skill_Mod>())
            {
                other.gameObject.GetComponent<Skill_Mod>().普通每帧受到攻击(other.gameObject.GetComponent<Player_Base>(), data);
            }
            Die();
        }
    }

    public void Die()
    {
        // The tween is killed first so it stops moving the object. The collider is then removed
        // and the object hidden at once, so a second trigger cannot fire before the delayed
        // destroy.
        mytweener.Kill();
        GameObject hit = Instantiate(GameCenter.Instance.AllPrefab[AttackFx]);
        hit.transform.position = transform.position;
        Destroy(trailfx);
        Destroy(hit, 4f);
        Destroy(GetComponent<Collider2D>());
        this.gameObject.SetActive(false);
        Destroy(gameObject, 6f);
    }
    public void noactive()
    {
        Destroy(GetComponent<Collider2D>());
        this.gameObject.SetActive(false);
        Destroy(gameObject, 6f);
    }
}
