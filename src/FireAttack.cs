/*
 * Grows a box-shaped hit area over Duringtime and damages each overlapping collider whose
 * Player_Base is not IsGod, once per physics step while the grow tween runs and attackcd is not
 * positive. Start mirrors both center offsets by Direction. It then starts two tweens: one resizes
 * the box from StartColliderBox to EndColliderBox and switches canattack on when it plays and off
 * when it completes, the other moves CenterPos to EndCenterPos. FixedUpdate and OnDrawGizmos read
 * those live values.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class FireAttack : MonoBehaviour
{
    public List<string> AttackFx;

    public int Direction ;
    [SerializeField]
    private float attackcd = 0;
    [SerializeField]
    private Vector2 StartColliderBox ;
    [SerializeField]
    private Vector2 EndColliderBox ;

    [SerializeField]
    private float Duringtime ;
    [SerializeField]
    private Vector3 CenterPos ;
    [SerializeField]
    private Vector3 EndCenterPos;
    public Collider2D[] getplayer;

    private bool canattack = false ;

    // Start is called before the first frame update
    void Start()
    {
        // Only x is scaled, so a Direction of -1 mirrors the offset, e.g. an x of 2 becomes -2;
        // this runs before the tweens below read the values.
        EndCenterPos = new Vector3(Direction * EndCenterPos.x , EndCenterPos.y , EndCenterPos.z);
        CenterPos = new Vector3(Direction * CenterPos.x , CenterPos.y , CenterPos.z);
        // The tween writes into StartColliderBox itself, so after Start it holds the current box
        // size rather than the starting size.
        DOTween.To(() => StartColliderBox, X => StartColliderBox = X, EndColliderBox, Duringtime).OnPlay(() => canattack = true).OnComplete(() => canattack = false);
        DOTween.To(() => CenterPos, X => CenterPos = X, EndCenterPos, Duringtime);
        
    }

    private void FixedUpdate()
    {
        if(attackcd <= 0 && canattack)
        {
            // The check runs every FixedUpdate while active, so a collider that stays inside is
            // hit on each physics step.
            getplayer = Physics2D.OverlapBoxAll(transform.position + CenterPos, StartColliderBox, 0, 64);
            foreach(Collider2D X in getplayer )
            {
                if(!X.GetComponent<Player_Base>().IsGod )
                {
                    // Each hit builds a new event with fixed damage 13 and this object's AttackFx
                    // list.
                    MyEvent myevent = new MyEvent
                    {
                        Attackdata_ = new AttackData
                        {
                            AttackFx = AttackFx,
                            Damage = 13,
                        }
                    };
                    X.GetComponent<Skill_Mod>().普通每帧受到攻击(X.GetComponent<Player_Base>(), myevent);
                }
            }
        }
        
    }

    private void OnDrawGizmos()
    {
        // Shows the box at its current tweened size and position.
        Gizmos.DrawWireCube(transform.position + CenterPos, StartColliderBox);
    }

   
}
