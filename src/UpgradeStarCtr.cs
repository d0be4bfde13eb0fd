/*
 * Each child is one star: SetScore(3) with five children shows children 0–2 and hides 3–4.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 升级卡片上的星级：每个子物体一颗星，点亮前 score 颗
/// </summary>
public class UpgradeStarCtr : MonoBehaviour
{
    public void SetScore(int score)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i < score);
        }
    }

    /// <summary>
    /// 升级后点亮新的一颗星并弹一下
    /// </summary>
    public void PlayStarAnima(int score)
    {
        SetScore(score);
        // score - 1 is the newest star's index, so score must be at least 1.
        transform.GetChild(score - 1).DOPunchScale(new Vector3(0.5f, 0.5f, 0), 0.5f);
    }
}
