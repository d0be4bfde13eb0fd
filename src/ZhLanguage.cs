using UnityEngine;

/// <summary>
/// 中文
/// </summary>
public class ZhLanguage : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
