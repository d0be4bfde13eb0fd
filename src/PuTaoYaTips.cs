using UnityEngine;

/// <summary>
/// 葡萄牙语提示
/// </summary>
public class PuTaoYaTips : ScriptableObject
{
    public PuTaoYaTipsData[] dataArray;
}
