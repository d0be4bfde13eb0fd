using UnityEngine;

/// <summary>
/// 俄语提示
/// </summary>
public class RussianTips : ScriptableObject
{
    public RussianTipsData[] dataArray;
}
