using UnityEngine;

/// <summary>
/// 西班牙语提示
/// </summary>
public class XiBanYaTips : ScriptableObject
{
    public XiBanYaTipsData[] dataArray;
}
