using UnityEngine;

/// <summary>
/// 教程 繁体中文
/// </summary>
public class TutorialFan : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
