/*
 * A stage: its map, whether it is bounded, and two distances.
 */
using UnityEngine;

[System.Serializable]
public class SceneData
{
    public GameObject Map;
    public bool IsBoundery = true;
    public float ImageBounder;
    public float PlayerDistance;
}
