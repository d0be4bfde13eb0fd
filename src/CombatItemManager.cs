/*
 * Keeps three potion kinds, lucky, damage and magic, for combat. Owned counts and unlock flags are
 * stored in PlayerPrefs through the int properties, so they last across sessions. The equipped
 * flags are plain fields, cleared by UnEquipPotions. The NeedDisplay checks compare the profile's
 * current level index with each setting's unlockLevel, and turn false once the matching OnDisplay
 * call stores 1. The Use methods apply the effect to the running battle, take one from the stored
 * count unless the potion is a gift, and log a GameAnalytics design event with the level index.
 * Start caches the context and profile, which the NeedDisplay and Use methods rely on.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class CombatItemManager : MonoBehaviour {
    /// <summary>
    /// Inspector-set numbers for the lucky potion; unlockLevel and effect are the fields this class
    /// reads, and effect is added to the crit rate.
    /// </summary>
    [System.Serializable]
    public class LuckyPotionSetting
    {
        public int unlockLevel = 2;
        public int price = 30;
        [Tooltip("增加法球暴击率")]
        public int effect = 20;
        public int unit = 3;
    }

    [System.Serializable]
    public class DamagePotionSetting
    {
        public int unlockLevel = 2;
        public int price = 30;
        [Tooltip("增加法球伤害")]
        public int effect = 2;
        public int unit = 3;
    }

    [System.Serializable]
    public class MagicPotionSetting
    {
        public int unlockLevel = 2;
        public int price = 30;
        [Tooltip("增加法球数量")]
        public int effect = 6;
        public int unit = 3;
    }




    public LuckyPotionSetting luckyPotionSetting;
    public DamagePotionSetting damagePotionSetting;
    public MagicPotionSetting magicPotionSetting;


    GameContext ctx;
    UserProfiles profile;

    /// <summary>
    /// Stored count of lucky potions, 0 when the key has never been set.
    /// </summary>
    public int LuckyPotionAmount
    {
        get { return PlayerPrefs.GetInt("LuckyPotionAmount", 0); }
        set
        {
            PlayerPrefs.SetInt("LuckyPotionAmount", value);
        }
    }

    public int DamagePotionAmount
    {
        get { return PlayerPrefs.GetInt("DamagePotionAmount", 0); }
        set
        {
            PlayerPrefs.SetInt("DamagePotionAmount", value);
        }
    }

    public int MagicPotionAmount
    {
        get { return PlayerPrefs.GetInt("MagicPotionAmount", 0); }
        set
        {
            PlayerPrefs.SetInt("MagicPotionAmount", value);
        }
    }

    /// <summary>
    /// Stored as an int: 0 until OnDisplayLuckyPotionUnlock writes 1.
    /// </summary>
    public int IsLuckyPotionUnlocked
    {
        get { return PlayerPrefs.GetInt("IsLuckyPotionUnlocked", 0); }
        set
        {
            PlayerPrefs.SetInt("IsLuckyPotionUnlocked", value);
        }
    }

    public int IsDamagePotionUnlocked
    {
        get { return PlayerPrefs.GetInt("IsDamagePotionUnlocked", 0); }
        set
        {
            PlayerPrefs.SetInt("IsDamagePotionUnlocked", value);
        }
    }

    public int IsMagicPotionUnlocked
    {
        get { return PlayerPrefs.GetInt("IsMagicPotionUnlocked", 0); }
        set
        {
            PlayerPrefs.SetInt("IsMagicPotionUnlocked", value);
        }
    }


    /// <summary>
    /// Equipped flags are not stored, so they start false in each session.
    /// </summary>
    public bool isLuckyPotionEquiped;
    public bool isDamagePotionEquiped;
    public bool isMagicPotionEquiped;

    /// <summary>
    /// True once the level index reaches unlockLevel and the unlock has not yet been shown; e.g.
    /// with unlockLevel 2, curLevelIndex 2 and a stored flag of 0, it returns true.
    /// </summary>
    public bool NeedDisplayLuckyPotionUnlock()
    {
        return profile.curLevelIndex >= luckyPotionSetting.unlockLevel && IsLuckyPotionUnlocked == 0;
    }

    public bool NeedDisplayDamagePotionUnlock()
    {
        return profile.curLevelIndex >= damagePotionSetting.unlockLevel && IsDamagePotionUnlocked == 0;
    }

    public bool NeedDisplayMagicPotionUnlock()
    {
        return profile.curLevelIndex >= magicPotionSetting.unlockLevel && IsMagicPotionUnlocked == 0;
    }

    public void OnDisplayLuckyPotionUnlock()
    {
        IsLuckyPotionUnlocked = 1;
    }

    public void OnDisplayDamagePotionUnlock()
    {
        IsDamagePotionUnlocked = 1;
    }

    public void OnDisplayMagicPotionUnlock()
    {
        IsMagicPotionUnlocked = 1;
    }

    public void EquipLuckyPotion()
    {
        isLuckyPotionEquiped = true;
    }

    public void EquipDamagePotion()
    {
        isDamagePotionEquiped = true;
    }

    public void EquipMagicPotion()
    {
        isMagicPotionEquiped = true;
    }

    public void UseLuckyPotion(bool isGift = false)
    {

        // Adds effect straight to the battle's crit rate; e.g. 20 added to a current rate of 10
        // gives 30.
        BattleUpgrade.Instance.currentCrtRate += luckyPotionSetting.effect;

        if (!isGift) LuckyPotionAmount -= 1;

        GameAnalytics.NewDesignEvent("UseLuckyPotionInLevel" + ctx.GetUserProfiles().curGameLevelIndex);
    }

    public void UseDamagePotion(bool isGift = false)
    {
        BulletSkill skill = BulletsManager.instance.curSkill;
        // Every normal bullet gets the first normal bullet's damage plus effect, and every super
        // bullet gets twice that; e.g. damage 5 with effect 2 gives 7 and 14. This needs at least
        // one normal bullet.
        int damage = skill.normalBullets[0].damage + damagePotionSetting.effect;

        for (int i = 0; i < skill.normalBullets.Count; i++)
        {
            skill.normalBullets[i].damage = damage;
        }
        for (int i = 0; i < skill.superBullets.Count; i++)
        {
            skill.superBullets[i].damage = damage * 2;
        }

        if (!isGift) DamagePotionAmount -= 1;

        GameAnalytics.NewDesignEvent("UseDamagePotionInLevel" + ctx.GetUserProfiles().curGameLevelIndex);
    }

    public void UseMagicPotion(bool isGift = false)
    {
        BulletSkill skill = BulletsManager.instance.curSkill;
        // Both lists grow by effect; e.g. 10 normal bullets become 16 with the default effect of
        // 6.
        skill.ResizeBulletList(skill.normalBullets.Count + magicPotionSetting.effect);
        skill.ResizeSuperBulletList(skill.superBullets.Count + magicPotionSetting.effect);

        if (!isGift) MagicPotionAmount -= 1;

        GameAnalytics.NewDesignEvent("UseMagicPotionInLevel" + ctx.GetUserProfiles().curGameLevelIndex);
    }

    public void UnEquipPotions()
    {
        UnEquipLuckyPotion();
        UnEquipDamagePotion();
        UnEquipMagicPotion();
    }

    public void UnEquipLuckyPotion()
    {
        isLuckyPotionEquiped = false;
    }

    public void UnEquipDamagePotion()
    {
        isDamagePotionEquiped = false;
    }

    public void UnEquipMagicPotion()
    {
        isMagicPotionEquiped = false;
    }

    // Use this for initialization
    void Start () {
        ctx = GameContext.Instance;
        profile = ctx.GetUserProfiles();
	}
}
