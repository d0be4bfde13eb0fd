/*
 * Holds the in-game store's tunable limits and pack definitions as a Unity asset, and runs the
 * purchase flow from request to reward. GetStoreUIData rebuilds three UI lists (gold, diamond,
 * packs) whose items carry a buy callback that calls SendBuyRequest with the platform's product
 * ID. SendBuyRequest either hands off to the platform store or, in editor and debug-style builds,
 * calls OnBuySuccess directly. OnBuySuccess looks the ID up in a lazily built dictionary, adds
 * rewards to the shared user profile, records the sale in the store profile and saves.
 * RefreshStore separately re-evaluates free-pack and ad availability from stored timestamps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using DG.Tweening;
using com.adjust.sdk;

/// <summary>
/// Asset instance created from the editor menu; its private lists and dictionaries are not
/// serialized, so they are rebuilt at runtime on first use.
/// </summary>
[CreateAssetMenu(menuName = "商城配置")]
public class StoreConfig : ScriptableObject {
    [Tooltip("免费礼包可领取库存，默认为1")]
    public int freePackMaxStack = 1;

    [Tooltip("免费礼包库存恢复时间，单位小时")]
    public int freePackRecoverPeriod = 6;

    [Tooltip("免费礼包每日领取次数限制")]
    public int freePackDailyLimit = 3;


    [Tooltip("看广告最大库存")]
    public int watchAdMaxStack = 1;

    [Tooltip("看广告库存恢复时间，单位小时")]
    public int watchAdRecoverPeriod = 12;

    [Tooltip("看广告每日次数限制，默认没有限制")]
    public int watchAdDailyLimit = 3;

    [Tooltip("钻石金币兑换比率")]
    public float Diamond2GoldExchangeRate = 34.28f;

    [Tooltip("新手礼包，只能买一次")]
    public Package novicePack199;
    public Package novicePack499;

    [Tooltip("豪华礼包，新手礼包购买后，换为豪华礼包")]
    public Package luxuryPack;

    [Tooltip("成长礼包")]
    public Package growUpPack;
    public Package SkillPack;
    public Package StaminaPack;
    public Package ExtraValuePack;
    public Package[] freePacks;
    public Package[] DiamondPacks;
    public Package[] GoldPacks;
    /// <summary>
    /// Outer list is ordered gold, diamond, packs, matching the order GetStoreUIData assembles it
    /// in.
    /// </summary>
    private List<List<StoreUIListItem>> storeUIListData;
    private List<StoreUIListItem> goldList;
    private List<StoreUIListItem> diamondList;
    private List<StoreUIListItem> packsList;

    /// <summary>
    /// Cache filled on the first GetProductIDsDict call and reused afterwards, so later edits to
    /// the pack fields are not reflected until the asset is reloaded.
    /// </summary>
    private Dictionary<string, Package> productDict;
    private Dictionary<GoodsId, Package> goodsDict;

    /// <summary>
    /// First-purchase bonus per gold or diamond pack, added on top of the pack's normal reward; for
    /// example, a first diamondPack499 purchase adds 40 extra diamonds, a first GoldPack999 adds
    /// 2500 extra gold.
    /// </summary>
    public Dictionary<GoodsId, int> firstPurchaseReward = new Dictionary<GoodsId, int>()
    {
        {GoodsId.diamondPack199,15},
        {GoodsId.diamondPack499,40},
        {GoodsId.diamondPack999,125},
        {GoodsId.diamondPack1699,300},
        {GoodsId.GoldPack199,300},
        {GoodsId.GoldPack499,750},
        {GoodsId.GoldPack999,2500},
        {GoodsId.GoldPack1699,6000},
    };

    /// <summary>
    /// Native functions linked into the iOS player; calling them on another platform fails, which
    /// is why each call site checks for IPhonePlayer first.
    /// </summary>
    [DllImport("__internal")]
    private static extern bool IsProductAvailable();

    [DllImport("__internal")]
    private static extern void RequstProductInfo(string s);

    [DllImport("__internal")]
    private static extern void BuyProduct(string s);

    [DllImport("__internal")]
    private static extern void Restore();

    [DllImport("__internal")]
    private static extern void InitIAPManager();

    /// <summary>
    /// Only the iPhone player calls into native code here; on every other platform this does
    /// nothing.
    /// </summary>
    public void InitStore()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            InitIAPManager();//iOS init
        }
    }

    /// <summary>
    /// Maps store product ID to Package so a purchase callback's string can be turned back into
    /// rewards.
    /// </summary>
    public Dictionary<string, Package> GetProductIDsDict()
    {
        if (productDict != null)
            return productDict;

        productDict = new Dictionary<string, Package>()
        {
            {novicePack199.productID,novicePack199},
            {novicePack499.productID,novicePack499},
            {luxuryPack.productID,luxuryPack},
            {growUpPack.productID,growUpPack},
            {SkillPack.productID,SkillPack},
            {StaminaPack.productID,StaminaPack},
            {ExtraValuePack.productID,ExtraValuePack},
        };

        // Dictionary.Add throws ArgumentException on a repeated key, so every productID across all
        // packs must be unique.
        for (int i = 0; i < GoldPacks.Length; i++)
        {
            productDict.Add(GoldPacks[i].productID, GoldPacks[i]);
        }
        for (int i = 0; i < DiamondPacks.Length; i++)
        {
            productDict.Add(DiamondPacks[i].productID, DiamondPacks[i]);
        }
        for (int i = 0; i < freePacks.Length; i++)
        {
            productDict.Add(freePacks[i].productID, freePacks[i]);
        }
        // On iPhone the dictionary built above is replaced by one keyed by productIDiOS, holding
        // the six named packs plus the gold and diamond packs, because iOS purchase callbacks
        // report those IDs.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            productDict = new Dictionary<string, Package>()
            {
                {novicePack199.productIDiOS,novicePack199},
                {novicePack499.productIDiOS,novicePack499},
                {luxuryPack.productIDiOS,luxuryPack},
                {growUpPack.productIDiOS,growUpPack},
                {SkillPack.productIDiOS,SkillPack},
                {StaminaPack.productIDiOS,StaminaPack},
            };

            for (int i = 0; i < GoldPacks.Length; i++)
            {
                productDict.Add(GoldPacks[i].productIDiOS, GoldPacks[i]);
            }
            for (int i = 0; i < DiamondPacks.Length; i++)
            {
                productDict.Add(DiamondPacks[i].productIDiOS, DiamondPacks[i]);
            }
        }

        return productDict;
    }

    /// <summary>
    /// Same idea as GetProductIDsDict but keyed by GoodsId; cached after the first call, and Add
    /// throws if two packs share a goodsID.
    /// </summary>
    private Dictionary<GoodsId, Package> GetGoodIDsDict()
    {
        if (goodsDict != null)
            return goodsDict;

        goodsDict = new Dictionary<GoodsId, Package>()
        {
            {novicePack199.goodsID,novicePack199},
            {novicePack499.goodsID,novicePack499},
            {luxuryPack.goodsID,luxuryPack},
            {growUpPack.goodsID,growUpPack},
            {SkillPack.goodsID,SkillPack},
            {StaminaPack.goodsID,StaminaPack},
        };

        for (int i = 0; i < GoldPacks.Length; i++)
        {
            goodsDict.Add(GoldPacks[i].goodsID, GoldPacks[i]);
        }
        for (int i = 0; i < DiamondPacks.Length; i++)
        {
            goodsDict.Add(DiamondPacks[i].goodsID, DiamondPacks[i]);
        }
        for (int i = 0; i < freePacks.Length; i++)
        {
            goodsDict.Add(freePacks[i].goodsID, freePacks[i]);
        }

        return goodsDict;
    }

    /// <summary>
    /// Builds one UI item per diamond pack, in array order.
    /// </summary>
    private void InitDiamondData()
    {
        diamondList = new List<StoreUIListItem>();
        for (int i = 0; i < DiamondPacks.Length; i++)
        {
            // Declared inside the loop, so each iteration gets its own variable and each lambda
            // keeps its own pack's ID rather than the last one.
            string productIndex = DiamondPacks[i].productID;
            if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                productIndex = DiamondPacks[i].productIDiOS;
            }
            StoreUIListItem uiItem = new StoreUIListItem(DiamondPacks[i])
            {
                OnBuyRequest = () => SendBuyRequest(productIndex)
            };
            diamondList.Add(uiItem);
        }
    }

    private void InitGoldListData()
    {
        goldList = new List<StoreUIListItem>();
        for (int i = 0; i < GoldPacks.Length; i++)
        {
            string productIndex = GoldPacks[i].productID;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                productIndex = GoldPacks[i].productIDiOS;
            }
            StoreUIListItem uiItem = new StoreUIListItem(GoldPacks[i])
            {
                OnBuyRequest = () => SendBuyRequest(productIndex)
            };
            goldList.Add(uiItem);
        }
    }

    /// <summary>
    /// Builds the pack tab in a fixed order: novice 199, extra value, skill, stamina, grow-up,
    /// luxury. Sold flags are read from the store profile at build time.
    /// </summary>
    private void InitPackListData()
    {
        packsList = new List<StoreUIListItem>();

        var context = GameContext.Instance;
        var profile = context.GetStoreProfiles();

        //add novicepack
        string noviceGoodsId = novicePack199.productID;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            noviceGoodsId = novicePack199.productIDiOS;
        }

        StoreUIListItem noviceItem = new StoreUIListItem(novicePack199)
        {
            OnBuyRequest = () => SendBuyRequest(noviceGoodsId)
        };
        // Flags use 1 for sold; any other value leaves the novice pack buyable.
        if (profile.isNovicePackSold == 1)
        {
            noviceItem.isDisable = true;
        }
        noviceItem.isDiscount = true;
        packsList.Add(noviceItem);
        //add ExtraValuepack
        string extraValueId = ExtraValuePack.productID;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            extraValueId = ExtraValuePack.productIDiOS;
        }
        StoreUIListItem extraValueItem = new StoreUIListItem(ExtraValuePack)
        {
            OnBuyRequest = () => SendBuyRequest(extraValueId)
        };
        // The discount badge shows only until the extra value pack has been bought once.
        if (profile.isExtraValuePackSold == 1)
        {
            extraValueItem.isDiscount = false;
        }
        else
        {
            extraValueItem.isDiscount = true;
        }
        packsList.Add(extraValueItem);
        //add skillpack
        string skillgoodsId = SkillPack.productID;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            skillgoodsId = SkillPack.productIDiOS;
        }
        StoreUIListItem skillPackItem = new StoreUIListItem(SkillPack)
        {
            OnBuyRequest = () => SendBuyRequest(skillgoodsId)
        };
        packsList.Add(skillPackItem);
        //add staminaPack
        string staminagoodsId = StaminaPack.productID;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            staminagoodsId = StaminaPack.productIDiOS;
        }
        StoreUIListItem staminaPackItem = new StoreUIListItem(StaminaPack)
        {
            OnBuyRequest = () => SendBuyRequest(staminagoodsId)
        };
        packsList.Add(staminaPackItem);

        //add growup
        string growgoodsId = growUpPack.productID;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            growgoodsId = growUpPack.productIDiOS;
        }
        StoreUIListItem growItem = new StoreUIListItem(growUpPack)
        {
            OnBuyRequest = () => SendBuyRequest(growgoodsId)
        };
        packsList.Add(growItem);

        //add luxury
        string luxurygoodsId = luxuryPack.productID;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            luxurygoodsId = luxuryPack.productIDiOS;
        }
        StoreUIListItem luxuryItem = new StoreUIListItem(luxuryPack)
        {
            OnBuyRequest = () => SendBuyRequest(luxurygoodsId)
        };
        packsList.Add(luxuryItem);

        // Luxury is disabled while the novice pack is still buyable and enabled once it is sold,
        // so only one of the two is active at a time.
        luxuryItem.isDisable = !noviceItem.isDisable;
    }

    /// <summary>
    /// Recreates every list on each call so isDouble, isDisable and isDiscount reflect the current
    /// profile, e.g. after a purchase.
    /// </summary>
    public List<List<StoreUIListItem>> GetStoreUIData()
    {
        InitDiamondData();
        InitGoldListData();
        InitPackListData();
        storeUIListData = new List<List<StoreUIListItem>>() { goldList, diamondList, packsList };
        return storeUIListData;
    }

    /// <summary>
    /// 调用平台内购/统一购买处理
    /// </summary>
    public void SendBuyRequest(string p)
    {
        // Android release builds go through GameContext.Buy; iPhone goes to the native store;
        // anything else (editor, Android debug builds, other platforms) grants the purchase
        // immediately.
        if(Application.platform == RuntimePlatform.Android && !Debug.isDebugBuild)
        {
            GameContext.Instance.Buy(p);
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            BuyProduct(p);//iOS buy a product
        }
        else
        {
            // No payment happens on this path; rewards are applied at once and the store panel is
            // told a purchase was made.
            OnBuySuccess(p);
            SolbeLor.Singleton<StorePanelCtr>.Instance.HasSpending();//购买成功之后
        }
    }

    #region online

    public const string ThunderPackProductId = "magic.vs.monster.brickbreaker.bobble.free.android.4.99.thunderpack";

    /// <summary>
    /// Uses the same platform dispatch as every other product, with the fixed Android ID.
    /// </summary>
    public void BuyThunderPackRequest()
    {
        SendBuyRequest(ThunderPackProductId);
    }

    /// <summary>
    /// Reward handler for the thunder pack: counts a purchase, unlocks the LEI_DIAN character,
    /// notifies any listener, marks the pack sold and saves.
    /// </summary>
    internal void OnBuyThunderSuccess()
    {
        var context = GameContext.Instance;
        UserProfiles profiles = context.GetUserProfiles();
        profiles.removeAd++;

        // removeAd grows by one on each purchase, so this tracking event fires only on the first
        // purchase ever made.
        if (profiles.removeAd == 1)
        {
            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
            Adjust.trackEvent(adjustEvent);
        }

        context.UnlockChar(CharID.LEI_DIAN);

        // The listener is optional; the null check skips notification when nothing has subscribed.
        if (packageInTurnMgr.OnLightingBuySuccess != null)
            packageInTurnMgr.OnLightingBuySuccess();

        StoreProfile profile = context.GetStoreProfiles();
        profile.isThunderPackSold = 1;
        context.SaveAll();
    }

    /// <summary>
    /// Applies a completed purchase: counts it, looks the product up, adds base rewards, any
    /// first-purchase bonus and pack-specific extras, records the sale, shows the reward popup and
    /// saves. Unknown IDs are logged and nothing is granted beyond the removeAd increment.
    /// </summary>
    public void OnBuySuccess(string productId)
    {
        var context = GameContext.Instance;
        UserProfiles profiles = context.GetUserProfiles();
        profiles.removeAd++;//购买之后设置为已去除广告

        // Same first-purchase tracking rule as the thunder pack: only when the counter has just
        // reached 1.
        if (profiles.removeAd == 1)
        {
            AdjustEvent adjustEvent = new AdjustEvent("YOUR_ADJUST_EVENT_TOKEN");
            Adjust.trackEvent(adjustEvent);
        }

        Package pack = null;
        // On iPhone the lookup uses iOS IDs, elsewhere the Android IDs, matching what
        // SendBuyRequest received.
        if (GetProductIDsDict().TryGetValue(productId, out pack))
        {
            StoreProfile profile = context.GetStoreProfiles();

            #region 通用奖励
            // These rewards are added on every purchase. The bonus block below relies on CanDouble
            // reading the sold flags before SetEverBought sets them; moving SetEverBought earlier
            // would stop the bonus from ever applying.
            profiles.Gold += pack.goldReward;
            profiles.stamina += pack.staminaReward;
            profiles.MagicStone += pack.magicStoneReward;
            profiles.Diamond += pack.diamondReward;
            profiles.BookPage += pack.bookPageReward;
            #endregion

            #region 双倍奖励
            //如果是首购,在购买时，商店界面上显示的数量已是双倍，这里到付钱的时候就不用双倍了

            if (StoreUIListItem.CanDouble(pack))
            {
                //首购额外奖励金币，砖石
                if(pack.goodsID==GoodsId.GoldPack1699|| pack.goodsID == GoodsId.GoldPack999|| pack.goodsID == GoodsId.GoldPack499|| pack.goodsID == GoodsId.GoldPack199)
                {
                    // CanDouble is true only for the eight gold and diamond packs not yet sold, so
                    // one of these two branches always runs inside this block.
                    profiles.Gold += firstPurchaseReward[pack.goodsID];
                }
                else if(pack.goodsID == GoodsId.diamondPack1699|| pack.goodsID == GoodsId.diamondPack999|| pack.goodsID == GoodsId.diamondPack499|| pack.goodsID == GoodsId.diamondPack199)
                {
                    profiles.Diamond += firstPurchaseReward[pack.goodsID];
                }
                // Stamina, magic stone and book page rewards are added a second time here, giving
                // those packs twice their listed amounts on first purchase.
                profiles.stamina += pack.staminaReward;  //体力奖励2倍
                profiles.MagicStone += pack.magicStoneReward;
                profiles.BookPage += pack.bookPageReward;
            }
            
            #endregion

            #region 技能礼包与无限体力礼包特殊处理
            //技能礼包是普通礼包+技能石,只有第一次才会有体力,这里属于普通购买的的附加属性
            if (pack.goodsID== GoodsId.skillPack199)
            {
                // Adds 50 of each stone type on top of the normal rewards, every time the skill
                // pack is bought.
                GetSkillPack();
            }
            //无限体力礼包是普通礼包+一天无限体力活动时间,有额外的附加奖励,只有第一次才会获得活动时间的加成
            if (pack.goodsID == GoodsId.Stamina699)
            {
                GetInfiniteStamina(1);
            }
            // The sold flag is read before SetEverBought marks it, so this branch can tell a first
            // purchase from a repeat.
            if (pack.goodsID == GoodsId.ExtraValuePack2999)
            {
                //如果超值礼包未购买过则得到卖出去的账面数据
                //如果购买过则得到两天无限体力活动时间
                if (profile.isExtraValuePackSold !=1)
                {
                    // On the first purchase gold and diamonds are granted a second time along with
                    // the stones, plus two days of infinite stamina; repeat purchases get only one
                    // day.
                    profiles.Gold += pack.goldReward;
                    profiles.Diamond += pack.diamondReward;
                    profiles.hpStone += pack.hpStone;
                    profiles.effectStone += pack.effectStone;
                    profiles.dmgStone += pack.dmgStone;
                    GetInfiniteStamina(2);
                }
                else
                {
                    GetInfiniteStamina(1);
                }
            }
            #endregion

            //购买记录
            SetEverBought(pack, profile);
            //购买之后观察当前返回场景，立即弹出购买奖励界面
            if (PlayerGetAssetDisplay.ShoppingDetailsShow != null)
            {
                // The popup callback is run once and then cleared so it cannot show again for a
                // later purchase.
                PlayerGetAssetDisplay.ShoppingDetailsShow();
                PlayerGetAssetDisplay.ShoppingDetailsShow = null;
            }
            // Saves after rewards and sold flags are set, then asks the generator to rebuild its
            // store data from the updated profile.
            context.SaveAll();
            PackageGenerater.Instance.RegetStoreList();//刷新packageGenerater的数据,因为购买之后有变化
        }
        else
        {
            // Nothing beyond the removeAd increment is granted and nothing is saved here for an
            // unknown ID.
            Debug.LogError("product undefined: " + productId);
            return;
        }
    }

    /// <summary>
    /// Fixed grant of 50 each of hp, damage and effect stones; the pack's own stone fields are not
    /// read here.
    /// </summary>
    private void GetSkillPack()
    {
        UserProfiles profiles = GameContext.Instance.GetUserProfiles();
        profiles.hpStone += 50;
        profiles.dmgStone += 50;
        profiles.effectStone += 50;
    }

    /// <summary>
    /// Starts an infinite-stamina window from now, replacing any window already stored; for day 2
    /// the due time is 48 hours after the start time.
    /// </summary>
    private void GetInfiniteStamina(int day)
    {
        UserProfiles profiles = GameContext.Instance.GetUserProfiles();
        DateTime ddl = DateTime.Now.AddDays(day); ;
        profiles.isInfinitePower = 1;
        // Times are stored as text in the current culture's DateTime format, so whatever parses
        // them must use the same culture.
        profiles.startDatetime = DateTime.Now.ToString();
        profiles.dueDatetime = ddl.ToString();
        Debug.Log("获得24小时无限体力");
    }

    /// <summary>
    /// Sets the sold flag that CanDouble and the pack list read; packs without a case (skill,
    /// stamina, luxury, grow-up and others) leave the profile unchanged.
    /// </summary>
    private void SetEverBought(Package pack, StoreProfile profile)
    {
        switch (pack.goodsID)
        {
            case GoodsId.GoldPack199:
                profile.isGold1Sold = 1;
                break;
            case GoodsId.GoldPack499:
                profile.isGold2Sold = 1;
                break;
            case GoodsId.GoldPack999:
                profile.isGold3Sold = 1;
                break;
            case GoodsId.GoldPack1699:
                profile.isGold4Sold = 1;
                break;
            case GoodsId.diamondPack199:
                profile.isDiamond1Sold = 1;
                break;
            case GoodsId.diamondPack499:
                profile.isDiamond2Sold = 1;
                break;
            case GoodsId.diamondPack999:
                profile.isDiamond3Sold = 1;
                break;
            case GoodsId.diamondPack1699:
                profile.isDiamond4Sold = 1;
                break;
            // Both novice variants share one flag, so buying either disables the novice item and
            // enables luxury.
            case GoodsId.NovicePack199:
            case GoodsId.NovicePack499:
                profile.isNovicePackSold = 1;
                break;
            case GoodsId.ExtraValuePack2999:
                profile.isExtraValuePackSold = 1;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Re-evaluates free-pack and ad availability from the stored timestamps, restores stock when
    /// due, saves, and returns what the UI should show.
    /// </summary>
    public StoreUpdateInfo RefreshStore()
    {
        //保存操作刷新一次
        var context = GameContext.Instance;
        var profile = context.GetStoreProfiles();//每当保存时就会刷新一次 增加存储库存
        // When CheckDateDue reports either timestamp due with argument 1, both counters are reset
        // together, along with the daily free-pack index and the vital pack flag.
        if (context.CheckDateDue(profile.lastFreePackTime, 1)
        || context.CheckDateDue(profile.lastAdTime, 1))//检查日期有没有过期
        {
            profile.nextFreePackIndex = 0;
            profile.curAdStack = 1;
            profile.curFreePackStack = 1;
            profile.isVitalPackSold = 0;
            context.SaveStoreProfiles();
            return new StoreUpdateInfo()
            {
                isFreePackAvaliable = true,
                isAdAvaliable = true,
                adButtonClick = () =>
                {
                    // This callback only changes the in-memory profile; it is persisted only when
                    // something saves the store profile later.
                    profile.isAdDoubleActivated = 1;
                }
            };
        }
        else
        {
            //是否达到恢复时间库存
            var info = new StoreUpdateInfo()
            {
                isFreePackAvaliable = context.CheckTimeDue(profile.lastFreePackTime, freePackRecoverPeriod),
                isAdAvaliable = context.CheckTimeDue(profile.lastAdTime, watchAdRecoverPeriod),
                freePackTimeLeft = context.GetTimeLeftString(profile.lastFreePackTime, freePackRecoverPeriod),
                adTimeLeft = context.GetTimeLeftString(profile.lastAdTime, watchAdRecoverPeriod)
            };
            // Stock is set back to 1 rather than incremented, so availability never exceeds one
            // pending claim here.
            if (info.isFreePackAvaliable)
            {
                profile.curFreePackStack = 1;//库存恢复
            }
            if (info.isAdAvaliable)
            {
                profile.curAdStack = 1;
            }
            context.SaveStoreProfiles();
            return info;
        }
    }

    #endregion
}


/// <summary>
/// Persistent store state; integer fields act as flags where 1 means sold or active and any other
/// value means not.
/// </summary>
public class StoreProfile
{ 
    //特别产品
    public int isThunderPackSold;

    //组合礼包
    public int isNovicePackSold;
    public int isGrowUpPackSold;
    public int isVitalPackSold;

    //普通礼包
    public int isGold1Sold;
    public int isGold2Sold;
    public int isGold3Sold;
    public int isGold4Sold;
    public int isDiamond1Sold;
    public int isDiamond2Sold;
    public int isDiamond3Sold;
    public int isDiamond4Sold;

    //免费礼包
    public int curFreePackStack = 1;
    public string lastFreePackTime;
    public int nextFreePackIndex;//每日随机抽取的索引

    //看广告奖励
    public int curAdStack = 1;
    public string lastAdTime;//看广告恢复库存时间
    public int isAdDoubleActivated;//双倍按钮是否可用

    //超值
    public int isExtraValuePackSold;//超值礼包
    /// <summary>
    /// New profiles stamp both timestamps with the current time, so the recovery timers start
    /// counting from profile creation.
    /// </summary>
    public StoreProfile()
    {
        curFreePackStack = 1;
        curAdStack = 1;
        lastFreePackTime = DateTime.Now.ToString();
        lastAdTime = DateTime.Now.ToString();
    }
}

/// <summary>
/// Serializable so each pack can be edited in the inspector inside the StoreConfig asset.
/// </summary>
[Serializable]
public class Package
{
    public string name_cn;
    public string name_en;
    public float price;
    public int goldReward;
    public int magicStoneReward;
    public int staminaReward;
    public int diamondReward;
    public int bookPageReward;
    public int unlimitedPowerDay;  //无限体力时效
    public int gzAmount;  //工资数额
    public int skillAmount; //技能石数量

    /*
     * 产品ID为字符串
     * 需要注意的是android的productID需要和android后台的一致,iOS产品ID需要和apple后台一致
     */
    public GoodsId goodsID;
    public string productID;
    public string productIDiOS;
    public int hpStone;//红色魔法石
    public int dmgStone;//紫色魔法石
    public int effectStone;//绿色魔法石
}

