using UnityEngine;

/// <summary>
/// 法语
/// </summary>
public class FaYu : ScriptableObject
{
    public FaYuData[] dataArray;
}
