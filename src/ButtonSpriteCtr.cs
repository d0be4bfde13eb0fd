/*
 * Swaps a button's image between an enabled and a disabled sprite and makes it clickable only when
 * enabled. Every call also turns off the Outline components on the button and its active children,
 * in either state.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSpriteCtr : MonoBehaviour
{
    [SerializeField]
    Sprite enableSprite;
    [SerializeField]
    Sprite disableSprite;
    [SerializeField]
    Button mBtn;

    public void SetSprite(bool enable)
    {
        mBtn.image.sprite = enable ? enableSprite : disableSprite;
        mBtn.image.raycastTarget = enable;
        Outline[] outlines = mBtn.GetComponentsInChildren<Outline>();
        if (outlines != null)
            foreach (Outline outline in outlines)
                outline.enabled = false;
    }
}
