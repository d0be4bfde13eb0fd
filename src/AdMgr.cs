/*
 * Keeps the persistent ad state and hands out rewards once a rewarded ad finishes. The stone
 * counters and timestamp live in PlayerPrefs, and the user profile changes are saved through
 * GameContext.SaveAll. The Pay methods are called by AdMobMgr after an ad completes. Each logs a
 * GameAnalytics design event, then either invokes a UI callback or changes the profile directly.
 * Several callbacks are cleared after one call, so they fire only once per subscription. Stone
 * amounts come from a fixed table for the first watches, then from a weighted random pick through
 * TryGroupOdds.
 */
using System;
using GameAnalyticsSDK;
using UnityEngine;

public class AdMgr
{
    public static string AdStoneTimeStamp
    {
        // Falls back to a fixed early date string, so with no record the cooldown computed in
        // AdMobMgr.GetStoneTimeSpan has already elapsed.
        get { return PlayerPrefs.GetString("AdStoneTimeStamp", "2009/05/01"); }
        set { PlayerPrefs.SetString("AdStoneTimeStamp", value); }
    }
    
    public static int StoneAdWatchedTimes
    {
        get { return PlayerPrefs.GetInt("StoneAdWatchedTimes", 0); }
        set { PlayerPrefs.SetInt("StoneAdWatchedTimes", value); }
    }

    public static int AdStoneAccumulator
    {
        get { return PlayerPrefs.GetInt("AdStoneAccumulator", 0); }
        set { PlayerPrefs.SetInt("AdStoneAccumulator", value); }
    }
    
    /// <summary>
    /// Cooldown in minutes indexed by AdStoneAccumulator, so there are five entries in total. For
    /// example, after two stone ads the next one waits stoneCooldowns[2] = 2 minutes.
    /// </summary>
    public static int[] stoneCooldowns = new int[5] { 0, 1, 2, 3, 5 };
    /// <summary>
    /// Used in order for the first four stone ads, indexed by StoneAdWatchedTimes.
    /// </summary>
    public static int[] fixedStoneRewards = new int[4] { 10, 8, 9, 10 };
    /// <summary>
    /// Equal weights for the five entries of stoneRandAmountGroup. They are used from the fifth
    /// stone ad on.
    /// </summary>
    public static float[] stoneRandOddsGroup = new float[5] { 0.2f, 0.2f, 0.2f, 0.2f, 0.2f };
    public static int[] stoneRandAmountGroup = new int[5] { 6, 7, 8, 9, 10 };

    public static void ResetStoneRecord()
    {
        AdStoneAccumulator = 0;
    }

    public static bool IsTutorialFinish()
    {
        var gmCtx = GameContext.Instance;
        return gmCtx.GetUserProfiles().curLevelIndex > 3;
    }
    
    public static bool IsAdNotRemoved()
    {
        var gmCtx = GameContext.Instance;
        return gmCtx.GetUserProfiles().removeAd < 1;
    }

    public static bool IsStarAdCDReady()
    {
        return true;
    }
    public static bool IsStarAdLogicReady()
    {
        GameContext gmCtx = GameContext.Instance;
        int killednum;
        // True only when the current level does not already have 3 stars, enough enemies were
        // killed, and the player took damage.
        LevelResult result = TestGameManager.instance.currentLevelResult;
        if (gmCtx.GetLevelStars(gmCtx.GetUserProfiles().curGameLevelIndex) != 3
               && result.IsKillEnough(out killednum) && (!result.IsNoDamaged()))
        {
            return true;
        }
        else
            return false;
    }


    public static bool IsStaminaAdCDReady()
    {
            return true;
    }

    public static bool IsReviveAdCDReady()
    {
            return true;
    }

    public static int GetADGoldAmount()
    {
        GameContext gmCtx = GameContext.Instance;
        int chapter = gmCtx.GetChapter(gmCtx.GetUserProfiles().curGameLevelIndex);
        // Gold for the double ad depends on the chapter of the level being played.
        return gmCtx.AdGoldReward[chapter];
    }

    public static void PayGold()
    {
		GameAnalytics.NewDesignEvent ("FinishDoubleAd");

        // The close callback is invoked once and then cleared, so a later reward cannot trigger it
        // again. PayStar does the same.
        if (UIActions.CloseADButton != null)
        {
            UIActions.CloseADButton();
            UIActions.CloseADButton = null;
        }
        var gmCtx = GameContext.Instance;
        // Gold is added and saved before the top bar refreshes, so the bar reads the new total.
        gmCtx.GetUserProfiles().Gold += GetADGoldAmount();
        gmCtx.SaveAll();
        WinLosePaneCallBack.Instance.RefreshTopAssetBar();
        WinLosePaneCallBack.Instance.FlyingADCoin();
    }
    /// <summary>
    /// Pays the daily gold.
    /// </summary>
    public static void PayDailyGold()
    {
		GameAnalytics.NewDesignEvent ("FinishDailyGoldAd");
        // Unlike the other Pay methods, this callback is not cleared, so it stays set for later
        // daily gold ads.
        if (UIActions.WatchedDailyCoinAD != null)
        {
            UIActions.WatchedDailyCoinAD();
        }
    }

