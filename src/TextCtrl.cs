/*
 * Sets the damage number's outline to half the given color's RGB, so (1, 0.4, 0) becomes (0.5,
 * 0.2, 0).
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 伤害数字
/// </summary>
public class TextCtrl : MonoBehaviour
{
    public Outline outline;

    /// <summary>
    /// 数字的描边随颜色变化
    /// </summary>
    public void SetColor(Color color)
    {
        outline.effectColor = new Color(color.r * 0.5f, color.g * 0.5f, color.b * 0.5f);
    }
}
