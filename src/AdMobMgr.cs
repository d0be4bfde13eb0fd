/*
 * Loads Google Mobile Ads rewarded and interstitial ads, reports whether each kind can be shown,
 * and plays them. After a rewarded ad finishes it calls the matching AdMgr Pay method. Start
 * initializes the SDK, and both ads are loaded only inside that callback. Each loaded ad reloads
 * itself when closed, so a fresh one replaces it after each showing. Stone ads add a cooldown gate
 * built from AdMgr's PlayerPrefs counter and timestamp.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// 广告层：各广告是否可播与播放，看完后交给 AdMgr 发奖
/// </summary>
public class AdMobMgr : MonoBehaviour
{
    const string RewardedAdUnitId = "YOUR_REWARDED_AD_UNIT_ID";
    const string InterstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    RewardedAd rewardedAd;
    InterstitialAd interstitialAd;

    void Start()
    {
        MobileAds.Initialize(status =>
        {
            LoadRewardedAd();
            LoadInterstitialAd();
        });
    }

    // 每条广告只能播一次，关闭后加载下一条
    void LoadRewardedAd()
    {
        RewardedAd.Load(RewardedAdUnitId, new AdRequest(), (ad, error) =>
        {
            // On failure the field keeps its previous ad, which may be null. No retry is scheduled
            // here.
            if (error != null)
            {
                Debug.Log("激励广告加载失败");
                return;
            }
            rewardedAd = ad;
            // The close handler is attached to this ad object, so each close loads exactly one
            // replacement.
            ad.OnAdFullScreenContentClosed += LoadRewardedAd;
        });
    }

    void LoadInterstitialAd()
    {
        InterstitialAd.Load(InterstitialAdUnitId, new AdRequest(), (ad, error) =>
        {
            if (error != null)
            {
                Debug.Log("插屏广告加载失败");
                return;
            }
            interstitialAd = ad;
            ad.OnAdFullScreenContentClosed += LoadInterstitialAd;
        });
    }

    public bool IsRewardedAdReady()
    {
        return rewardedAd != null && rewardedAd.CanShowAd();
    }

    /// <summary>
    /// 播放激励广告：看完发奖；没看完就关掉时调用 closedUnpaid
    /// </summary>
    void ShowRewardedAd(Action pay, Action closedUnpaid = null)
    {
        // If no ad is ready, nothing runs, including closedUnpaid.
        if (!IsRewardedAdReady())
        {
            return;
        }
        // The paid flag is shared by both closures. closedUnpaid runs only if the reward callback
        // has not run by the time the ad closes.
        bool paid = false;
        rewardedAd.OnAdFullScreenContentClosed += () =>
        {
            if (!paid && closedUnpaid != null)
            {
                closedUnpaid();
            }
        };
        rewardedAd.Show(reward =>
        {
            paid = true;
            pay();
        });
    }

    /// <summary>
    /// 看广告按钮的广告，按奖励类型发奖
    /// </summary>
    public void PlayAd(RewardType rewardType)
    {
        switch (rewardType)
        {
            case RewardType.watch2Stamina:
                ShowRewardedAd(AdMgr.PayStamina);
                break;
            case RewardType.watch2Gold:
                ShowRewardedAd(AdMgr.PayGold);
                break;
            case RewardType.watch2Star:
                ShowRewardedAd(AdMgr.PayStar);
                break;
            case RewardType.watch2Revive:
                ShowRewardedAd(AdMgr.PayRevive);
                break;
            default:
                // 石头：记下次数与时间，下次按次数冷却
                ShowRewardedAd(() =>
                {
                    // The counter rises and the time is stamped before PayStone, so the next
                    // GetStoneTimeSpan reads the next cooldown entry.
                    AdMgr.AdStoneAccumulator++;
                    AdMgr.AdStoneTimeStamp = DateTime.Now.ToString();
                    AdMgr.PayStone(rewardType);
                });
                break;
        }
    }

    public bool IsStoneAdReady()
    {
        // The && order matters. Once the accumulator reaches 5, the length check fails before
        // GetStoneTimeSpan would index stoneCooldowns past its end.
        return IsRewardedAdReady() && AdMgr.AdStoneAccumulator < AdMgr.stoneCooldowns.Length && GetStoneTimeSpan().TotalSeconds <= 0;
    }

    /// <summary>
    /// 距离下次可看石头广告的时间：上次看完后冷却 stoneCooldowns[已看次数] 分钟
    /// </summary>
    public TimeSpan GetStoneTimeSpan()
    {
        // Example: last watch at 10:00 with accumulator 4 gives a cooldown of 5 minutes. At 10:02
        // this returns 3 minutes, and it is zero or negative from 10:05 on.
        DateTime last = Convert.ToDateTime(AdMgr.AdStoneTimeStamp);
        return last.AddMinutes(AdMgr.stoneCooldowns[AdMgr.AdStoneAccumulator]) - DateTime.Now;
    }

    public bool IsDailyGoldAdReady()
    {
        return IsRewardedAdReady();
    }

    public void PlayDailyGoldAd()
    {
        ShowRewardedAd(AdMgr.PayDailyGold);
    }

    public bool IsSignInAdReady()
    {
        return IsRewardedAdReady();
    }

    public void PlaySignInAd()
    {
        ShowRewardedAd(AdMgr.PaySign);
    }

    public bool IsReviveAdReady()
    {
        return IsRewardedAdReady() && AdMgr.IsReviveAdCDReady();
    }

    public void SubscribeReviveAd()
    {
        // Goes through PlayAd, so it uses the same PayRevive path as the revive button.
        PlayAd(RewardType.watch2Revive);
    }

    public bool IsSkillAdReady()
    {
        return IsRewardedAdReady();
    }

    public void PlaySkillAd()
    {
        ShowRewardedAd(AdMgr.PaySkill);
    }

    public bool IsPotionAdReady()
    {
        return IsRewardedAdReady();
    }

    /// <summary>
    /// 看完得药水；没看完就不带药水开始
    /// </summary>
    public void PlayPotionAd()
    {
        // If the ad closes without a reward, the scene's PotionEffectCtrl is told through
        // OnAdClosed.
        ShowRewardedAd(AdMgr.PayPotion, () => GameUITool.FindObjectInScene<PotionEffectCtrl>().OnAdClosed());
    }

    /// <summary>
    /// 插屏广告：教程完成后，且没有去广告
    /// </summary>
    public bool IsInterstitialAdAvailable()
    {
        return AdMgr.IsTutorialFinish() && AdMgr.IsAdNotRemoved() && interstitialAd != null && interstitialAd.CanShowAd();
    }

    public void PlayInterstitialAd()
    {
        // Calls Show on the field directly, so callers are expected to check
        // IsInterstitialAdAvailable first.
        interstitialAd.Show();
    }
}
