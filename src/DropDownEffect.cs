/*
 * Toggles a menu open or shut by tweening its vertical scale, keeping it active during the tween
 * and deactivating it only after a close ends.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 技能书按钮的下拉菜单：点一下展开，再点收起
/// </summary>
public class DropDownEffect : MonoBehaviour
{
    public GameObject menu;
    public float duration = 0.3f;

    bool dropped;

    public void DropMenu()
    {
        dropped = !dropped;
        menu.SetActive(true);
        menu.transform.DOScaleY(dropped ? 1 : 0, duration).OnComplete(() => menu.SetActive(dropped));
    }
}
