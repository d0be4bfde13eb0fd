using UnityEngine;

/// <summary>
/// 胜利面板的看广告领金币按钮
/// </summary>
public class WinInterfaceGoldBtn : MonoBehaviour
{
    public void Init()
    {
        throw new System.NotImplementedException("issue 11");
    }
}