    public static void PaySign()
    {
		GameAnalytics.NewDesignEvent ("FinishSignInAd");
        if (UIActions.WatchedSignedDoubleAD != null)
        {
            // The reward id is read from PlayerPrefs under "CurrentDoubleRwdID" and passed to the
            // sign-in callback.
            UIActions.WatchedSignedDoubleAD(PlayerPrefs.GetInt("CurrentDoubleRwdID"));
            UIActions.WatchedSignedDoubleAD = null;
        }

    }

    public static void PayStar()
    {
		GameAnalytics.NewDesignEvent ("FinishAddstarAd");
        if (UIActions.CloseADButton != null)
        {
            UIActions.CloseADButton();
            UIActions.CloseADButton = null;
        }
        var gmCtx = GameContext.Instance;
        gmCtx.SetLevelResult3Stars();
        WinLosePaneCallBack.Instance.ADRewardFullStar();
        // The ad time is stored as a local-time string in the profile before saving.
        gmCtx.GetUserProfiles().lastStarAdDatetime = DateTime.Now.ToString();
        gmCtx.SaveAll();
    }

    public static void PayStamina()
    {
		GameAnalytics.NewDesignEvent ("FinishEnergyAd");
        if (UIActions.WatchedGetStaminaAD != null)
        {
            UIActions.WatchedGetStaminaAD();
            UIActions.WatchedGetStaminaAD = null;
        }
        var gmCtx = GameContext.Instance;
        gmCtx.GetUserProfiles().Stamina += 3;
        gmCtx.GetUserProfiles().lastStaminaAdDatetime = DateTime.Now.ToString();
        gmCtx.SaveAll();
    }
    public static void PayRevive()
    {
		GameAnalytics.NewDesignEvent ("FinishReviveAd");
        TestGameManager.instance.Revive(40);
        var gmCtx = GameContext.Instance;
        gmCtx.GetUserProfiles().lastReviveAdDatetime = DateTime.Now.ToString();
        gmCtx.SaveAll();
    }

    internal static void PayStone(RewardType currentRewardType)
    {
        GameAnalytics.NewDesignEvent ("Finish" + currentRewardType.ToString() + "Ad" );
		if (BuyStoneWindowCtr.WatchADGetStoneEndCallBack != null) {
			// Passes the reward type's integer value minus 4, together with a stone amount from
			// getStoneNum. That call also advances StoneAdWatchedTimes.
			BuyStoneWindowCtr.WatchADGetStoneEndCallBack((int)currentRewardType-4, getStoneNum()) ;
		}
    }

    internal static void PaySkill()
    {
		GameAnalytics.NewDesignEvent ("FinishSkillAd");
        // Looks up the scene's AdSkill and AdSkillBtnCtrl at reward time, then fires the skill and
        // counts the cast.
        AdSkill skill=GameUITool.FindObjectInScene<AdSkill>();
        skill.Fire();
        AdSkillBtnCtrl ctrl = GameUITool.FindObjectInScene<AdSkillBtnCtrl>();
        ctrl.CastCount += 1;
    }

	internal static void PayPotion()
	{
		GameAnalytics.NewDesignEvent ("FinishPotionAd");
		PotionEffectCtrl ctrl = GameUITool.FindObjectInScene<PotionEffectCtrl>();
        ctrl.OnAdRewarded();
    }

    public static int getStoneNum()
    {
        int groupNum;
        int rewardAmount=0;
        // Example: on watches 0 through 3 this returns 10, 8, 9 and 10. From watch 4 on it picks
        // randomly; a roll of 0.5 lands in the segment (0.4, 0.6], so index 2 gives 8.
        if (StoneAdWatchedTimes < fixedStoneRewards.Length)
        {
            rewardAmount = fixedStoneRewards[StoneAdWatchedTimes];
        }
        else
        {
            groupNum = TryGroupOdds(stoneRandOddsGroup, 99);
            rewardAmount = stoneRandAmountGroup[groupNum];
        }
        StoneAdWatchedTimes += 1;
        return rewardAmount;
    }

    /// <summary>
    /// Builds cumulative bounds from the odds and returns the index of the first segment that
    /// contains the roll. For odds 0.2 ×5 the bounds are 0.2, 0.4, 0.6, 0.8, 1.0. A testRand above
    /// 1 means roll Random.Range(0, 1); a testRand of 1 or less is used as a fixed roll. If the
    /// roll exceeds the last bound, it returns n, one past the last index. The array needs at least
    /// one element.
    /// </summary>
    public static int TryGroupOdds(float[] oddsGroup, float testRand=99f) //For those groups, sum of odds must <= 1
    {
        int n= oddsGroup.Length;
        float[] segmentGroup=new float[n];
        segmentGroup[0] = oddsGroup[0];
        for (int i=1; i < n; i ++)
        {
            segmentGroup[i] = segmentGroup[i-1] + oddsGroup[i];
        }

        float chooseFactor = 0;
        if (testRand>1)
        {
            chooseFactor = UnityEngine.Random.Range(0f, 1f);
        }
        else
        {
            chooseFactor = testRand;
        }
        
        if (chooseFactor <= segmentGroup[0])
        {
            return 0;
        }

        for (int i = 1; i < n; i += 1)
        {
            if (chooseFactor > segmentGroup[i-1] && chooseFactor <= segmentGroup[i])
            {
                return i;
            }
        }

        return n;
    }
}
