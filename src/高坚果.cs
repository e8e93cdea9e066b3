/*
 * Switches an animator among three states as the player's health changes, by subscribing
 * ChangeAnimation to OnCurrentHealthChange in Start.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class 高坚果 : MonoBehaviour
{
    public Player_Base Myself;
    public Animator 显示样子;
    private void Start()
    {
        Myself.OnCurrentHealthChange += ChangeAnimation;
    }

    /// <summary>
    /// Below 0.3, 0.3 up to 0.7, and 0.7 up to 1 each play a state; values of 1 or more leave the
    /// animator unchanged.
    /// </summary>
    public void ChangeAnimation(float value)
    {
        if (value < 0.3F)
        {
            显示样子.Play("大残");
        }
        else if (value < 0.7f)
        {
            显示样子.Play("受伤");
        }
        else if (value < 1)
        {
            显示样子.Play("健康");
        }
    }
}
