/*
 * One suit's card sprites: 13 per suit for four suits, and 2 in the fifth.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class 同种花色
{
    public List<Sprite> pais = new List<Sprite>();
}
