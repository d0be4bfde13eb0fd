using UnityEngine;

/// <summary>
/// 教程 法语
/// </summary>
public class TutorialFa : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
