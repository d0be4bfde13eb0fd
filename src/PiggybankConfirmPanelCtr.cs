using UnityEngine;

/// <summary>
/// 存钱罐购买确认
/// </summary>
public class PiggybankConfirmPanelCtr : MonoBehaviour
{
    public void Show()
    {
        throw new System.NotImplementedException("issue 7");
    }
}
