/*
 * Turns a finished combo into an in-battle upgrade. The combo count sets a level, and
 * ExecuteUpgrade picks one upgrade type at random, skipping any whose running total has hit its
 * cap. Each upgrade reads its increment from its array at level-1, adds it to a running total and
 * stores a deferred applyUpgrade closure on comboRewardCtrl. It then shows the reward panel. A
 * later upgrade replaces any closure that has not yet run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

public class BattleUpgrade : MonoBehaviour
{
    public ComboRewardCtrl comboRewardCtrl;
    public PotionEffectCtrl potionEffectCtrl;
    public int[] bulletAmountIncr;
    public int[] bulletDamageIncr;
    public int[] hpIncr;
    public int[] GZUseLimit;
    public int[] SpellUseLimit;
    public float[] crtDamageRate;
    public float currentCrtRate;


    public static BattleUpgrade Instance;

    private int levelMax;

    int accHp;
    int accAmount;
    int accDmg;
    float accCrt;

    public const int MaxHpBonus = 100;
    public const int MaxAmountBonus = 15;
    public const int MaxDmgBonus = 24;
    public const float maxCrtBonus = 100;

    [HideInInspector]
    public bool isHealing;

    private void Awake()
    {
        // The first instance becomes Instance, but every instance still computes its own levelMax.
        if (Instance == null)
        {
            Instance = this;
        }
        int hpLen = hpIncr.Length;
        int amountLen = bulletAmountIncr.Length;
        int damageLen = bulletDamageIncr.Length;
        int criticalLen = crtDamageRate.Length;
        // levelMax is the shortest of these four arrays, so each level-1 index stays within all of
        // them.
        levelMax = Mathf.Min(hpLen, amountLen, damageLen, criticalLen);
    }

    public void OnComboComplete(int combo)
    {
        GameContext.Instance.OnComboFinished(combo);
        int upLevel = GetUpgradeLevel(combo);
        UpgradeInBattle(upLevel);
    }

    private int GetUpgradeLevel(int combo)
    {
        int level = 0;

        int bonusStartCombo = GameContext.Instance.bonusStartCombo;
        int bonusLevelUpCombo = GameContext.Instance.bonusLevelUpCombo;

        if (combo < bonusStartCombo)
        {
            level = 0;
        }
        else
        {
            // bonusLevelUpCombo must be positive. Example: start 5, step 3, combo 11 gives 1 + 6/3
            // = 3, while combo 4 gives 0. The result is capped at levelMax.
            level = 1 + (combo - bonusStartCombo) / bonusLevelUpCombo;
        }
        if (level > levelMax)
        {
            level = levelMax;
        }
        return level;
    }

    public void UpgradeInBattle(int upLevel)
    {
        ExecuteUpgrade(upLevel);

        // The analytics event fires on every call, including level 0 where no upgrade happens.
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ReachDoublehitlevel", upLevel);

    }
    void UpgradeGZLimit(int upLevel)
    {
        // A zero entry means this level grants nothing, so no panel is shown.
        int increment = GZUseLimit[upLevel - 1];
        if (increment == 0)
        {
            return;
        }
        comboRewardCtrl.applyUpgrade = () =>
        {
            BulletsManager.instance.curSkill.useLeft += increment;

            HeroController.instance.SetGZUseLeftText(
                BulletsManager.instance.curSkill.useLeft);
        };
        comboRewardCtrl.SetGZReward(increment);
        comboRewardCtrl.Show();
    }

    void UpgradeSpellLimit(int upLevel)
    {
        int increment = SpellUseLimit[upLevel - 1];
        if (increment == 0)
        {
            return;
        }
        comboRewardCtrl.applyUpgrade = () =>
        {
            SkillMgr.instance.curSkillScript.useLeft += increment;

            HeroController.instance.SetSpellUseLeftText(
                SkillMgr.instance.curSkillScript.useLeft);
        };
        comboRewardCtrl.SetSpellReward(increment);
        comboRewardCtrl.Show();
    }

    void UpgradeAmmo(int level)
    {
        if (level == 0)
        {
            return;
        }

        int increment = bulletAmountIncr[level - 1];

        // Applying only installs a one-shot hook. The bullet lists grow when BulletsManager
        // invokes it, and the hook clears itself.
        comboRewardCtrl.applyUpgrade = delegate ()
        {

            BulletsManager.instance.OnUpgradeBulletAmount = () =>
                {


                    BulletSkill skill =
                        BulletsManager.instance.curSkill;

                    skill.ResizeBulletList(skill.normalBullets.Count +
                                               increment);
                    skill.ResizeSuperBulletList(skill.superBullets.Count +
                                               increment);

                    BulletsManager.instance.OnUpgradeBulletAmount = null;



                };
        };

        // Totals grow when a reward is offered, not when its closure runs.
        accAmount += increment;
        comboRewardCtrl.SetBallReward(increment);
        comboRewardCtrl.Show();
    }

    void UpgradeDmg(int level)
    {
        if (level == 0)
        {
            return;
        }
        int increment = bulletDamageIncr[level - 1];

        BulletSkill skill = BulletsManager.instance.curSkill;

        // The compound assignment raises the first normal bullet right away and captures the
        // result. Example: damage 10 plus 2 makes every normal bullet 12 and every super bullet 24
        // once applied.
        int normalDMG = skill.normalBullets[0].damage += increment;

        comboRewardCtrl.applyUpgrade = () =>
        {

            for (var i = 0; i < skill.normalBullets.Count; i++)
            {
                skill.normalBullets[i].damage = normalDMG;
            }
            for (var i = 0; i < skill.superBullets.Count; i++)
            {
                skill.superBullets[i].damage = normalDMG * 2;
            }
        };
        accDmg += increment;
        comboRewardCtrl.SetAtkReward(increment);
        comboRewardCtrl.Show();
    }

    void UpgradeCrt(int level)
    {
        if (level == 0)
        {
            return;
        }
        float increment = crtDamageRate[level - 1];

        comboRewardCtrl.applyUpgrade = () =>
        {
            // The crit rate rises only when applied, while accCrt below counts the offer.
            currentCrtRate += increment;

        };
        accCrt += increment;

        comboRewardCtrl.SetCrtReward(increment);
        comboRewardCtrl.Show();

    }

    void UpgradeHp(int level)
    {
        // isHealing stays true until the applyUpgrade closure has run the heal.
        isHealing = true;
        if (level == 0)
        {
            return;
        }

        int increment = hpIncr[level - 1];

        comboRewardCtrl.applyUpgrade = () =>
        {

            HeroController.instance.GetHeal(increment);
            isHealing = false;
        };
        accHp += increment;
        comboRewardCtrl.SetHPReward(increment);
        comboRewardCtrl.Show();
    }

    void ExecuteUpgrade(int upLevel)
    {
        if (upLevel == 0)
        {
            return;
        }

        if (accDmg < MaxDmgBonus)
        {
            // The integer Random.Range(0, 10) returns 0–9, so while under the cap, damage is
            // chosen 1 time in 10, skipping the other upgrades.
            if (Random.Range(0, 10) == 1)
            {
                UpgradeDmg(upLevel);
                return;
            }
        }
        List< Action<int> > upgrades =
            new List<Action<int> >();

        if (accAmount < MaxAmountBonus)
        {
            upgrades.Add(UpgradeAmmo);
        }

        if (accCrt < maxCrtBonus)
        {
            upgrades.Add(UpgradeCrt);
        }

        if (accHp < MaxHpBonus)
        {
            upgrades.Add(UpgradeHp);
        }

        // The pick is uniform among the upgrades still under their caps.
        int pick = Random.Range(0, upgrades.Count);

        upgrades[pick](upLevel);
    }

}
