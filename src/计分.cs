/*
 * Counts wins, and 分数 must be set before the count rises, as Scene does.
 */
using UnityEngine;
using TMPro;

public class 计分 : MonoBehaviour
{
    public TMP_Text 分数;
    public int WinTimes = 0;

    public void AddWinTimes()
    {
        WinTimes++;
        分数.text = WinTimes.ToString();
    }
}
