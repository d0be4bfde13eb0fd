using UnityEngine;

/// <summary>
/// 教程 俄语
/// </summary>
public class TutorialRussian : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
