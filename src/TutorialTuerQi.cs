using UnityEngine;

/// <summary>
/// 教程 土耳其语
/// </summary>
public class TutorialTuerQi : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
