/*
 * Controls a window that tops up one of three upgrade stones for the current role: green, yellow
 * or purple, chosen by id 0 to 2. The stones are bought with diamonds or earned by watching a
 * rewarded ad. Open installs finishAD as the static end-of-ad callback, registers an escape action
 * and builds the panel; each close path shown clears that callback again. Both payment paths go
 * through DeliverReward, which adds the stones to the profile, shows them and logs an analytics
 * event. Update switches the ad button between a countdown and its ready look every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using System;

public class BuyStoneWindowCtr : MonoBehaviour
{
    static readonly string watchADGetStone = "WatchADGetStones";
    TimeSpan countDownTime;
    static int coolingTime = 3;

    [SerializeField]
    GameObject objs, contents, BlackMask, greenObj, yellowObj, purpleObj, countTime;
    [SerializeField]
    Text time, price;
    [SerializeField]
    Button buy, watchAD;
    [SerializeField]
    BtnContentCtr buy_watch_BtnsCtr;
    [SerializeField]
    Sprite grayWatchAD, yellowWatchAD;
    [SerializeField]
    Text nextTime;
    [SerializeField]
    Image watchADIma;
    int watchADState = -1;

    int buyWindownID = -1;
    readonly string[] stoneType = { "PurchaseGreenStone", "PurchaseYellowStone", "PurchasePurpleStone" };

    ADButton m_aDButton;

    public static watchADGetStone WatchADGetStoneEndCallBack;

    private bool reSetWatchAd = false;

    /// <summary>
    /// Cooling only applies while fewer than five stone ads have been counted; at five or more it
    /// reports false and leaves countDownTime unchanged.
    /// </summary>
    private bool WatchADBtnCooling()
    {
        if (AdMgr.AdStoneAccumulator < 5)
        {
            this.countDownTime = GameContext.Instance.admgr.GetStoneTimeSpan();
            return countDownTime.TotalSeconds > 0;
        }
        else
            return false;
    }


    public void Open(int id)
    {
        AudioManager.Instance.Play(AudioManager.ButtonClick);

        // The callback is set here and cleared on the close paths, so it points at finishAD while
        // the window is open.
        BuyStoneWindowCtr.WatchADGetStoneEndCallBack = finishAD;
        buyWindownID = id;
        EscapeKeyCtr.Instance.AddDirections(() =>
        {
            GameUIController.Instance.CloseAnime(contents.transform, () =>
            {
                objs.SetActive(false);
                setWatchADCallBackNull();
            }, false);
        });
        objs.SetActive(true);

        // The true flag lets the search include inactive children, and the button is reset before
        // InitPanel captures it in the ad listener.
        m_aDButton = this.transform.GetComponentInChildren<ADButton>(true);
        m_aDButton.InitADBtn();//得到广告组件后，先重置数据
        InitPanel(id, WatchADBtnCooling(), m_aDButton);

        buy_watch_BtnsCtr.DoIfWatchADOver5times();

    }

    public void Close_click()
    {
        setWatchADCallBackNull();
        GameUIController.Instance.CloseAnime(contents.transform, () => { objs.SetActive(false); },
            true);
    }

    public void InitPanel(int id, bool watchADCooling, ADButton aDButton)
    {
        // InitPanel runs on every Open, so without this removal each reopen would stack another
        // purchase and ad handler.
        buy.onClick.RemoveAllListeners();
        watchAD.onClick.RemoveAllListeners();
        watchAD.gameObject.SetActive(true);
        countTime.gameObject.SetActive(watchADCooling);

        buy.onClick.AddListener(() =>
        {
            AudioManager.Instance.Play(AudioManager.ButtonClick);
            purchaseStone(id);
        });

        setWatchAdIma(0);
        watchAD.onClick.AddListener(() =>
        {
            Debug.Log("点击ad石头");

            AudioManager.Instance.Play(AudioManager.ButtonClick);

            if (GameContext.Instance.admgr.IsStoneAdReady())
            {
                // The reward type is the id added to watch2Green's value: id 0 requests
                // watch2Green itself, and id 2 requests the value two above it.
                aDButton.PlayAD2GetStone((RewardType)(id + (int)RewardType.watch2Green));
                return;
            }
            else
            {
                GamePopOutTips.Instance.CreatTip(4);
                return;
            }


        });



        price.text = getNeededDiamond(id).ToString();

        // Only ids 0, 1 and 2 pick a stone graphic; any other id leaves all three as they were.
        switch (id)
        {
            case 0:
                greenObj.SetActive(true);
                yellowObj.SetActive(false);
                purpleObj.SetActive(false);
                break;
            case 1:
                greenObj.SetActive(false);
                yellowObj.SetActive(true);
                purpleObj.SetActive(false);
                break;
            case 2:
                greenObj.SetActive(false);
                yellowObj.SetActive(false);
                purpleObj.SetActive(true);
                break;
            default:
                break;
        }
    }

    void purchaseStone(int id)
    {
        int diamondPrice = getNeededDiamond(id);
        // The profile's diamond field is passed by reference. On success the stones are delivered
        // and the window closes; on failure the window only closes.
        PlayerPurchase.purchaseCheck(ref GameContext.Instance.GetUserProfiles().diamond, diamondPrice,
            () => OnGemBuyStoneSuccess(id, diamondPrice),
            () => DisableBuyStoneWindow());
    }

    private void OnGemBuyStoneSuccess(int id, int diamondPrice)
    {
        // Three stones per diamond, matching getNeededDiamond: 6 missing stones cost 2 diamonds
        // and deliver 6, while 7 missing cost 3 and deliver 9.
        DeliverReward(id, diamondPrice * 3);
        DisableBuyStoneWindow();
    }

    private void DisableBuyStoneWindow()
    {
        objs.SetActive(false);
        setWatchADCallBackNull();
    }

    static void setWatchADCallBackNull()
    {
        BuyStoneWindowCtr.WatchADGetStoneEndCallBack = null;
    }

    int getNeededDiamond(int id)
    {
        UpgradeWindowInfoPack u = new UpgradeWindowInfoPack();

        List<UpgradeCardInfo> uLs = u.GetUpgradeCard((CharID)RolesManager.CurrentRoleID);

        UpgradeCardInfo i = uLs[id];

        // Dividing by 3f keeps the fraction until CeilToInt rounds up, so every missing stone is
        // paid for; a cost of 10 with 3 held gives ceil(7/3) = 3.
        int price = Mathf.CeilToInt((i.stoneCost - i.stonePossessed) / 3f);

        return price;
    }





    void Cooling()
    {
        watchAD.gameObject.SetActive(true);
        countTime.gameObject.SetActive(true);
        Debug.Log("看完石头广告倒计时" + countDownTime);
        string prefix = nextTime.text + " ";
        // Only the Minutes and Seconds parts are shown, so 1:02:05 left displays as the prefix
        // followed by 02:05.
        time.text = string.Format(@"{0}{1:00}:{2:00}", prefix, countDownTime.Minutes, countDownTime.Seconds);
        reSetWatchAd = false;
    }


    void Update()
    {
        if (WatchADBtnCooling())
        {
            Cooling();
        }
        else
        {
            CoolingEnd();
        }


    }

    void CoolingEnd()
    {
        watchAD.gameObject.SetActive(true);
        countTime.gameObject.SetActive(false);

        // The flag sets the ready sprite once per cooldown end rather than every frame; Cooling
        // clears it so the next end sets it again.
        if (!reSetWatchAd)
        {
            setWatchAdIma(0);
            reSetWatchAd = true;
        }

        buy_watch_BtnsCtr.DoIfWatchADOver5times();
    }

    void finishAD(int id, int count)
    {
        DeliverReward(id, count);

        setWatchAdIma(1);

        GameUIController.Instance.CloseAnime(contents.transform, () =>
        {
            objs.SetActive(false);
            setWatchADCallBackNull();
        },
    true);
        // These are shown at once while the close animation plays; the next Update then picks the
        // countdown or ready state from the ad manager.
        watchAD.gameObject.SetActive(true);
        countTime.gameObject.SetActive(true);

        buy_watch_BtnsCtr.DoIfWatchADOver5times();
    }

    void setTimestamp(int id)
    {
        string timestamp = DateTime.Now.ToString();
        PlayerPrefs.SetString(watchADGetStone + id.ToString(), timestamp);
    }

    void DeliverReward(int id, int count)
    {
        DisPlayAsset(id, count);

        // id indexes stoneType, so it must be 0, 1 or 2, in green, yellow, purple order.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(stoneType[id], count);
    }

    private static void DisPlayAsset(int id, int count)
    {
        AwardsForPlayer.AwardItem stoneItem = AwardsForPlayer.AwardItem.greenStone;
        switch (id)
        {
            case 0:
                stoneItem = AwardsForPlayer.AwardItem.greenStone;
                break;
            case 1:
                stoneItem = AwardsForPlayer.AwardItem.yellowStone;
                break;
            case 2:
                stoneItem = AwardsForPlayer.AwardItem.purpleStone;
                break;

        }


        PlayerGetAssetDisplay canvasToDisplay = GameUITool.FindObjectInScene<PlayerGetAssetDisplay>();
        canvasToDisplay.SetTextDisplay(PlayerInfo.PIECE);

        AwardsForPlayer awards = new AwardsForPlayer();
        awards.contentInfoDic.Add(stoneItem, count);

        // Green stones go to dmgStone, yellow to hpStone and purple to effectStone.
        switch (stoneItem)
        {
            case AwardsForPlayer.AwardItem.greenStone:
                GameContext.Instance.GetUserProfiles().dmgStone += count;
                break;
            case AwardsForPlayer.AwardItem.yellowStone:
                GameContext.Instance.GetUserProfiles().hpStone += count;
                break;
            case AwardsForPlayer.AwardItem.purpleStone:
                GameContext.Instance.GetUserProfiles().effectStone += count;
                break;
            default:
                break;
        }


        canvasToDisplay
            .SetActive()
            .SetAwardsContent(awards).SetContentsImageInfo()
            .FullScreenClick.AddListener(
            () => GameUIController.Instance.RefreshUserInfo()
            );


    }

    void setWatchAdIma(int id)
    {
        watchADState = id;

        // 0 selects the yellow ready sprite; any other value selects grey.
        if (id == 0)
        {
            watchADIma.sprite = yellowWatchAD;
        }
        else
        {
            watchADIma.sprite = grayWatchAD;
        }
    }
}
