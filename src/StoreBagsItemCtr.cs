/*
 * Drives one bundle card in the store: labels and a reward list come from a StoreUIListItem, and
 * the buy button starts a purchase. On click it sends an analytics event, stores
 * PopOutShoppingDetails in the static PlayerGetAssetDisplay.ShoppingDetailsShow hook, then invokes
 * the item's OnBuyRequest. PopOutShoppingDetails does not show anything at once; it registers a
 * BuyPackageSucceed callback that later opens the shared success panel and applies pack-specific
 * effects. Init builds awardPanleContent, which that callback reads, so Init must run before any
 * purchase completes.
 */
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;
using System;

public class StoreBagsItemCtr : MonoBehaviour
{
    /// <summary>
    /// Optional widgets for the infinite-stamina offer; Start and the purchase callback always show
    /// exactly one of buy and refreshNextTime.
    /// </summary>
    [Serializable]
    public struct InfiniteStaminaPackage
    {
        public Text timeCount;
        public GameObject buy;
        public GameObject refreshNextTime;
    }
    public InfiniteStaminaPackage infiniteStaminaPackage;

    /// <summary>
    /// Every label here is optional; Init and RefreshItemInfo write only the ones assigned in the
    /// inspector.
    /// </summary>
    [Serializable]
    public struct TextChildRef
    {
        public Text diamond;
        public Text coin;
        public Text stamina;
        public Text skills01;
        public Text skills02;

        public Text oldPrice;
        public Text price;
    }

    /// <summary>
    /// Stone labels map yellow to dmgStone, purple to effectStone and green to hpStone, both on
    /// screen and in the award list.
    /// </summary>
    [Serializable]
    public struct DiamondAsset
    {
        public Text yellowDiamond;
        public Text purpleDiamond;
        public Text greenDiamond;
    }

    public DiamondAsset m_diamondAsset;
    public TextChildRef childTextRef;

    Button buyButton;

    /// <summary>
    /// Start copies the reference once, so a later StoreCategory.ReGetStoreList does not replace
    /// the list held here.
    /// </summary>
    List<List<StoreUIListItem>> storeLists;
    /// <summary>
    /// Must be set before Start, either in the inspector or through SetItemPack, because Start
    /// passes it to Init and the click handler invokes its OnBuyRequest.
    /// </summary>
    public StoreUIListItem itemInfo;
    public GameObject Discount;
    PlayerGetAssetDisplay shopSuccessPanel;
    AwardsForPlayer awardPanleContent;
    Image m_Bg;
    public Sprite[] m_bgSprites;
    /// <summary>
    /// Chooses the analytics event and the post-purchase branch; the double-reward check in Init
    /// reads item.pack.goodsID instead.
    /// </summary>
    public GoodsId goodsID;


    /// <summary>
    /// GetComponentInChildren also checks this object itself, so the first active Button found here
    /// or below becomes the buy button that Init and the click handler use.
    /// </summary>
    private void Awake()
    {
        buyButton = GetComponentInChildren<Button>();
        m_Bg = GetComponent<Image>();
    }

