using UnityEngine;

/// <summary>
/// 升级卡片上的星级
/// </summary>
public class UpgradeStarCtr : MonoBehaviour
{
    public void SetScore(int score) { throw new System.NotImplementedException("issue 5"); }
    public void PlayStarAnima(int score) { throw new System.NotImplementedException("issue 5"); }
}
