using UnityEngine;

/// <summary>
/// 中文提示
/// </summary>
public class ZhTips : ScriptableObject
{
    public ZhTipsData[] dataArray;
}
