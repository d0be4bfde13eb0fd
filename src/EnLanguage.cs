using UnityEngine;

/// <summary>
/// 英语
/// </summary>
public class EnLanguage : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
