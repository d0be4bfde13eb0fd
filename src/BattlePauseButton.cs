/*
 * Keeps a static handle to the pause button and toggles only its Image, so the object stays active
 * while the picture is hidden; ImageClear reports that hidden state.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗暂停按钮
/// </summary>
public class BattlePauseButton : MonoBehaviour
{
    public static BattlePauseButton Instance;

    private Image image;

    void Awake()
    {
        Instance = this;
        image = GetComponent<Image>();
    }

    /// <summary>
    /// 显示或隐藏按钮的图片（结算时隐藏，复活后显示）
    /// </summary>
    public void SetActive(bool active)
    {
        image.enabled = active;
    }

    /// <summary>
    /// 图片已隐藏
    /// </summary>
    public bool ImageClear()
    {
        return !image.enabled;
    }
}
