using UnityEngine;
using DG.Tweening;

public class AutoScale : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Needs a SpriteRenderer on this object. It grows to twice its size over 0.5s, then fades
        // over 0.2s and is destroyed after 0.7s in total.
        transform.DOScale(2,0.5f).OnComplete(() =>
        {
        GetComponent<SpriteRenderer>().DOFade(0,0.2f).OnComplete(() => Destroy(gameObject));
        });
    }
}
