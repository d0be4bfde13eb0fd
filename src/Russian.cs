using UnityEngine;

/// <summary>
/// 俄语
/// </summary>
public class Russian : ScriptableObject
{
    public EnLanguageData[] dataArray;
}
