/*
 * Shows the given text and destroys the whole tip object stay seconds after SetText is called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弹出提示：显示一句话，停留一会儿后消失
/// </summary>
public class TipInGame : MonoBehaviour
{
    public Text text;

    /// <summary>
    /// 停留秒数
    /// </summary>
    public float stay = 1.5f;

    public void SetText(string text)
    {
        this.text.text = text;
        Destroy(gameObject, stay);
    }
}
