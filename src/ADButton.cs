/*
 * Shows or hides a rewarded-ad button according to its reward type and, on a click, stores what
 * should happen after the ad for that type before asking the ad manager to play it. InitADBtn has
 * to run before the button is seen, because visibility is set only there. The stone window calls
 * PlayAD2GetStone directly and registers nothing.
 */
using UnityEngine;

/// <summary>
/// 看广告按钮：按奖励类型决定是否显示，点击播放广告，看完由 AdMgr 发奖
/// </summary>
public class ADButton : MonoBehaviour
{
    /// <summary>
    /// 看完广告的奖励
    /// </summary>
    public RewardType rewardType;

    /// <summary>
    /// 广告允许时才显示：广告未移除，教程已完成，冷却已过，升星还要本关可升
    /// </summary>
    public void InitADBtn()
    {
        gameObject.SetActive(IsAllowed());
    }

    bool IsAllowed()
    {
        // Once ads are removed, every reward type is hidden, before the type is even looked at.
        if (!AdMgr.IsAdNotRemoved())
        {
            return false;
        }
        switch (rewardType)
        {
            case RewardType.watch2Stamina:
                return AdMgr.IsTutorialFinish() && AdMgr.IsStaminaAdCDReady();
            case RewardType.watch2Gold:
                return AdMgr.IsTutorialFinish();
            case RewardType.watch2Star:
                return AdMgr.IsTutorialFinish() && AdMgr.IsStarAdCDReady() && AdMgr.IsStarAdLogicReady();
            case RewardType.watch2Revive:
                // Revive skips the tutorial check, so only its cooldown counts.
                return AdMgr.IsReviveAdCDReady();
            default:
                // 石头窗口自己管冷却和次数
                return true;
        }
    }

    /// <summary>
    /// 点击：播放广告
    /// </summary>
    public void PlayAD()
    {
        AudioManager.Instance.Play(AudioManager.ButtonClick);
        // With no rewarded ad loaded, tip 4 pops up and nothing is registered or played.
        if (!GameContext.Instance.admgr.IsRewardedAdReady())
        {
            GamePopOutTips.Instance.CreatTip(4);
            return;
        }
        switch (rewardType)
        {
            case RewardType.watch2Stamina:
                // 体力飞到顶栏后刷新
                UIActions.WatchedGetStaminaAD = () => BuyHpPanelCtr.Instance.AdStaminaFly().AdFlyingOnComplete = RefreshAsset;
                break;
            case RewardType.watch2Gold:
            case RewardType.watch2Star:
                // 看完后按钮关闭
                UIActions.CloseADButton = () => gameObject.SetActive(false);
                break;
        }
        // Revive and the other types register no callback here.
        GameContext.Instance.admgr.PlayAd(rewardType);
    }

    /// <summary>
    /// The parameter hides the field, so the caller's reward type is used and the button's own
    /// setting is ignored.
    /// </summary>
    public void PlayAD2GetStone(RewardType rewardType)
    {
        GameContext.Instance.admgr.PlayAd(rewardType);
    }

    void RefreshAsset()
    {
        // In the main menu the top bar is refreshed; otherwise the win/lose panel refreshes the
        // totals.
        if (GameUIController.Instance != null)
        {
            GameUIController.Instance.RefreshUserInfo();
        }
        else
        {
            WinLosePaneCallBack.Instance.BackRoundRefreshAsset();
        }
    }
}
