/*
 * Plays a pop-in animation for a text. Awake stores the colors of the Text and of an optional
 * Outline, then hides the text by setting its scale to zero and its colors to clear. PlayAnimation
 * restores the color, scales the text to one along animationCurve, waits stay seconds and fades it
 * out.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DoTweenAnimationMc : MonoBehaviour
{

    private Text text;

    [Header("ID 表示 游戏开始的文本顺序ID")]
    [Tooltip("比如：Mountain 的ID 、Level 1关卡的标题都是0,Game Start 的ID 是1")]
    public int ID;
    [Header("弹出的动画时长")]
    public float intervalT;
    [Header("停留的时间时长")]
    public float stay;
    [Header("消失的时间时长")]
    public float dispearT;

    public AnimationCurve animationCurve;

    private Color m_textColor;
    private Color m_outlineColor;

    private Outline outLine;

    // Use this for initialization
    void Awake()
    {
        text = GetComponent<Text>();
        m_textColor = text.color;
        transform.localScale = Vector3.zero;
        text.color = Color.clear;

        outLine = GetComponent<Outline>();
        if (outLine)
        {
            m_outlineColor = outLine.effectColor;
            outLine.effectColor = Color.clear;
        }
    }

    void Start()
    {

    }

    internal void PlayAnimation()
    {
        Sequence textSequence = DOTween.Sequence();
        // The color and scale steps are appended in turn, so the scale-up starts only after
        // intervalT of fading in.
        textSequence.Append(text.DOColor(m_textColor, intervalT))
            .Append(transform.DOScale(Vector3.one, intervalT).SetEase(animationCurve)).AppendInterval(stay)
            .Append(text.DOColor(Color.clear, dispearT));
        Outline outLine = GetComponent<Outline>();
        if (outLine)
        {
            // The outline sequence has no scale step, so its fade-out starts intervalT earlier
            // than the text's.
            Sequence outlineSequence = DOTween.Sequence();
            outlineSequence.Append(outLine.DOColor(m_outlineColor, intervalT))
                .AppendInterval(stay)
                .Append(outLine.DOColor(Color.clear, dispearT));
        }
    }

  

}
