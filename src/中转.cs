using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 中转 : MonoBehaviour
{
    public Queue<string> Allpalyers = new Queue<string>();
    public Queue<string> AllOpponent = new Queue<string>();
    public List<string> eddplayers = new List<string>();
    public void 压入(Stack<GameObject> players, Stack<GameObject> Opponents)
    {
        eddplayers.Clear();
        foreach (var v in players)
        {
            eddplayers.Add(v.name);
        }
        // Enumerating a Stack yields the top first. Reading the list backwards queues the bottom
        // item, the first one pushed, at the front.
        for (int i = eddplayers.Count - 1; i >= 0; i -= 1)
        {
            Allpalyers.Enqueue(eddplayers[i]);
        }
        // Cleared so opponents are not mixed into the player names.
        eddplayers.Clear();
        foreach (var v in Opponents)
        {
            eddplayers.Add(v.name);
        }
        for (int i = eddplayers.Count - 1; i >= 0; i -= 1)
        {
            AllOpponent.Enqueue(eddplayers[i]);
        }
    }
}
