using UnityEngine;
using DG.Tweening;

/// <summary>
/// Holds no state or behaviour, so attaching it changes nothing.
/// </summary>
public class AttackEventOther : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
