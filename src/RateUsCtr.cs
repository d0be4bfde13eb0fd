using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using GameAnalyticsSDK;
using SolbeLor;

/// <summary>
/// Rating prompt; openType tags analytics events with where it was opened.
/// </summary>
public class RateUsCtr : Singleton<RateUsCtr>
{
    private GameObject blackMask;
    private GameObject contents;
    [SerializeField]
    AnimationCurve animationCurve;

    string openType;

    [SerializeField]
    private float closeDuration = 0.2f;

    private void Awake()
    {
        blackMask = transform.GetChild(0).gameObject;
        contents = transform.GetChild(1).gameObject;
    }
    void Start()
    {

    }

    void Update()
    {

    }

    [ContextMenu("open")]
    public void Open(string ot)
    {
        blackMask.SetActive(true);
        contents.SetActive(true);
        // Back key calls Close, which does not pop the stack itself, unlike the button paths.
        Singleton<EscapeKeyCtr>.Instance.AddDirections(() => {
            Close();
        });
        openType = ot;
        GameAnalytics.NewDesignEvent("RateUsPanelOpen" + openType);
    }

    public void Close_DragForBtn()
    {
        blackMask.SetActive(false);
        AudioManager.Instance.Play(0);
        contents.transform
            .DOScale(0, closeDuration)
            .SetEase(animationCurve)
            .OnComplete(() => {
                contents.SetActive(false);
            });
        Singleton<EscapeKeyCtr>.Instance.PopOut();
    }

    private void Close()
    {
        blackMask.SetActive(false);
        AudioManager.Instance.Play(0);
        contents.transform
            .DOScale(0, closeDuration)
            .SetEase(animationCurve)
            .OnComplete(() => {
                contents.SetActive(false);
            });
    }

    public void RateUs()
    {
        // Marked rated and saved before opening the store so the prompt is not shown again.
        GameContext.Instance.GetUserProfiles().isRated = 1;
        GameContext.Instance.SaveUserProfiles();

        GameAnalytics.NewDesignEvent("ClickRateUsConfirm" + openType);
        AudioManager.Instance.Play(0);
        if (Application.platform == RuntimePlatform.Android)
        {
            // Calls a RateUs method on the Android activity; other platforms only close the panel.
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            obj_Activity.Call("RateUs");
        }
        blackMask.SetActive(false);
        contents.transform
            .DOScale(0, closeDuration)
            .SetEase(animationCurve)
            .OnComplete(() => {
                contents.SetActive(false);
            });
        Singleton<EscapeKeyCtr>.Instance.PopOut();
    }

    public void NotRate()
    {
        GameAnalytics.NewDesignEvent("ClickRateUsCancel" + openType);
        Close_DragForBtn();
    }
}
