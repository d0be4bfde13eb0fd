using UnityEngine;

/// <summary>
/// 西班牙语
/// </summary>
public class XiBanYa : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