/// <summary>
/// Result of RefreshStore; the time-left strings are filled only in the non-reset branch, and
/// adButtonClick only in the reset branch.
/// </summary>
public class StoreUpdateInfo
{
    public bool isAdAvaliable;
    public bool isFreePackAvaliable;
    public string adTimeLeft;
    public string freePackTimeLeft;
    public Action adButtonClick;
}

/// <summary>
/// View model for one store row, built from a Package and the current store profile.
/// </summary>
public class StoreUIListItem
{
    public bool isDisable;
    public bool isDouble;
    public bool isDiscount;//超值礼包专用
    public float price;
    public string name;
    public string desc;
    public Package pack;
    public string priceString;

    public Action OnBuyRequest;

    public StoreUIListItem(Package pack)
    {    
        //处理描述
        isDouble = CanDouble(pack);      
        
        //剩下基本信息
        this.pack = pack;

        // Language 0 selects the English name, any other value the Chinese one; the price string
        // is "$" plus the float, e.g. 4.99 gives "$4.99" under a culture using a dot decimal
        // separator.
        price = pack.price;
        if (LanguageIDRecord.LanguageID == 0)
        {
            name = pack.name_en;
            priceString = "$" + price;
        }
        else
        {
            name = pack.name_cn;
            priceString = "$" + price;
        }
    }

