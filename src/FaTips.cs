using UnityEngine;

/// <summary>
/// 法语提示
/// </summary>
public class FaTips : ScriptableObject
{
    public FaTipsData[] dataArray;
}
