/*
 * Builds the data behind a character upgrade window. UpgradeWindowInfoPack reads the user profile
 * from GameContext. GetUpgradeCard turns a character's HP, bullet and effect levels into three
 * cards, each with a value, costs and current holdings. A card with enough stones also gets an
 * onUpgrade callback that spends currency, raises the level, notifies GameContext, saves and sends
 * analytics events. The remaining types carry display text for a detail panel, where GetEffectList
 * supplies a current-to-next level entry.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using System;
using com.adjust.sdk;

/// <summary>
/// Holds the display and action data for one upgrade card. GetUpgradeCard assigns onUpgrade only to
/// enabled cards.
/// </summary>
public class UpgradeCardInfo
{
    public CharID type;
    public string name;
    public int level;
    public bool isEnable;
    public bool isMax;
    public int value;
    public string valueStr;
    public int goldCost;
    public int goldPossessed;
    public int stoneCost;
    public int stonePossessed;
    public bool isADEnable;
    public Action onUpgrade;
    public Action onADUpgrade;
}

public class UpgradeWindowInfoPack
    {
    public int maxFirePage;
    public int curFirePage;
    public int maxArcanePage;
    public int curArcanePage;
    public int maxLightningPage;
    public int curLightningPage;

    public int maxHPLevel;
    public int currentHPLevel;
    public int maxAmmoLevel;
    public int currentAmmoLevel;

    public int maxFireGZLevel;
    public int currentFireGZLevel;
    public int maxArcanceGZLevel;
    public int currentArcaneGZLevel;
    public int maxLightningGZLevel;
    public int currentLightningGZLevel;

    public int maxFireSpellLevel; 
    public int currentFireSpellLevel;
    public int maxArcanceSpellLevel; 
    public int currentArcaneSpellLevel;
    public int maxLightningSpellLevel; 
    public int currentLightningSpellLevel;

    private GameContext ctx;
    private UserProfiles profile;
    /// <summary>
    /// Caches the context and profile once, so every card built later reads and changes this same
    /// profile object.
    /// </summary>
    public UpgradeWindowInfoPack()
    {
        ctx = GameContext.Instance;
        profile = ctx.GetUserProfiles();
    }

    public List<UpgradeCardInfo> GetUpgradeCard(CharID type)
    {
        int hpLevel=0 ;
        int dmgLevel=0 ;
        int effectLevel=0 ;
        switch (type)
        {
            case CharID.AO_SHU:
                hpLevel = profile.HPLevel_aoshu;
                dmgLevel = profile.bulletLevel_aoshu;
                effectLevel = profile.EffectLevel_aoshu;
                break;
            case CharID.HUO_YAN:
                hpLevel = profile.HPLevel_huoyan;
                dmgLevel = profile.bulletLevel_huoyan;
                effectLevel = profile.EffectLevel_huoyan;
                break;
            case CharID.LEI_DIAN:
                hpLevel = profile.HPLevel_leidian;
                dmgLevel = profile.bulletLevel_leidian;
                effectLevel = profile.EffectLevel_leidian;
                break;
            case CharID.HAN_BING:
                hpLevel = profile.HPLevel_hanbing;
                dmgLevel = profile.bulletLevel_hanbing;
                effectLevel = profile.EffectLevel_hanbing;
                break;
        }

        // Each level is capped at 5. The flag marks the card as maxed, and the clamped level is
        // used for the stat lookups below.
        bool isHPMax=false,isDmgMax=false,isEffectMax=false;
        if (hpLevel >= 5)
        {
            isHPMax = true;
            hpLevel = 5;
        }
        if (dmgLevel >= 5)
        {
            isDmgMax = true;
            dmgLevel = 5;
        }
        if (effectLevel >= 5)
        {
            isEffectMax = true;
            effectLevel = 5;
        }


        CharInfoTemplate info = ctx.GetCharInfo(type);

        // A maxed stat reuses the level-4 cost entry, so its cost is still shown even though no
        // callback is attached.
        HPIncreItem hpInfo = hpLevel < 5 ? ctx.GetHPUpgradeItem(type,hpLevel): ctx.GetHPUpgradeItem(type, 4);
        BulletUpgradeItem ammoInfo = dmgLevel < 5 ? ctx.GetBulletUpgradeItem(type,dmgLevel) : ctx.GetBulletUpgradeItem(type, 4);
        EffectUpgradeItem effectInfo = effectLevel < 5 ? ctx.GetEffectUpgradeItem(type,effectLevel) : ctx.GetEffectUpgradeItem(type, 4);

        UpgradeCardInfo hpCard = new UpgradeCardInfo
        {
            name = "HP",
            level = hpLevel,
        };
        hpCard.isMax = isHPMax;
        hpCard.type = type;
        hpCard.value = info.GetHP(hpLevel);
        // There is no separator between name and value, so "HP" and 120 give "HP120".
        hpCard.valueStr = $"{hpCard.name}{hpCard.value}";
        hpCard.goldCost = hpInfo.goldCost;
        hpCard.goldPossessed = profile.Gold;
        hpCard.stoneCost = hpInfo.magicStoneCost;
        hpCard.stonePossessed = profile.hpStone;
        // Enabling depends only on the HP stone count and the max flag. Gold is copied onto the
        // card but is not compared here.
        if (profile.hpStone >= hpCard.stoneCost && !isHPMax)
        {
            hpCard.isEnable = true;
            // The callback reads costs from the card when invoked. The card is not refreshed
            // afterwards, so a new GetUpgradeCard call is needed to show the next level and its
            // costs.
            hpCard.onUpgrade = () => {
                profile.Gold -= hpCard.goldCost;
                AdjustEvent adEvent = new AdjustEvent("g25yib");
                Adjust.trackEvent(adEvent);
                profile.hpStone -= hpCard.stoneCost;
                switch (hpCard.type)
                {

                    case CharID.AO_SHU:
                        // The post-increment raises the profile field by one and assigns the old
                        // level to the captured local.
                        hpLevel = profile.HPLevel_aoshu++;
                        break;
                    case CharID.HUO_YAN:
                        hpLevel = profile.HPLevel_huoyan++;
                        break;
                    case CharID.LEI_DIAN:
                        hpLevel = profile.HPLevel_leidian++;
                        break;
                    case CharID.HAN_BING:
                        hpLevel = profile.HPLevel_hanbing++;
                        break;
                }
                // The profile changes come first, so SaveAll writes the raised level and the spent
                // currency.
                ctx.OnUpgraded();
                ctx.SaveAll();
                GameAnalytics.NewDesignEvent($"FinishBarrierUpgrade{hpCard.type.ToString()}");

            };
        }

        UpgradeCardInfo dmgCard = new UpgradeCardInfo
        {
            name = "Ball Damage",
            level = dmgLevel,
        };
        dmgCard.isMax = isDmgMax;
        dmgCard.type = type;
        // The shown damage is per-bullet damage times bullet count, so 10 damage with 3 bullets
        // shows 30.
        dmgCard.value = info.GetBulletDamage(dmgLevel) * info.GetBulletAmount(dmgLevel);
        dmgCard.valueStr = $"{dmgCard.name}{dmgCard.value}";
        dmgCard.goldCost = ammoInfo.goldCost;
        dmgCard.goldPossessed = profile.Gold;
        dmgCard.stoneCost = ammoInfo.magicStoneCost;
        dmgCard.stonePossessed = profile.dmgStone;
        // Uses the same enabling rule as the HP card, checked against damage stones.
        if (profile.dmgStone >= dmgCard.stoneCost && !isDmgMax)
        {
            dmgCard.isEnable = true;
            dmgCard.onUpgrade = () => {
                profile.Gold -= dmgCard.goldCost;
                AdjustEvent adEvent = new AdjustEvent("g25yib");
                Adjust.trackEvent(adEvent);
                profile.dmgStone -= dmgCard.stoneCost;
                switch (dmgCard.type)
                {
                    case CharID.AO_SHU:
                        hpLevel = profile.bulletLevel_aoshu++;
                        break;
                    case CharID.HUO_YAN:
                        hpLevel = profile.bulletLevel_huoyan++;
                        break;
                    case CharID.LEI_DIAN:
                        hpLevel = profile.bulletLevel_leidian++;
                        break;
                    case CharID.HAN_BING:
                        hpLevel = profile.bulletLevel_hanbing++;
                        break;
                }
                ctx.OnUpgraded();
                ctx.SaveAll();
                GameAnalytics.NewDesignEvent($"FnishBallUpgrade{dmgCard.type.ToString()}");

            };
        }

        UpgradeCardInfo effectCard = new UpgradeCardInfo
        {
            name = "Special Effect",
            level = effectLevel
        };
        effectCard.isMax = isEffectMax;
        effectCard.type = type;
        // Shows the effect trigger rate at the clamped level.
        effectCard.value = info.GetTriggerRateofLevel(effectLevel);
        effectCard.valueStr = $"{effectCard.name}{effectCard.value}";
        effectCard.goldCost = effectInfo.goldCost;
        effectCard.goldPossessed = profile.Gold;
        effectCard.stoneCost = effectInfo.magicStoneCost;
        effectCard.stonePossessed = profile.effectStone;
        // Uses the same enabling rule, checked against effect stones.
        if (profile.effectStone >= effectCard.stoneCost && !isEffectMax)
        {
            effectCard.isEnable = true;
            effectCard.onUpgrade = () => {
                profile.Gold -= effectCard.goldCost;
                AdjustEvent adEvent = new AdjustEvent("g25yib");
                Adjust.trackEvent(adEvent);
                profile.effectStone -= effectCard.stoneCost;
                switch (effectCard.type)
                {
                    case CharID.AO_SHU:
                        hpLevel = profile.EffectLevel_aoshu++;
                        break;
                    case CharID.HUO_YAN:
                        hpLevel = profile.EffectLevel_huoyan++;
                        break;
                    case CharID.LEI_DIAN:
                        hpLevel = profile.EffectLevel_leidian++;
                        break;
                    case CharID.HAN_BING:
                        hpLevel = profile.EffectLevel_hanbing++;
                        break;
                }
                ctx.OnUpgraded();
                ctx.SaveAll();
                GameAnalytics.NewDesignEvent($"FnishMagicUpgrade{effectCard.type.ToString()}");

            };
        }


        // The returned order is damage, HP, effect, which differs from the order the cards are
        // built.
        List<UpgradeCardInfo> cards = new List<UpgradeCardInfo>();
        cards.Add(dmgCard);
        cards.Add(hpCard);
        cards.Add(effectCard);
        return cards;
    }
}

/// <summary>
/// Holds text fields and an Upgrade action for a detail panel; nothing in this code fills them.
/// </summary>
public class UpgradePanelDetail
{
    public string title;
    public string level;
    public string description;
    public List<UpgradeEffectItem> items;
    public string stone;
    public string gold;
    public bool canUpgrade;
    public Action Upgrade;
}

public class UpgradeEffectList
{
    /// <summary>
    /// Returns a one-item list whose entry is always of type LEVEL.
    /// </summary>
    public static List<UpgradeEffectItem> GetEffectList(int curlv)
    {
        var list = new List<UpgradeEffectItem>();
        // Current and next level as text, e.g. level 2 gives "2" and "3".
        UpgradeEffectItem itm = new UpgradeEffectItem(UpgradeType.LEVEL, curlv + string.Empty, $"{curlv + 1}");
        list.Add(itm);
        return list;
    }
}

public enum UpgradeType
{
    HP,ICE_DAMAGE,ICE_AMOUNT,ICE_SPEED,ICE_TRIGGER_RATE,LEVEL
}
/// <summary>
/// Pairs a stat type with its current and next values as display strings.
/// </summary>
public class UpgradeEffectItem
{
    public UpgradeType type;
    public string current;
    public string next;
    public UpgradeEffectItem(UpgradeType t, string c, string n)
    {
        type = t;
        current = c;
        next = n;
    }
}
