/*
 * Runs a timed attack with several Hooks against the owner's opponent and keeps this object on the
 * owner. BeginAttack flags the owner's hook skill as IsDazhao and starts every hook. After 5 s it
 * ends each hook, and 2 s later it restores both players' flags and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class HookAnimation : MonoBehaviour
{
    public List<Hook> Hooks ;
    public bool IsAttack = false;
    private Player_Base myself ;

    public void BeginAttack(Player_Base Myself)
    {
        IsAttack = true;
        myself = Myself ;
        myself.GetComponent<Skill_Mod>().myhook.IsDazhao = true;
        foreach(Hook X in Hooks)
        {
            X.BeginAttack(Myself.OpponentPlayer) ;
            
        }
        // Timeline: hooks strike from 0 s, OverAttack at 5 s, cleanup at 7 s, which leaves
        // OverAttack's roughly 1.5 s closing sequence time to finish.
        DOTween.Sequence().AppendInterval(5).AppendCallback(() => {
            foreach(Hook X in Hooks )
            {
                X.OverAttack(Myself.OpponentPlayer) ;
            }
        }).AppendInterval(2).AppendCallback(
            () =>{
            Myself.CantMove = false;
            Myself.State_Attack = false;
            myself.MyAllSkill.myhook.IsDazhao = false;
            Myself.OpponentPlayerBase.MyAllSkill.通用_解除_愣住(1);
            myself.OpponentPlayerBase.MyAllSkill.矿工攻击 = false;
            Destroy(gameObject);
            }
        );
    }

    private void Update()
    {
        // myself stays null until BeginAttack, so the object does not follow anyone before then; z
        // is held at 4.9.
        if(myself != null)
        transform.position = new Vector3(myself.transform.position.x , myself.transform.position.y , 4.9f);
    }

}
