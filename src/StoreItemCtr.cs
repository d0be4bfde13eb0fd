/*
 * Controls one coin or diamond card in a store scroll view. Start finds its StoreUIListItem from
 * the item type and its sibling position, fills the labels and builds awardPanleContent, adding
 * the first-purchase bonus when the item is doubled. A click sends analytics, stores
 * PopOutShoppingDetails in the static purchase hook and invokes OnBuyRequest. When that hook is
 * called, the card re-reads its item from a refreshed store list and shows the success panel;
 * dismissing the panel rebuilds the labels and award list from the new data.
 */
using System.Collections.Generic;
using Object = UnityEngine.Object;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class StoreItemCtr : MonoBehaviour
{

    /// <summary>
    /// The numeric values 0, 1 and 2 are used as the outer index into storeLists, matching
    /// StoreCategory's tab order.
    /// </summary>
    public enum ItemType { coin, diamond, package }
    public ItemType thisItemType;

    public GoodsId m_goodsId;

    [Serializable]
    public struct coinImages
    {
        public Sprite coin0;
        public Sprite coin1;
        public Sprite coin2;
        public Sprite coin3;
    }
    [Serializable]
    public struct gemImages
    {
        public Sprite gem0;
        public Sprite gem1;
        public Sprite gem2;
        public Sprite gem3;
    }
    [Serializable]
    public struct diamondImages
    {
        public Sprite diamond0;
        public Sprite diamond1;
        public Sprite diamond2;
        public Sprite diamond3;
    }

    public coinImages coinSprites;
    public gemImages gemSprites;
    public diamondImages diamondSprites;

    public Image imgHead;
    public GameObject doubleImage;
    [Header("tag标签")]
    public GameObject objHot;

    

    [Header("额外的奖励")]
    [SerializeField]
    private Text m_extraReward;

    

    public Text text1;
    public Text text_price;
    public Button buy;

    /// <summary>
    /// The first child, which FirstImageAnimation scales.
    /// </summary>
    GameObject firstImage;

    List<List<StoreUIListItem>> storeLists;
    StoreUIListItem itemInfo;

    /// <summary>
    /// Sibling index minus one, so the scroll content's first child is not an item: sibling 1 is
    /// order 0, sibling 4 is order 3.
    /// </summary>
    public int ThisItemOrderInScrollView
    {
        get
        {
            return transform.GetSiblingIndex() - 1;
        }
    }


    void Awake()
    {
        firstImage = transform.GetChild(0).gameObject;
    }

    PlayerGetAssetDisplay shopSuccessPanel;
    AwardsForPlayer awardPanleContent;
    /// <summary>
    /// Runs before Start and on every re-enable, fetching the panel again each time.
    /// </summary>
    private void OnEnable()
    {
        shopSuccessPanel = FindObjectOfType<PlayerGetAssetDisplay>();
        shopSuccessPanel.SetTextDisplay(0);
    }

    void Start()
    {
        storeLists = StoreCategory.Instance.storeLists;
        // Throws if the sibling position goes past the list for this type.
        itemInfo = storeLists[(int)thisItemType][ThisItemOrderInScrollView];
        buy.onClick.AddListener(delegate ()
        {
            // Anything that is not diamond, including package, logs gold events; an order above 3
            // logs nothing.
            if(thisItemType == ItemType.diamond)
            {
                switch (ThisItemOrderInScrollView)
                {
                    case 0:
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseSmallbagDiamond");
                        break;
                    case 1:
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseBigbagDiamond");
                        break;
                    case 2:
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseHugebagDiamond");
                        break;
                    case 3:
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseLuxuriousbagDiamond");
                        break;
                }
            }
            else
            {
                switch (ThisItemOrderInScrollView)
                {
                    case 0:
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseSmallbagGold");
                        break;
                    case 1:
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseBigbagGold");
                        break;
                    case 2:
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseHugebagGold");
                        break;
                    case 3:
                        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ClickPurchaseLuxuriousbagGold");
                        break;
                }
            }
            AudioManager.Instance.Play(AudioManager.AUDIOID.CLICK);
            // Must be assigned before Invoke so the purchase flow calls back into this card; a
            // later click on another card replaces it.
            PlayerGetAssetDisplay.ShoppingDetailsShow = PopOutShoppingDetails;
            itemInfo.OnBuyRequest.Invoke();
        });
        InitThisItemInfo(itemInfo, thisItemType);
    }

    private void RegetStoreUIListItem()
    {
        StoreCategory.Instance.ReGetStoreList();
        itemInfo = StoreCategory.Instance.storeLists[(int)(thisItemType)][transform.GetSiblingIndex() - 1];
    }

    /// <summary>
    /// The panel shows awardPanleContent as it was before the refresh, so a doubled item displays
    /// its bonus amount once; the refreshed data is only applied when BuyGoods runs.
    /// </summary>
    void PopOutShoppingDetails()
    {
        AudioManager.Instance.Play(AudioManager.AUDIOID.FLIP);
        RegetStoreUIListItem();
        if(thisItemType == ItemType.diamond)
        {
            // When entering from the game flow, diamonds go straight to GotoEnterGame and BuyGoods
            // is not attached.
            if (CanvasRoot.Instance.FromEnterGame())
            {
                shopSuccessPanel.SetActive().SetAwardsContent(awardPanleContent).SetContentsImageInfo().GotoEnterGame();
            }
            else
            {
                shopSuccessPanel.SetActive().SetAwardsContent(awardPanleContent).SetContentsImageInfo().FullScreenClick.AddListener(delegate () {
                    BuyGoods();
                });
            }
        }
        else
        {
            shopSuccessPanel.SetActive().SetAwardsContent(awardPanleContent).SetContentsImageInfo().FullScreenClick.AddListener(delegate () {
                BuyGoods();
            });
        }
    }

    /// <summary>
    /// Rebuilds the card from the item fetched in PopOutShoppingDetails, then refreshes the user
    /// info display.
    /// </summary>
    public void BuyGoods()
    {
        RefreshItemInfo(itemInfo, thisItemType);
        GameUIController.Instance.RefreshUserInfo();
    }

    //给 Scrollview 的第一个子物体添加动画 专由StoreCategory调用
    public void FirstImageAnimation()
    {
        // Starts from 30% scale and grows back to 1 over 0.5 seconds.
        firstImage.transform.localScale = 0.3f * Vector3.one;
        firstImage.transform.DOScale(1, 0.5f).SetEase(Ease.InOutBack);
    }

    private void InitThisItemInfo(StoreUIListItem storeUIListItem, ItemType itemType)
    {
        // The bonus is looked up for every card type and written to the bonus label even when that
        // label is then hidden.
        int extraRewardValue = getExtraReward(m_goodsId);
        initExtraRewardText(extraRewardValue);
        switch (itemType)
        {
            case ItemType.coin:
                // With isDouble, a 1000 gold reward and a 500 bonus put 1500 in the award list,
                // while text1 still shows 1000 and the bonus label shows the extra part.
                int goldAmount = storeUIListItem.isDouble ? storeUIListItem.pack.goldReward + extraRewardValue : storeUIListItem.pack.goldReward;
                text1.text = storeUIListItem.pack.goldReward.ToString();
                text_price.text = storeUIListItem.priceString;
                objHot.SetActive(storeUIListItem.isDouble);
                m_extraReward.gameObject.SetActive(storeUIListItem.isDouble);
                transform.GetComponentInChildren<StoreGoodsTagCtr>().SetTagActive(storeUIListItem.isDouble);
                awardPanleContent = new AwardsForPlayer();
                awardPanleContent.contentInfoDic.Add(AwardsForPlayer.AwardItem.coin, goldAmount);
                break;
            case ItemType.diamond:
                int diamondAmount = storeUIListItem.isDouble ? storeUIListItem.pack.diamondReward+ extraRewardValue : storeUIListItem.pack.diamondReward;
                text1.text = storeUIListItem.pack.diamondReward.ToString();
                text_price.text = storeUIListItem.priceString;
                objHot.SetActive(storeUIListItem.isDouble);
                m_extraReward.gameObject.SetActive(storeUIListItem.isDouble);
                transform.GetComponentInChildren<StoreGoodsTagCtr>().SetTagActive(storeUIListItem.isDouble);
                awardPanleContent = new AwardsForPlayer();
                awardPanleContent.contentInfoDic.Add(AwardsForPlayer.AwardItem.diamond, diamondAmount);
                break;
            // Package cards get no labels and no award list here.
            case ItemType.package:
                break;
            default:
                break;
        }
    }

    private void initExtraRewardText(int extraReward)
    {
        // Language 1 gets "+500" for a bonus of 500; any other language gets "+500Free", with no
        // space.
        string extraRewardString = string.Empty;
        if (LanguageIDRecord.LanguageID != 1)
        {
            extraRewardString = "+"+ extraReward.ToString()+"Free";
        }  
        else
        {
            extraRewardString = "+" + extraReward.ToString();
        }
        m_extraReward.text = extraRewardString;
    }

    private int getExtraReward(GoodsId goodsId)
    {
        Debug.Log(goodsId.ToString());
        // The dictionary indexer throws KeyNotFoundException if goodsId has no entry.
        return GameContext.Instance.storeConfig.firstPurchaseReward[goodsId];
    }

    /// <summary>
    /// Unlike InitThisItemInfo, the award list holds only the base reward even when isDouble is
    /// true; the hot tag, bonus label and tag child still follow isDouble.
    /// </summary>
    private void RefreshItemInfo(StoreUIListItem storeUIListItem, ItemType itemType)
    {
        switch (itemType)
        {
            case ItemType.coin:
                text1.text = storeUIListItem.pack.goldReward.ToString();
                text_price.text = storeUIListItem.priceString;
                awardPanleContent = new AwardsForPlayer();
                awardPanleContent.contentInfoDic.Add(AwardsForPlayer.AwardItem.coin, storeUIListItem.pack.goldReward);
                objHot.SetActive(storeUIListItem.isDouble);
                m_extraReward.gameObject.SetActive(storeUIListItem.isDouble);
                transform.GetComponentInChildren<StoreGoodsTagCtr>().SetTagActive(storeUIListItem.isDouble);
                break;
            case ItemType.diamond:
                text1.text = storeUIListItem.pack.diamondReward.ToString();
                text_price.text = storeUIListItem.priceString;
                awardPanleContent = new AwardsForPlayer();
                awardPanleContent.contentInfoDic.Add(AwardsForPlayer.AwardItem.diamond, storeUIListItem.pack.diamondReward);
                objHot.SetActive(storeUIListItem.isDouble);
                m_extraReward.gameObject.SetActive(storeUIListItem.isDouble);
                transform.GetComponentInChildren<StoreGoodsTagCtr>().SetTagActive(storeUIListItem.isDouble);
                break;
            case ItemType.package:
                break;
            default:
                break;
        }
    }
}
