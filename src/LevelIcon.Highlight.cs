/*
 * Highlights the icon by swapping the paper image to its highlight sprite.
 */
using UnityEngine;

public partial class LevelIcon
{
    /// <summary>
    /// 当前关卡的图标高亮
    /// </summary>
    void Highlight()
    {
        paper.sprite = paperHighlight;
    }
}
