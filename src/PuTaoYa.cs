using UnityEngine;

/// <summary>
/// 葡萄牙语
/// </summary>
public class PuTaoYa : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
