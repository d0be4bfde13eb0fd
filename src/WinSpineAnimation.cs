using UnityEngine;

/// <summary>
/// 胜利动画
/// </summary>
public class WinSpineAnimation : MonoBehaviour
{
    public void SetActive(bool active)
    {
        throw new System.NotImplementedException("issue 11");
    }
}
