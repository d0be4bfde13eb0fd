/*
 * Shows a button that pays coins for watching an ad, up to four times. Init runs every second and
 * shows the button only while views remain, an ad is ready and no cooldown is running. WatchAD
 * either pays out at once in the editor or registers ShowReward as the ad callback on Android.
 * ShowReward pays the current tier, uses up one view and starts a new cooldown. The view count and
 * cooldown stamp persist in PlayerPrefs.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ADCoinCtr : GameUITool
{
    [SerializeField]
    private GameObject mUIObject;

    [SerializeField]
    private GameObject mUIBtn;

    [SerializeField]
    private GameObject coinModel;

    [SerializeField]
    private Transform coinPos;

    [SerializeField]
    private Text coinNum;

    /// <summary>
    /// The tier is picked as reward[reward.Length - WatchTimes], so WatchTimes 4 pays 150, 3 pays
    /// 200, and 1 pays 300.
    /// </summary>
    readonly int[] reward = new[] { 150, 200, 250, 300 };

    readonly int cooldownMinutes = 1;

    /// <summary>
    /// Defaults to 4, the reward array's length, so the first tier index is 0.
    /// </summary>
    private int WatchTimes
    {
        get { return PlayerPrefs.GetInt("ADCoinWatchTimes", 4); }
        set { PlayerPrefs.SetInt("ADCoinWatchTimes", value); }
    }

    public int LastTimeStamp
    {
        // DateTime.MinValue.Minute is 0, so with no saved stamp there is no cooldown.
        get
        {
            return
                PlayerPrefs.GetInt("ADCoinCtrLastTimeStamp",
                    DateTime.MinValue.Minute);
        }
        set
        {
            PlayerPrefs.SetInt("ADCoinCtrLastTimeStamp", value);
        }
    }

    void Start()
    {
        // Polling once a second lets the button appear as soon as an ad loads or the cooldown
        // ends.
        InvokeRepeating("Init", 0, 1);
    }

    void Init()
    {
        if (WatchTimes > 0 && ADIsReady && !CoolDownTime)
        {
            mUIObject.SetActive(true);
            coinNum.text = "+" + reward[reward.Length - WatchTimes];
        }
        else
        {
            mUIObject.SetActive(false);
        }
    }
    /// <summary>
    /// True while the saved stamp lies in the future. A stamp of now+1 minute keeps this true until
    /// that minute is reached.
    /// </summary>
    public bool CoolDownTime
    {
        get
        {
            // Whole minutes since DateTime.MinValue, so the cooldown holds across the hour.
            if ((LastTimeStamp - (int)(DateTime.Now - DateTime.MinValue).TotalMinutes) > 0)
            {
                return true;
            }
            return false;
        }
    }
    public bool ADIsReady
    {
        get
        {
            if (Application.isEditor)
            {
                return true;
            }
            // Outside the editor, only Android with a ready daily gold ad qualifies.
            return Application.platform == RuntimePlatform.Android &&
                   GameContext.Instance.admgr.IsDailyGoldAdReady();
        }
    }

    public void WatchAD()
    {
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        if (Application.isEditor)
        {
            ShowReward();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            GameContext.Instance.admgr.PlayDailyGoldAd();
            // On Android, ShowReward becomes the watched-ad callback. Other platforms do nothing.
            UIActions.WatchedDailyCoinAD = ShowReward;
        }
    }

    void ShowReward()
    {
        MoreFlyingGameobject(coinModel, mUIBtn.transform.position, 5,
            coinPos.position, .5f, 21, true);
        // WatchTimes is read here before the decrement below, so the tier matches the view being
        // paid for.
        GameContext.Instance.GetUserProfiles().Gold +=
            reward[reward.Length - WatchTimes];
        Invoke("refreshAsset", .5f);

        WatchTimes -= 1;
        // Stored in the same minutes-since-MinValue unit that CoolDownTime compares against.
        LastTimeStamp = (int)(DateTime.Now.AddMinutes(cooldownMinutes) - DateTime.MinValue).TotalMinutes;
    }

    void refreshAsset()
    {
        GameUIController.Instance.RefreshUserInfo();
    }
}
