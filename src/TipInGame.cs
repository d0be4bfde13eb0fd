using UnityEngine;

/// <summary>
/// 弹出提示
/// </summary>
public class TipInGame : MonoBehaviour
{
    public void SetText(string text)
    {
        throw new System.NotImplementedException("issue 4");
    }
}
