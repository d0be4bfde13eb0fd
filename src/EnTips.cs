using UnityEngine;

/// <summary>
/// 英语提示
/// </summary>
public class EnTips : ScriptableObject
{
    public EnTipsData[] dataArray;
}
