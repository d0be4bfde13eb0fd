/*
 * Shows a rate-the-game prompt at most once for each of two moments, a level milestone and a day
 * count since first login, and never again once the player has rated. Each opening is saved to the
 * user profile before the prompt shows, logged as a GameAnalytics design event tagged with the
 * moment, and pushed onto the escape stack. Confirming marks the profile as rated and, on Android,
 * calls RateUs on the current activity.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
using GameAnalyticsSDK;
using SolbeLor;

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
        // The main menu opens: once level 4 is won, or from the third day of play. One prompt at a
        // time; the other moment waits for a later opening.
        UserProfiles profile = GameContext.Instance.GetUserProfiles();
        // curLevelIndex must exceed 4, so index 5 is the first to qualify; with firstLoginDay 100,
        // the day check passes from day of year 102 onward.
        if (profile.curLevelIndex > 4 && profile.isRateUsEverShowLevel4 == 0)
        {
            OpenOnce("Level4", ref profile.isRateUsEverShowLevel4);
        }
        else if (DateTime.Today.DayOfYear >= profile.firstLoginDay + 2)
        {
            OpenOnce("Day3", ref profile.isRateUsEverShowDay3);
        }
    }

    /// <summary>
    /// Opens the prompt for a moment not shown before while the player has not rated, and saves
    /// the moment's flag.
    /// </summary>
    public void OpenOnce(string moment, ref int everShown)
    {
        if (GameContext.Instance.GetUserProfiles().isRated != 0 || everShown != 0)
        {
            return;
        }
        // The flag is saved before the prompt opens, so quitting while it is open does not bring
        // it back at that moment.
        everShown = 1;
        GameContext.Instance.SaveUserProfiles();
        Open(moment);
    }

    void Update()
    {

    }

    [ContextMenu("open")]
    public void Open(string moment)
    {
        blackMask.SetActive(true);
        // Back from a close's shrink to 0, and a close still running no longer hides the prompt.
        contents.transform.DOKill();
        contents.transform.localScale = Vector3.one;
        contents.SetActive(true);
        Singleton<EscapeKeyCtr>.Instance.AddDirections(() => {
            Close();
        });
        openType = moment;
        // The moment is appended to the event name, giving for example "RateUsPanelOpenLevel4".
        GameAnalytics.NewDesignEvent("RateUsPanelOpen" + openType);
    }

    public void Close_DragForBtn()
    {
        blackMask.SetActive(false);
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        contents.transform
            .DOScale(0, closeDuration)
            .SetEase(animationCurve)
            .OnComplete(() => {
                contents.SetActive(false);
            });
        Singleton<EscapeKeyCtr>.Instance.PopOut();
    }

    /// <summary>
    /// Called by the escape direction, so unlike the button paths it does not call PopOut.
    /// </summary>
    private void Close()
    {
        blackMask.SetActive(false);
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        contents.transform
            .DOScale(0, closeDuration)
            .SetEase(animationCurve)
            .OnComplete(() => {
                contents.SetActive(false);
            });
    }

    public void RateUs()
    {
        // Once isRated is nonzero, OpenOnce returns early for every moment.
        GameContext.Instance.GetUserProfiles().isRated = 1;
        GameContext.Instance.SaveUserProfiles();

        GameAnalytics.NewDesignEvent("ClickRateUsConfirm" + openType);
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        // Only Android calls into the activity; on other platforms confirming just saves, logs and
        // closes.
        if (Application.platform == RuntimePlatform.Android)
        {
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
