using UnityEngine;

/// <summary>
/// 教程 中文
/// </summary>
public class TutorialZh : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
