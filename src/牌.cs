/*
 * Spawns a set of card objects under this object and then flies them at the owner's opponent with
 * DOTween. Show schedules this object's destruction, stores the owner and runs the spawn method
 * chosen by 出牌(id). Each spawn method instantiates 单牌 copies, gives each a sprite from AllPai and
 * a Damage value, and appends its 单张 to SpawnPais. The flight methods returned by 飞出(id) iterate
 * SpawnPais, so they move only cards a spawn method has already added. The fields mid, end, 飞牌,
 * Delaytime and sign are shared by every card and persist between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class 牌 : MonoBehaviour
{
    public GameObject 单牌;

    public Player_Base myself;

    public Vector3 direction;

    public List<同种花色> AllPai;

    private string attackfx = "paiboom";

    /// <summary>
    /// Degrees per second around z; each update callback scales it by Time.deltaTime.
    /// </summary>
    private Vector3 pairotate = new Vector3(0, 0, 2);


    /// <summary>
    /// Filled by the spawn methods and read by the flight methods; nothing in this class removes
    /// entries, so repeated spawns accumulate.
    /// </summary>
    public List<单张> SpawnPais = new List<单张>();

    /// <summary>
    /// 中间点
    /// </summary>
    Vector2 mid;

    /// <summary>
    /// 终点
    /// </summary>
    Vector2 end;

    /// <summary>
    /// Holds the most recently built flight tween; each loop iteration overwrites it, so after a
    /// loop it refers only to the last card's tween.
    /// </summary>
    private Tweener 飞牌;
    private Collider2D[] 获取;
    private GameObject pp;
    /// <summary>
    /// Delay and side for the next card in 飞_一个接一个; as fields they are not reset, so a second call
    /// continues from the previous values.
    /// </summary>
    float Delaytime = 0.2f;
    int sign = -1;
    /// <summary>
    /// Ids 1 to 6 pick a spawn method; any other id falls back to 单张.
    /// </summary>
    public UnityEngine.Events.UnityAction 出牌(int id)
    {
        switch (id)
        {
            case 1: return 单张;
            case 2: return 三带一;
            case 3: return 顺子;
            case 4: return 大王;
            case 5: return 炸弹;
            case 6: return 大炸弹;
            default: return 单张;
        }
    }
    /// <summary>
    /// Ids 5 and 6 both give the ring flight, so the bomb spawns of 出牌 pair with it; any other
    /// unknown id gives 飞_直冲.
    /// </summary>
    public UnityEngine.Events.UnityAction 飞出(int id)
    {
        switch (id)
        {
            case 1: return 飞_直冲;
            case 2: return 飞_一个接一个;
            case 3: return 飞_从天而降;
            case 4: return 飞_函数式;
            case 5: return 飞_变成炸弹;
            case 6: return 飞_变成炸弹;
            default: return 飞_直冲;
        }
    }
    public void Show(Player_Base myself, int id = 1)
    {
        // Cards the flight methods detach are no longer children, so this timed destroy does not
        // take them with it.
        Destroy(this.gameObject, 8);
        this.myself = myself;

        出牌(id)();
    }

    public void 飞_直冲()
    {
        foreach (var obj in SpawnPais)
        {
            //要求飞出的牌与人物不产生碰撞
            obj.transform.parent = null;

            obj.transform.DOScale(0.4f, 0.2f);

            // Control point is GetBetweenPoint's result at 0.5 raised 9 units, which lifts the arc
            // above the line to the opponent.
            mid = MyTools.GetBetweenPoint(obj.transform.position, myself.OpponentPlayer.position, 0.5f) + new Vector3(0, 9, 0);
            end = myself.OpponentPlayer.position;

            飞牌 = MyTools.抛物线(obj.transform.position, mid, end, 0.6f,
                obj.transform, null).OnComplete(() => obj.GetComponent<单张>().Die());

            // Spins the card a little each frame while the arc tween runs.
            飞牌.onUpdate += () =>
            {
                obj.transform.Rotate(pairotate*Time.deltaTime);
            };

            obj.GetComponent<单张>().Show("FlamethrowerSharpFire", "paiboom", myself, 飞牌);
        }
    }
    public void 飞_一个接一个()
    {
        foreach (var obj in SpawnPais)
        {
            obj.transform.parent = null;

            obj.transform.DOScale(0.4f, 0.2f);

            // The integer Random.Range(5, 6) always returns 5, so with sign starting at -1 the
            // first card arcs 5 units down, the second 5 up, and so on.
            mid = MyTools.GetBetweenPoint(obj.transform.position, myself.OpponentPlayer.position, 0.5f) +
                new Vector3(0, UnityEngine.Random.Range(5, 6) * sign, 0);
            end = myself.OpponentPlayer.position;
            // Staggered start: the first card waits 0.2 s, the next 0.4 s, then 0.6 s, as
            // Delaytime grows by 0.2 per card.
            飞牌 = MyTools.抛物线(obj.transform.position, mid, end, 0.6f, obj.transform, null).SetDelay(Delaytime);

            飞牌.OnComplete(() => obj.GetComponent<单张>().Die());

            飞牌.onUpdate += () =>
            {
                obj.transform.Rotate(pairotate * Time.deltaTime);
            };

            obj.GetComponent<单张>().Show("IceFloorTrail", "paiboom", myself, 飞牌);

            Delaytime += 0.2f;
            sign *= -1;
        }
    }
    public void 飞_从天而降()
    {

        // Opponent position is captured once, so every card lines up over the same spot even if
        // the opponent moves.
        UnityEngine.Vector2 mynowpos = myself.OpponentPlayer.position;

        // Horizontal offset per card: x = opponent.x - 15, -10, -5, 0, ... as w grows by 5 per
        // card.
        float w = -15;

        foreach (var obj in SpawnPais)
        {

            obj.transform.parent = null;

            obj.transform.DOScale(0.4f, 0.2f);

            mid = MyTools.GetBetweenPoint(obj.transform.position, myself.OpponentPlayer.position, 0.5f) +
                new Vector3(0, UnityEngine.Random.Range(5, 6) * sign, 0);
            end = myself.OpponentPlayer.position;

            // Cards first gather in a row at height 4.6 over 0.3 s, then wait 0.7 s and drop to y
            // = -10 over 1 s.
            obj.transform.DOMove(new Vector2(mynowpos.x + w, 4.6f), 0.3f, false).OnComplete(() =>
            {
                // 飞牌 is only assigned once the 0.3 second move completes, so the card is shown
                // with its own fall here.
                飞牌 = obj.transform.DOMoveY(-10, 1).SetDelay(0.7f);
                飞牌.OnComplete(() => obj.GetComponent<单张>().Die());

                飞牌.onUpdate += () =>
                {
                    obj.transform.Rotate(pairotate * Time.deltaTime);
                };

                obj.GetComponent<单张>().Show("LightningFloorBlueTrail", "paiboom", myself, 飞牌);
            });

            w += 5;
        }
    }
    public void 飞_函数式()
    {
        foreach (var obj in SpawnPais)
        {
            // Each card keeps its own sine phase.
            float time_ = 0;

            obj.transform.parent = null;

            obj.transform.DOScale(0.4f, 0.2f);

            // Each card first drops to y = -2.5 over 0.2 s before its wave flight begins.
            obj.transform.DOMoveY(-2.5f, 0.2f).OnComplete(() =>
            {
                // Moves 30 units along FaceDirection over 2 s while each update nudges y by
                // sin(time_)/10; time_ grows by 10 per second, giving the wave.
                飞牌 = obj.transform.DOMoveX(obj.transform.position.x + 30 * myself.FaceDirection, 2).OnUpdate(() =>
                {
                    obj.transform.Translate(new Vector3(0, Mathf.Sin(time_) / 10, 0));
                    time_ += Time.deltaTime * 10;

                }).OnComplete(() => obj.GetComponent<单张>().Die());

                obj.GetComponent<单张>().Show("SmokeWhiteTrail", "paiboom", myself, 飞牌);
            });
            Delaytime += 0.2f;
            sign *= -1;
        }


    }

    /// <summary>
    /// Rotates position about center by angle degrees around axis; e.g. (1,0,0) about the origin,
    /// axis forward, 90 gives (0,1,0).
    /// </summary>
    public static Vector3 RotateRound(Vector3 position, Vector3 center, Vector3 axis, float angle)
    {
        var rotation = Quaternion.AngleAxis(angle, axis); // 旋转系数
        var point = rotation * (position - center); // 绕原点旋转后的结果
        var resultPoint = center + point; // 加上原来的偏移量后就是绕圆心旋转后的点
        return resultPoint;
    }

    /// <summary>
    /// Gathers the cards into a ring that travels to the opponent as one bomb and explodes on the
    /// first hit or at the end of its path.
    /// </summary>
    public void 飞_变成炸弹()
    {
        // The cards share the full ring evenly. SpawnPais must not be empty, as SpawnPais[0] is
        // read below.
        float width = 360f / SpawnPais.Count;
        int num = 0;

        // Ring center is between the first and last card, raised one unit by the next step.
        Vector2 newscenter = MyTools.GetBetweenPoint(SpawnPais[0].transform.position, SpawnPais[SpawnPais.Count - 1].transform.position, 0.5f);

        newscenter += Vector2.up;

        // Start point sits wide (0.8) below the center; rotating it around the center by each
        // card's angle places the card on a ring of radius 0.8.
        Vector2 newbeginpos = newscenter + new Vector2(0, -wide);

        Vector2 newcenterbeginpos = newscenter;

        mid = MyTools.GetBetweenPoint(newscenter, myself.OpponentPlayer.position, 0.5f) + new Vector3(0, 9, 0);
        end = myself.OpponentPlayer.position;

        float T = 0;

        // T runs linearly from 0 to 1 over 1 s; each update recomputes the center from T with
        // GetBezierPoint over the start center, mid and end.
        Tweener tweener = DOTween.To(() => T, x => T = x, 1, 1).SetEase(Ease.Linear);

        GameObject trailfx = GameObject.Instantiate(GameCenter.Instance.AllPrefab["SoftFireTrail"]);
        trailfx.transform.localScale = new Vector3(3.45f, 3.45f, 3.45f);

        trailfx.transform.position = newscenter;

        tweener.OnUpdate(() =>
        {

            newscenter = MyTools.GetBezierPoint(T, newcenterbeginpos, mid, end);

            newbeginpos = newscenter + new Vector2(0, -wide);

            // Searches a circle of radius wide on layer 6; every collider found there is expected
            // to carry Player_Base, as its IsGod is read directly.
            获取 = Physics2D.OverlapCircleAll(newscenter, wide, 1 << 6);

            trailfx.transform.position = newscenter;

            foreach (var obj in 获取)
            {
                if (myself &&                            //玩家不为空
                   !obj.GetComponent<Player_Base>().IsGod &&   //对方不是无敌状态
                   obj.gameObject != myself.gameObject)
                {
                    MyEvent myevent = new MyEvent();

                    myevent.Attackdata_ = new AttackData();

                    // Damage is three per card, held to 20 to 100: 4 cards give 12, raised to 20;
                    // 19 cards give 57.
                    myevent.Attackdata_.Damage = Mathf.Clamp(SpawnPais.Count * 3, 20, 100);

                    // Only a target with Skill_Mod triggers the hit: it is knocked away, the
                    // explosion spawns at the center, cards are deactivated and the trail removed.
                    // Kill does not complete the tween, so the OnComplete explosion does not also
                    // fire, and break stops checking further colliders.
                    if (obj.GetComponent<Skill_Mod>())
                    {
                        obj.GetComponent<Skill_Mod>().被击飞(obj.GetComponent<Player_Base>(), myevent);

                        GameObject Boom = GameObject.Instantiate(GameCenter.Instance.AllPrefab["Boom2"]);

                        Boom.transform.position = newscenter;

                        foreach (var pai in SpawnPais)
                        {
                            pai.GetComponent<单张>().noactive();

                        }

                        Destroy(trailfx);
                        tweener.Kill();
                        break;
                    }

                }

            }
        }).OnComplete(() =>
        {
            // Reached only when T reaches 1 without a hit, so the bomb explodes at the end of its
            // path instead.
            GameObject Boom = GameObject.Instantiate(GameCenter.Instance.AllPrefab["Boom2"]);

            Boom.transform.position = newscenter;

            foreach (var pai in SpawnPais)
            {
                pai.GetComponent<单张>().noactive();

            }

            Destroy(trailfx);

        }); ;

        float delaytime = 0.01f;
        foreach (var obj in SpawnPais)
        {
            //要求飞出的牌与人物不产生碰撞
            obj.transform.parent = null;

            obj.transform.DOScale(0.4f, 0.2f);
            float nowangle = 0;

            // Each card turns from 0 to width*num degrees over duringtime and every update lerps
            // it 10% toward its point on the moving ring, so it chases the center. With 4 cards
            // (width 90), card 2 ends at 180°, 0.8 above the center.
            DOTween.To(() => nowangle, X => nowangle = X, width * num, duringtime).SetDelay(delaytime).OnUpdate(() =>
            {
                obj.transform.position = Vector3.Lerp(obj.transform.position,
                    RotateRound(newbeginpos, newscenter, Vector3.forward, nowangle), 0.1f);
            });
            // The card's own z rotation follows its ring angle so it faces outward.
            obj.transform.DORotate(new Vector3(0, 0, width * num), duringtime, RotateMode.FastBeyond360).SetDelay(delaytime);

            num++;

            delaytime += 0.01f;
        }
    }
    private float duringtime = 1;

    float wide = 0.8f;

    public void 单张()
    {

        // The integer Random.Range(1, 3) returns 1 or 2, so the sound plays about half the time.
        if (UnityEngine.Random.Range(1, 3) == 1)
            DarkTonic.MasterAudio.MasterAudio.PlaySound("不要");
        //出一张牌
        pp = Instantiate(单牌, transform);
        pp.transform.localPosition = Vector3.zero;

        // Card index 0 to 10 serves both as the pais index and as the card's damage.
        int card_num = UnityEngine.Random.Range(0, 11);

        pp.GetComponent<单张>().Damage = card_num;

        // Sprite comes from one of AllPai's first four entries, chosen at random, at the card
        // index.
        pp.GetComponent<SpriteRenderer>().sprite = AllPai[Random.Range(0, 4)].pais[card_num];

        SpawnPais.Add(pp.GetComponent<单张>());
    }
    public void 三带一()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("三带一");

        // One index 0 to 12 is shared by the three cards; each card's damage is twice it.
        int Damage = UnityEngine.Random.Range(0, 13);
        float delta = 0;

        //出一张牌
        for (int i = 0; i < 3; i++)
        {
            pp = Instantiate(单牌, transform);
            pp.transform.localPosition = Vector3.zero;


            pp.GetComponent<SpriteRenderer>().sprite = AllPai[Random.Range(0, 4)].pais[Damage];

            pp.GetComponent<单张>().Damage = Damage * 2;

            // After 0.5 s the cards slide apart over 0.3 s: x offsets 0, 0.4, 0.8 and the single
            // card at 1.2, each nudged back in z by a tenth of its offset.
            pp.transform.DOLocalMove(pp.transform.localPosition + new Vector3(delta, 0, -delta / 10), 0.3f).SetDelay(0.5f);
            delta += 0.4f;

            SpawnPais.Add(pp.GetComponent<单张>());
        }

        pp = Instantiate(单牌, transform);
        pp.transform.localPosition = Vector3.zero;
        // The single card's rank always differs from the triple's.
        Damage = (Damage + Random.Range(1, 13)) % 13;
        pp.GetComponent<SpriteRenderer>().sprite = AllPai[Random.Range(0, 4)].pais[Damage];
        pp.transform.DOLocalMove(pp.transform.localPosition + new Vector3(delta, 0, -delta / 10), 0.3f).SetDelay(0.5f);
        pp.GetComponent<单张>().Damage = Damage * 2;
        SpawnPais.Add(pp.GetComponent<单张>());
    }
    public void 顺子()
    {
        float delta = 0;
        // lucknum 0 to 4 with six cards uses indices lucknum to lucknum + 5, up to 9, so each pais
        // list needs at least ten entries; damage is twice the index.
        int lucknum = Random.Range(0, 5);

        DarkTonic.MasterAudio.MasterAudio.PlaySound("顺子");

        for (int i = 0; i < 6; i++)
        {
            GameObject po = Instantiate(单牌, transform);
            po.transform.localPosition = Vector3.zero;


            po.GetComponent<SpriteRenderer>().sprite = AllPai[Random.Range(0, 4)].pais[i + lucknum];
            po.GetComponent<单张>().Damage = (i + lucknum) * 2;
            po.transform.DOLocalMove(po.transform.localPosition + new Vector3(delta, 0, -delta / 10), 0.3f).SetDelay(0.5f);
            SpawnPais.Add(po.GetComponent<单张>());
            delta += 0.4f;
        }
    }
    public void 大王()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("丹尼2");

        float delta = 0;
        pp = Instantiate(单牌, transform);
        pp.transform.localPosition = Vector3.zero;
        // Uses AllPai's fifth entry at index 0 or 1, with a fixed damage of 24; delta is 0, so the
        // slide has no offset.
        pp.GetComponent<SpriteRenderer>().sprite = AllPai[4].pais[Random.Range(0, 2)];

        pp.transform.DOLocalMove(pp.transform.localPosition + new Vector3(delta, 0, -delta / 10), 0.3f).SetDelay(0.5f);
        pp.GetComponent<单张>().Damage = 24;
        SpawnPais.Add(pp.GetComponent<单张>());
    }
    public void 炸弹()
    {

        DarkTonic.MasterAudio.MasterAudio.PlaySound("炸弹语音");

        float delta = 0;

        // All four cards share one index and each deals 30.
        int card_num = UnityEngine.Random.Range(0, 13);
        //出一张牌
        for (int i = 0; i < 4; i++)
        {
            GameObject po = Instantiate(单牌, transform);
            po.transform.localPosition = Vector3.zero;


            po.GetComponent<SpriteRenderer>().sprite = AllPai[Random.Range(0, 4)].pais[card_num];
            po.transform.DOLocalMove(po.transform.localPosition + new Vector3(delta, 0, -delta / 10), 0.3f).SetDelay(0.5f);
            po.GetComponent<单张>().Damage = 30;
            SpawnPais.Add(po.GetComponent<单张>());
            delta += 0.4f;
        }
    }
    public void 大炸弹()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("炸弹语音");
        float delta = 0;
        int card_num = UnityEngine.Random.Range(0, 13);
        // Between 5 and 19 cards, spread up to 18 × 0.4 = 7.2 units apart.
        int Nums = UnityEngine.Random.Range(5, 20);
        //出一张牌
        for (int i = 0; i < Nums; i++)
        {
            GameObject po = Instantiate(单牌, transform);
            po.transform.localPosition = Vector3.zero;
            po.GetComponent<SpriteRenderer>().sprite = AllPai[Random.Range(0, 4)].pais[card_num];
            po.transform.DOLocalMove(po.transform.localPosition + new Vector3(delta, 0, -delta / 10), 0.3f).SetDelay(0.5f);
            po.GetComponent<单张>().Damage = 30;
            SpawnPais.Add(po.GetComponent<单张>());
            delta += 0.4f;
        }
    }

}
