using UnityEngine;

/// <summary>
/// 土耳其语提示
/// </summary>
public class TuerQiTips : ScriptableObject
{
    public TuerQiTipsData[] dataArray;
}
