using UnityEngine;

/// <summary>
/// 德语
/// </summary>
public class DeYu : ScriptableObject
{
    public DeYuData[] dataArray;
}