    /// <summary>
    /// True only for a gold or diamond pack whose sold flag is not 1; every other pack returns
    /// false, and the result changes once SetEverBought runs for that pack.
    /// </summary>
    public static bool CanDouble(Package pack)
    {
        var result = false;
        var profile = GameContext.Instance.GetStoreProfiles();
        //组合礼包首购双倍
        switch (pack.goodsID)
        {
            case GoodsId.GoldPack199:
                if (profile.isGold1Sold != 1)
                    result = true;
                break;
            case GoodsId.GoldPack499:
                if (profile.isGold2Sold != 1)
                    result = true;
                break;
            case GoodsId.GoldPack999:
                if (profile.isGold3Sold != 1)
                    result = true;
                break;
            case GoodsId.GoldPack1699:
                if (profile.isGold4Sold != 1)
                    result = true;
                break;
            case GoodsId.diamondPack199:
                if (profile.isDiamond1Sold != 1)
                    result = true;
                break;
            case GoodsId.diamondPack499:
                if (profile.isDiamond2Sold != 1)
                    result = true;
                break;
            case GoodsId.diamondPack999:
                if (profile.isDiamond3Sold != 1)
                    result = true;
                break;
            case GoodsId.diamondPack1699:
                if (profile.isDiamond4Sold != 1)
                    result = true;
                break;

        }
        return result;
    }
}
