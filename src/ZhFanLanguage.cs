using UnityEngine;

/// <summary>
/// 繁体中文
/// </summary>
public class ZhFanLanguage : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
