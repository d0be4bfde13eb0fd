using UnityEngine;

/// <summary>
/// 教程 英语
/// </summary>
public class TutorialEn : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
