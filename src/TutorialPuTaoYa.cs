using UnityEngine;

/// <summary>
/// 教程 葡萄牙语
/// </summary>
public class TutorialPuTaoYa : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
