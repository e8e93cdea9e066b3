/*
 * Animates a hook sprite whose curve runs from its parent transform through a BGCurve. Start
 * tweens a control offset toward MidPointLocal over 0.7 s and slides the hook to
 * AnimationEndpointLocal over 1 s, and Update copies that offset and the parent into the curve's
 * first point until IsAttack is set. BeginAttack loops strikes around a target; OverAttack kills
 * that loop, makes one final strike that releases and launches the target, then retracts the hook,
 * fades it and flattens the curve.
 */
using UnityEngine;
using BansheeGz.BGSpline.Components;
using BansheeGz.BGSpline.Curve;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class Hook : MonoBehaviour
{
    [Tooltip("Point0")]
    public Transform StartPoint;

    public Vector3 MidPointLocal ;

    public Vector3 AnimationEndpointLocal ;

    private Vector3 MidPointLocalNow = Vector3.zero;

    public BGCurve MyCurve;

    public bool DebugMode = false;

    public bool IsAttack = false;

    private Sequence sequence ; 
    // Start is called before the first frame update
    void Start()
    {
        // Any StartPoint set in the inspector is replaced by the parent here.
        StartPoint = transform.parent;
        DOTween.To(()=> MidPointLocalNow, P => MidPointLocalNow = P, MidPointLocal , 0.7f);
        transform.DOLocalMove(AnimationEndpointLocal , 1);
    }

    public void SpawnFx()
    {
        GameObject newFx = GameObject.Instantiate(GameCenter.Instance.AllPrefab["SparkRadialExplosionYellow"]);
        newFx.transform.position = transform.position;
        Destroy(newFx,1);
    }

    public void BeginAttack(Transform AimPoint)
    {
        IsAttack = true;
        Skill_Mod player = AimPoint.GetComponent<Skill_Mod>() ;
        // One loop pass moves to the target plus a random x offset in -1.5..1.5 over 0 to 0.3 s,
        // strikes on arrival, then jumps 8 units above the end pose in 0.1 s; it repeats 60 times
        // unless killed.
        sequence = DOTween.Sequence(). Append(
            transform.DOMove(AimPoint.position + new Vector3(Random.Range(-1.5f,1.5f),0,0) ,Random.Range(0, 0.3f)).OnComplete(
                () => {
                // OverAttack kills this sequence, but the rest of this callback still runs for the
                // current strike.
                if(player.Myself.CurrentHealth <= 0 )
                {
                    OverAttack(AimPoint);
                }
                // The integer Random.Range excludes its maximum, so this passes 1, 2 or 3.
                player.矿工_钩子攻击(Random.Range(1,4));
                // The target stays unable to move during the strikes; the final strike in
                // OverAttack releases it.
                player.Myself.CantMove = true;
                SpawnFx();
                MasterAudio.PlaySound("打到地面的音效_01");
                GameCenter.Instance.MyCamera_Shake.Shake(GameCenter.Instance.MyCamera_Shake.ShakePresets[0]);
            })
        ).Append(transform.DOLocalMove(AnimationEndpointLocal + new Vector3(Random.Range(-1.5f,1.5f),8,0) ,0.1f)
        ).SetLoops(60);
    }

    public void OverAttack(Transform AimPoint)
    {
        // Stops the strike loop so the closing sequence below has sole control of the transform.
        sequence.Kill();
        Skill_Mod player = AimPoint.GetComponent<Skill_Mod>() ;
        DOTween.Sequence().Append(transform.DOLocalMove(AnimationEndpointLocal + new Vector3(Random.Range(-1.5f,1.5f),8,0) ,0.1f)
        ).AppendInterval(0.5f).Append(
            transform.DOMove(AimPoint.position + new Vector3(Random.Range(-1.5f,1.5f),0,0) ,Random.Range(0, 0.3f)).OnComplete(
                () => {
                player.Myself.CantMove = false;
                player.矿工_钩子击飞(Random.Range(1,4));
                SpawnFx();
                MasterAudio.PlaySound("打到地面的音效_01");
                GameCenter.Instance.MyCamera_Shake.Shake(GameCenter.Instance.MyCamera_Shake.ShakePresets[0]);
                })
            ).AppendCallback(
                () => {
                // Retracts to the parent's origin over 0.3 s, then fades the sprite out.
                transform.DOLocalMove(Vector3.zero , 0.3f).OnComplete(() =>{
                GetComponent<SpriteRenderer>().DOFade(0,0.3f);
                });
                // Shrinks the curve's control offset alongside the retract so the rope straightens
                // as the hook returns.
                DOTween.To(()=> MyCurve.Points[0].ControlSecondLocal, P => MyCurve.Points[0].ControlSecondLocal = P, Vector3.zero , 0.3f);
                });
    }

    void Update()
    {
        // Once attacking, the control offset is no longer overwritten here, which lets
        // OverAttack's tween drive it.
        if(!IsAttack)
        {
            MyCurve.Points[0].ControlSecondLocal = MidPointLocalNow;
            MyCurve.Points[0].PointTransform = StartPoint;
        }
    }
    private void OnDrawGizmos()
    {
       // Writes the final offset into the curve so the full shape can be previewed in the editor.
       if(DebugMode)
        {   
            MyCurve.Points[0].ControlSecondLocal = MidPointLocal;
            MyCurve.Points[0].PointTransform = StartPoint;
        }

    }
}
