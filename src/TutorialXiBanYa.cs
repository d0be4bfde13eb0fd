using UnityEngine;

/// <summary>
/// 教程 西班牙语
/// </summary>
public class TutorialXiBanYa : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
