using UnityEngine;

/// <summary>
/// 教程文字逐字打出
/// </summary>
public class TextTyperCtr : MonoBehaviour
{
    public void CleanDialogueCache() { throw new System.NotImplementedException("issue 12"); }
    public void AddDialogueContent(params string[] contents) { throw new System.NotImplementedException("issue 12"); }
    public void ShowNextContent() { throw new System.NotImplementedException("issue 12"); }
}