    /// <summary>
    /// False only for Stamina699 and skillPack199, which is how PopOutShoppingDetails sends those
    /// two packs to their own branches.
    /// </summary>
    public bool IsShowAwardsDetail
    {
        get
        {
            if (goodsID == GoodsId.Stamina699 || goodsID == GoodsId.skillPack199)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Runs on every enable, before Start, so the panel reference is fetched again and its text
    /// display reset to 0 each time the card reappears.
    /// </summary>
    private void OnEnable()
    {
        shopSuccessPanel = FindObjectOfType<PlayerGetAssetDisplay>();
        shopSuccessPanel.SetTextDisplay(0);
    }

    // Use this for initialization
    void Start()
    {
        // Relies on StoreCategory.Awake having already set Instance and filled storeLists.
        storeLists = StoreCategory.Instance.storeLists;
        // Only touches the stamina widgets when they are assigned; with CanbuyStamina true the buy
        // object shows, otherwise the refresh object does.
        if (infiniteStaminaPackage.refreshNextTime)
        {
            infiniteStaminaPackage.refreshNextTime.SetActive(!CanbuyStamina);
            infiniteStaminaPackage.buy.SetActive(CanbuyStamina);
        }
        buyButton.onClick.AddListener(delegate ()
        {
            AudioManager.Instance.Play(AudioManager.AUDIOID.CLICK);
            switch (goodsID)
            {
                case GoodsId.FreePack1:
                    break;
                case GoodsId.FreePack2:
                    break;
                case GoodsId.FreePack3:
                    break;
                case GoodsId.skillPack199:
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseSkillbag");
                    break;
                case GoodsId.NovicePack199:
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseNovicebag");
                    break;
                case GoodsId.NovicePack499:
                    break;
                case GoodsId.Stamina699:
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseTimelimitstrengthbag");
                    break;
                case GoodsId.GrowPack999:
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseGrowthbag");
                    break;
                case GoodsId.LuxuryPack1699:
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseLuxuriousbag");
                    break;
                case GoodsId.ExtraValuePack2999:
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseSuperExtraBag");
                    break;
                case GoodsId.diamondPack199:
                    break;
                case GoodsId.diamondPack499:
                    break;
                case GoodsId.diamondPack999:
                    break;
                case GoodsId.diamondPack1699:
                    break;
                case GoodsId.GoldPack199:
                    break;
                case GoodsId.GoldPack499:
                    break;
                case GoodsId.GoldPack999:
                    break;
                case GoodsId.GoldPack1699:
                    break;
                default:
                    break;
            }
            // The static hook is overwritten by whichever card was clicked last, so it must be
            // assigned before OnBuyRequest runs, so that the purchase flow calls back into this
            // card.
            PlayerGetAssetDisplay.ShoppingDetailsShow = PopOutShoppingDetails;
            itemInfo.OnBuyRequest.Invoke();
        });
        // Called after Awake has found buyButton, which Init needs to set interactable.
        Init(itemInfo);
    }

    private void PopOutShoppingDetails()
    {
        AudioManager.Instance.Play(AudioManager.AUDIOID.FLIP);
        PackageGenerater packageGenerater = FindObjectOfType<PackageGenerater>();
        // Plain assignment replaces any earlier BuyPackageSucceed callback, so only the most
        // recently clicked card reacts when the purchase succeeds.
        packageGenerater.RegetStoreList().BuyPackageSucceed = delegate ()
        {
            if (IsShowAwardsDetail)
            {
                // The novice pack also sets NewBiePackageEnable to 1 on the scene's
                // packageInTurnMgr before the panel opens.
                if(goodsID == GoodsId.NovicePack199)
                {
                    Debug.Log("获得新手礼包");
                    packageInTurnMgr inTurnMgr = GameUITool.FindObjectInScene<packageInTurnMgr>();
                    inTurnMgr.NewBiePackageEnable  = 1;
                }
                shopSuccessPanel.SetActive().SetAwardsContent(awardPanleContent).SetContentsImageInfo().FullScreenClick.AddListener(delegate () {
                    GameUIController.Instance.RefreshUserInfo();
                });
            }
            else
            {
                // Hides buy, shows the refresh object, then stores isInfinitePower = 1 and saves,
                // so CanbuyStamina returns false from then on.
                if(goodsID == GoodsId.Stamina699)
                {
                    Debug.Log("获得无限体力礼包");
                    if(infiniteStaminaPackage.buy)
                    {
                        infiniteStaminaPackage.buy.SetActive(false);
                        infiniteStaminaPackage.refreshNextTime.SetActive(true);
                        StartCountTime();
                    }
                    shopSuccessPanel.SetActive().SetAwardsContent(awardPanleContent).SetContentsImageInfo().FullScreenClick.AddListener(delegate () {
                        GameUIController.Instance.RefreshUserInfo();
                    });
                    GameContext.Instance.GetUserProfiles().isInfinitePower = 1;
                    GameContext.Instance.SaveAll();
                }
                if(goodsID == GoodsId.skillPack199)
                {
                    Debug.Log("获得技能礼包");
                    shopSuccessPanel.SetActive().SetAwardsContent(awardPanleContent).SetContentsImageInfo().FullScreenClick.AddListener(delegate () {
                        GameUIController.Instance.RefreshUserInfo();
                    });
                    // The skill pack sets ResourcesEnable to 2 and then calls Init, so the manager
                    // re-reads the new value.
                    packageInTurnMgr inTurnMgr = GameUITool.FindObjectInScene<packageInTurnMgr>();
                    inTurnMgr.ResourcesEnable = 2;
                    inTurnMgr.Init();
                }
            }
        };
    }
    

    /// <summary>
    /// canbuy is 0 only when isInfinitePower is 1, so any other stored value, such as 0 or 2,
    /// returns true and still allows buying.
    /// </summary>
    public bool CanbuyStamina
    {
        get
        {
            //0 no 可以买 1 can 不可以买
#pragma warning disable 0162
            var canbuy = (GameContext.Instance.GetUserProfiles().isInfinitePower == 1) ? 0 : 1;
            return canbuy != 0;
#pragma warning restore 0162
        }
    }

    #region take care 24 hours time count
    private void StartCountTime()
    {
        GameUITool.Log("==========开始24小时倒计时================");
    }

    #endregion


    /// <summary>
    /// Only stores the item; nothing on screen changes until Start calls Init, so this must be
    /// called before Start.
    /// </summary>
    internal void SetItemPack(StoreUIListItem storeUIListItem)
    {
        this.itemInfo = storeUIListItem;
    }

    /// <summary>
    /// Builds a fresh AwardsForPlayer on each call and adds an entry only for each assigned label;
    /// skill counts are shown but never added to the award list.
    /// </summary>
    private void Init(StoreUIListItem item)
    {
        awardPanleContent = new AwardsForPlayer();

        if (childTextRef.coin != null)
        {
            childTextRef.coin.text = item.pack.goldReward.ToString();
            awardPanleContent.contentInfoDic.Add(AwardsForPlayer.AwardItem.coin, item.pack.goldReward);
        }
        if (childTextRef.diamond != null)
        {
            childTextRef.diamond.text = item.pack.diamondReward.ToString();
            awardPanleContent.contentInfoDic.Add(AwardsForPlayer.AwardItem.diamond, item.pack.diamondReward);
        }
        if (childTextRef.stamina != null)
        {
            childTextRef.stamina.text = item.pack.staminaReward.ToString();
            awardPanleContent.contentInfoDic.Add(AwardsForPlayer.AwardItem.stamina, item.pack.staminaReward);
        }
        if (childTextRef.skills01 != null)
        {
            childTextRef.skills01.text = item.pack.gzAmount.ToString();
        }
        if (childTextRef.skills02 != null)
        {
            childTextRef.skills02.text = item.pack.skillAmount.ToString();
        }
        if (childTextRef.oldPrice != null)
        {
        }
        if (childTextRef.price != null)
        {
            childTextRef.price.text = item.priceString;
        }
        if (m_diamondAsset.yellowDiamond != null)
        {
            m_diamondAsset.yellowDiamond.text = item.pack.dmgStone.ToString();
            awardPanleContent.contentInfoDic.Add(AwardsForPlayer.AwardItem.yellowStone, item.pack.dmgStone);
        }
        if (m_diamondAsset.purpleDiamond != null)
        {
            m_diamondAsset.purpleDiamond.text = item.pack.effectStone.ToString();
            awardPanleContent.contentInfoDic.Add(AwardsForPlayer.AwardItem.purpleStone, item.pack.effectStone);
        }
        if (m_diamondAsset.greenDiamond != null)
        {
            m_diamondAsset.greenDiamond.text = item.pack.hpStone.ToString();
            awardPanleContent.contentInfoDic.Add(AwardsForPlayer.AwardItem.greenStone, item.pack.hpStone);
        }
        // While the extra-value pack is unsold, coin, diamond and the three stones are set to
        // twice the pack value in the award list only. For example, goldReward 3000 shows 3000 on
        // the card and 6000 in the success panel.
        if (item.pack.goodsID == GoodsId.ExtraValuePack2999 && GameContext.Instance.GetStoreProfiles().isExtraValuePackSold != 1)
        {
            awardPanleContent.contentInfoDic[AwardsForPlayer.AwardItem.coin] = item.pack.goldReward * 2;
            awardPanleContent.contentInfoDic[AwardsForPlayer.AwardItem.diamond] = item.pack.diamondReward * 2;
            awardPanleContent.contentInfoDic[AwardsForPlayer.AwardItem.yellowStone] = item.pack.dmgStone * 2;
            awardPanleContent.contentInfoDic[AwardsForPlayer.AwardItem.purpleStone] = item.pack.effectStone * 2;
            awardPanleContent.contentInfoDic[AwardsForPlayer.AwardItem.greenStone] = item.pack.hpStone * 2;
        }
        
        Discount.SetActive(item.isDiscount);
        buyButton.interactable = !item.isDisable;
    }
    /// <summary>
    /// Updates only the coin, diamond, stamina and price labels plus the discount and button state;
    /// awardPanleContent is left as Init built it.
    /// </summary>
    private void RefreshItemInfo(StoreUIListItem item)
    {
        if (childTextRef.coin != null)
        {
            childTextRef.coin.text = item.pack.goldReward.ToString();
        }
        if (childTextRef.diamond != null)
        {
            childTextRef.diamond.text = item.pack.diamondReward.ToString();
        }
        if (childTextRef.stamina != null)
        {
            childTextRef.stamina.text = item.pack.staminaReward.ToString();
        }
        if (childTextRef.oldPrice != null)
        {
        }
        if (childTextRef.price != null)
        {
            childTextRef.price.text = item.priceString;
        }
        Discount.SetActive(item.isDiscount);
        buyButton.interactable = !item.isDisable;
    }

    public int ItemBGID(StoreUIListItem item)
    {
        return 0;
    }

    /// <summary>
    /// ID indexes m_bgSprites directly, so it must be within that array's range.
    /// </summary>
    void SetItemBgImage(int ID)
    {
        m_Bg.sprite = m_bgSprites[ID];
    }

}
