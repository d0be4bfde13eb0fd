using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 胜利面板的看广告领金币按钮
/// </summary>
public class WinInterfaceGoldBtn : MonoBehaviour
{
    /// <summary>
    /// 看广告可得的金币数
    /// </summary>
    public Text goldNum;

    public void Init()
    {
        goldNum.text = AdMgr.GetADGoldAmount().ToString();
    }
}
