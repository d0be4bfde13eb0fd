using UnityEngine;

/// <summary>
/// 看广告按钮
/// </summary>
public class ADButton : MonoBehaviour
{
    public void InitADBtn()
    {
        throw new System.NotImplementedException("issue 8");
    }

    public void PlayAD2GetStone(RewardType rewardType)
    {
        throw new System.NotImplementedException("issue 8");
    }
}
