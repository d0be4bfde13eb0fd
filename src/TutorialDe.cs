using UnityEngine;

/// <summary>
/// 教程 德语
/// </summary>
public class TutorialDe : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
