/*
 * Plays the pop-out and shrink-back animation of a tutorial tip window with DOTween sequences.
 * PlayAnimation(true) scales the guide panel up, starts the arrow tween, waits stayTime and then
 * enters Breath. PlayAnimation(false) pauses the arrow, shrinks the panel, waits nextGuideInterval
 * and hides it. The sequence callbacks only set flags; Update raises PopOutEnd or ShrinkBackEnd
 * from those flags on a later frame and then clears that event's listeners, so each subscription
 * fires once.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuideTipsCtr : MonoBehaviour
{
    //新手引导弹窗中“箭头”物体
    public DOTweenAnimation GuideBreathTween;

    //新手引导弹窗中的背景物体
    public Transform guides;

    //新手弹窗弹出时间
    public float PopOutTime = 0;

    //新手弹窗停留时间
    public float stayTime = 0;

    //关闭弹窗后新一个弹窗弹出的时间
    public float nextGuideInterval;

    [HideInInspector]
    public UnityEvent ShrinkBackEnd = new UnityEvent();


    public UnityEvent PopOutEnd;

    /// <summary>
    /// Set inside tween callbacks and consumed by Update, which invokes the matching event and
    /// clears the flag.
    /// </summary>
    private bool shrinkBackEnd = false;

    private bool popOutEnd = false;

    private bool enable;

    public enum State
    { 
        Null,
        Breath,        
    }
    public State state;

    private void Awake()
    {

    }

    void Start()
    {
    
    }

    void Update()
    {
        if (ShrinkBackEnd != null && shrinkBackEnd)
        {
            ShrinkBackEnd.Invoke();
            ShrinkBackEnd.RemoveAllListeners();
            shrinkBackEnd = false;
        }
        if (PopOutEnd != null && popOutEnd)
        {
            PopOutEnd.Invoke();
            popOutEnd = false;
            PopOutEnd.RemoveAllListeners();
        }
    }

    /// <summary>
    /// 弹窗弹出和收回运动模式
    /// </summary>
    public GuideTipsCtr PlayAnimation(bool active)
    {
        if (active)
        {
            TutorialManager.Instance.SetGuidePos();
            AudioManager.Instance.Play(23);
            guides.gameObject.SetActive(true);
            // Starts at 20% scale, so the OutExpo tween grows the panel to full size over
            // PopOutTime.
            guides.localScale = 0.2f * Vector3.one;
            Sequence seq = DOTween.Sequence();
            // After the scale-up the arrow tween plays; after stayTime, full-screen clicks are
            // enabled and state becomes Breath, which is what IsActive reports.
            seq.Append(guides.DOScale(1, PopOutTime).SetEase(Ease.OutExpo))
               .AppendCallback(()=> 
               {
                   // 弹窗中箭头动画
                   GuideBreathTween.DOPlay();
               })                
               .AppendInterval(stayTime)
               .AppendCallback(()=> { popOutEnd = true; TutorialManager.FullScreenClickResponse = true; state = State.Breath; });
            ;
        }
        else
        {
            GuideBreathTween.DOPause();
            Sequence seq = DOTween.Sequence();
            // The shrink takes a third of PopOutTime. The panel is deactivated only after the
            // extra nextGuideInterval wait, which also delays ShrinkBackEnd.
            seq.Append(guides.DOScale(0 * Vector3.one, PopOutTime / 3).SetEase(Ease.InExpo))
                .AppendInterval(nextGuideInterval)
                .AppendCallback(() =>
                {
                    guides.gameObject.SetActive(active);
                    state = State.Null;
                    shrinkBackEnd = true;
                    TutorialManager.Instance.GuideTyperCtr.GetComponent<Text>().text = null;
                });
        }
        return this;
    }

    private void OnDisable()
    {
        enable = false;
    }

    private void OnEnable()
    {
        enable = false;
    }

    public bool IsActive
    {
        get { return state==State.Breath; }
    }

    /// <summary>
    /// Sets the alpha of every Image and Text under this object, inactive ones included, and keeps
    /// each RGB value.
    /// </summary>
    internal void ColorClear(int alpha)
    {
        Image[] childImage = GetComponentsInChildren<Image>(true);
        for (int i = 0; i < childImage.Length; i++)
        {
            Color color = childImage[i].color;
            childImage[i].color = new Color(color.r, color.g, color.b, alpha);
        }
        Text[] childText = GetComponentsInChildren<Text>(true);
        for (int i = 0; i < childText.Length; i++)
        {
            Color color = childText[i].color;
            childText[i].color = new Color(color.r, color.g, color.b, alpha);
        }
    }
}
