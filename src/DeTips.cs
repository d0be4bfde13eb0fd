using UnityEngine;

/// <summary>
/// 德语提示
/// </summary>
public class DeTips : ScriptableObject
{
    public DeTipsData[] dataArray;
}
