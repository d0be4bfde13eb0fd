using UnityEngine;

/// <summary>
/// 土耳其语
/// </summary>
public class TuErQi : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
