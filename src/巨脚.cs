/*
 * Copies the owner's health into the behaviour tree each physics step, and on death fades both
 * feet over 1 s and then self-destructs after 10 s.
 */
using UnityEngine;
using DG.Tweening;

public class 巨脚 : MonoBehaviour
{
    public SpriteRenderer foot1, foot2;
    public Player_Base myself;
    void Start()
    {
        myself.OnDie += 死亡;
    }
    private void FixedUpdate()
    {
        myself.MyBTAI.BT.SetVariableValue("Health", myself.CurrentHealth);
    }

    public void 死亡()
    {
        foot1.DOFade(0, 1);
        foot2.DOFade(0, 1);
        Destroy(gameObject, 10);
    }
}
