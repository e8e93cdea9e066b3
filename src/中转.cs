/*
 * Converts two stacks of GameObjects into queues of their names, keeping the order in which the
 * objects were pushed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 中转 : MonoBehaviour
{
    public Queue<string> AllPlayers = new Queue<string>();
    public Queue<string> AllOpponent = new Queue<string>();
    public List<string> names = new List<string>();
    public void 压入(Stack<GameObject> players, Stack<GameObject> Opponents)
    {
        names.Clear();
        foreach (var v in players)
        {
            names.Add(v.name);
        }
        // A Stack enumerates newest first, so walking names backwards enqueues the oldest first.
        // Pushes A, B, C become queue A, B, C, and repeated calls append.
        for (int i = names.Count - 1; i >= 0; i -= 1)
        {
            AllPlayers.Enqueue(names[i]);
        }
        names.Clear();
        foreach (var v in Opponents)
        {
            names.Add(v.name);
        }
        for (int i = names.Count - 1; i >= 0; i -= 1)
        {
            AllOpponent.Enqueue(names[i]);
        }
    }
}
