/*
 * Per-character data asset: base stats, prefabs, and three five-step upgrade tables whose entries
 * pair a gain with gold and magic-stone costs. GetHP and GetBulletDamage add the gains of the
 * first level entries to the base value. GetTriggerRateofLevel instead reads a single entry's rate
 * without summing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "角色信息模板表")]
public class CharInfoTemplate : ScriptableObject {

    public CharID charID;
    public string charName = "char";
    public int unlockLevel;
    public int unlockStar = 30;
    public int purchasePrice;
    public int initMaxHP = 10;
    public int ballAmount = 6;
    public int ballDamage = 4;

    public GameObject bulletSkillPrefab;
    public GameObject skillPrefab;
    public BuffTemplate skillBuffTemplate;

    /// <summary>
    /// These initializers only seed new assets; a saved asset may hold a different table.
    /// </summary>
    public HPIncreItem[] hpUpgradeTable = new HPIncreItem[5]
    {
        new HPIncreItem(){hp = 1, goldCost= 500, magicStoneCost = 10},
        new HPIncreItem(){hp = 1, goldCost= 800, magicStoneCost = 20},
        new HPIncreItem(){hp = 1, goldCost= 1200, magicStoneCost = 40},
        new HPIncreItem(){hp = 1, goldCost= 1500, magicStoneCost = 80},
        new HPIncreItem(){hp = 1, goldCost= 2000, magicStoneCost = 120} 
    };

    public BulletUpgradeItem[] ballUpgradeTable = new BulletUpgradeItem[5]
    {
        new BulletUpgradeItem{ damage = 1, goldCost = 500, magicStoneCost =10},
        new BulletUpgradeItem{ damage = 1, goldCost = 800, magicStoneCost =20},
        new BulletUpgradeItem{ damage = 1, goldCost = 1200, magicStoneCost =40} ,
        new BulletUpgradeItem{ damage = 1, goldCost = 1500, magicStoneCost =80},
        new BulletUpgradeItem{ damage = 1, goldCost = 2000, magicStoneCost =120}
    };

    public EffectUpgradeItem[] effectUpgradeTable = new EffectUpgradeItem[5]
    {
        new EffectUpgradeItem{ rate = 5, goldCost = 800, magicStoneCost =10},
        new EffectUpgradeItem{ rate = 7, goldCost = 1200, magicStoneCost =20},
        new EffectUpgradeItem{ rate =9, goldCost = 1500, magicStoneCost =40} ,
        new EffectUpgradeItem{ rate = 12, goldCost = 2000, magicStoneCost =80},
        new EffectUpgradeItem{ rate = 15, goldCost = 3000, magicStoneCost =120}
    };

    public int GetUnlockLevel()
    {
        return unlockLevel;
    }

    public int GetUnlockStar()
    {
        return unlockStar;
    }

    public int GetHP(int level)
    {
        // Level 0 returns the base. Higher levels sum entries 0 to level - 1, so the level cannot
        // exceed the table length.
        if (level == 0)
        {
            return initMaxHP;
        }
        int sumHp = 0;
        for(int i=0;i<level;i++)
        {
            sumHp += hpUpgradeTable[i].hp;
        }

        // With the default table each step adds 1, so level 3 gives 10 + 3 = 13.
        return initMaxHP + sumHp;
    }

    public int GetBulletDamage(int level)
    {
        if (level == 0)
        {
            return ballDamage;
        }
        int sumDamage = 0;
        for (int i = 0; i < level; i++)
        {
            sumDamage += ballUpgradeTable[i].damage;
        }
        // Default example: level 2 gives 4 + 1 + 1 = 6.
        return sumDamage + ballDamage;
    }

    public int GetBulletAmount(int level)
    {
        // The level is ignored; every level returns ballAmount.
        return ballAmount;
    }

    public int GetTriggerRateofLevel(int level)
    {
        // Level 0 gives a rate of 1, and level n gives the nth entry: level 3 gives 9 and level 5
        // gives 15. Rates do not accumulate.
        if (level == 0) return 1;
        return effectUpgradeTable[level - 1].rate;
    }



}

/// <summary>
/// Serializable so the upgrade rows show and save in the Inspector.
/// </summary>
[System.Serializable]
public class HPIncreItem
{
    public int hp;
    public int goldCost;
    public int magicStoneCost;
}

[System.Serializable]
public class BulletUpgradeItem
{
    public int damage;
    public int goldCost;
    public int magicStoneCost;
}


[System.Serializable]
public class EffectUpgradeItem
{
    public int rate;
    public int goldCost;
    public int magicStoneCost;
}
