// Stand-in for the Google Mobile Ads SDK (AdMob): every load gives an ad at once; a shown ad plays
// for a fixed second of the frame loop, then gives its reward (rewarded ads) and closes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(Action<InitializationStatus> initCompleteAction) => initCompleteAction(new InitializationStatus());
    }

    public class InitializationStatus { }

    public class AdRequest { }

    public class LoadAdError { }

    public class Reward
    {
        public string Type = "reward";
        public double Amount = 1;
    }

    public abstract class FullScreenAd
    {
        public const float Length = 1f;
        static readonly List<(FullScreenAd ad, float end, Action reward)> playing = new List<(FullScreenAd, float, Action)>();
        bool shown;

        public event Action OnAdFullScreenContentClosed;

        static FullScreenAd()
        {
            Engine.BeforeUpdate += Tick;
            Engine.OnReset += () => playing.Clear();
        }

        /// <summary>An ad shows once.</summary>
        public bool CanShowAd() => !shown;

        protected void Play(Action reward)
        {
            shown = true;
            playing.Add((this, Time.unscaledTime + Length, reward));
        }

        static void Tick()
        {
            foreach (var p in playing.ToArray())
            {
                if (Time.unscaledTime < p.end) continue;
                playing.Remove(p);
                try
                {
                    p.reward?.Invoke();
                    p.ad.OnAdFullScreenContentClosed?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public class RewardedAd : FullScreenAd
    {
        /// <summary>
        /// The callback runs at once, before Load returns, with a new ad and a null error. The real
        /// SDK calls it later, when its network request ends, and it may pass an error.
        /// </summary>
        public static void Load(string adUnitId, AdRequest request, Action<RewardedAd, LoadAdError> adLoadCallback) =>
            adLoadCallback(new RewardedAd(), null);

        public void Show(Action<Reward> userRewardEarnedCallback) => Play(() => userRewardEarnedCallback(new Reward()));
    }

    public class InterstitialAd : FullScreenAd
    {
        public static void Load(string adUnitId, AdRequest request, Action<InterstitialAd, LoadAdError> adLoadCallback) =>
            adLoadCallback(new InterstitialAd(), null);

        public void Show() => Play(null);
    }
}
