using UnityEngine;

/// <summary>
/// 广告层：各广告是否可播与播放，看完后交给 AdMgr 发奖
/// </summary>
public class AdMobMgr : MonoBehaviour
{
    public bool IsStoneAdReady() { throw new System.NotImplementedException("issue 8"); }
    public System.TimeSpan GetStoneTimeSpan() { throw new System.NotImplementedException("issue 8"); }
    public bool IsDailyGoldAdReady() { throw new System.NotImplementedException("issue 8"); }
    public void PlayDailyGoldAd() { throw new System.NotImplementedException("issue 8"); }
    public bool IsSignInAdReady() { throw new System.NotImplementedException("issue 8"); }
    public void PlaySignInAd() { throw new System.NotImplementedException("issue 8"); }
    public bool IsReviveAdReady() { throw new System.NotImplementedException("issue 8"); }
    public void SubscribeReviveAd() { throw new System.NotImplementedException("issue 8"); }
    public bool IsSkillAdReady() { throw new System.NotImplementedException("issue 8"); }
    public bool IsPotionAdReady() { throw new System.NotImplementedException("issue 8"); }
    public void PlayPotionAd() { throw new System.NotImplementedException("issue 8"); }
    public bool IsInterstitialAdAvailable() { throw new System.NotImplementedException("issue 8"); }
    public void PlayInterstitialAd() { throw new System.NotImplementedException("issue 8"); }
}
