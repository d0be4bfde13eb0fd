using UnityEngine;

/// <summary>
/// 伤害数字
/// </summary>
public class TextCtrl : MonoBehaviour
{
    public void SetColor(Color color)
    {
        throw new System.NotImplementedException("issue 9");
    }
}
