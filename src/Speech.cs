/*
 * A phrase name and the UnityEvent its call is wired to.
 */
using UnityEngine.Events;

[System.Serializable]
public class Speech
{
    public string Name_;
    public UnityEvent action = new UnityEvent();
}
