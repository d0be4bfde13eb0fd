using UnityEngine;

/// <summary>
/// 繁体中文提示
/// </summary>
public class ZhFanTips : ScriptableObject
{
    public ZhFanTipsData[] dataArray;
}
