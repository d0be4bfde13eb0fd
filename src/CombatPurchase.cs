/*
 * Decides whether a battle top-up of the overload ball or the spell can be bought and, after a
 * purchase, takes diamonds, adds one use, saves and refreshes the hero's counter and button. The
 * availability checks are meant to pass before the completion methods run, because those do no
 * checks of their own.
 */
using System;

/// <summary>
/// 战斗中用钻石购买灵弹与法术次数：已解锁且次数用完时可买
/// </summary>
[Serializable]
public class CombatPurchase
{
    public int gzPrice = 10;
    public int spellPrice = 10;

    public bool IsGZPurchaseAvailable()
    {
        GameContext ctx = GameContext.Instance;
        // Available only on levels strictly past the unlock level (past 3 with GameContext's field
        // default) and when the uses are at zero or below.
        return ctx.GetUserProfiles().curLevelIndex > ctx.UnlockMagicSkillLevel && ctx.GetUserProfiles().guoZaiAmount <= 0;
    }

    public bool IsSpellPurchaseAvailable()
    {
        GameContext ctx = GameContext.Instance;
        // Same rule with the spell unlock level, 10 by its field default.
        return ctx.GetUserProfiles().curLevelIndex > ctx.UnlockSpellLevel && ctx.GetUserProfiles().skillAmount <= 0;
    }

    public void OnPurchaseGZComplete()
    {
        UserProfiles profiles = GameContext.Instance.GetUserProfiles();
        profiles.Diamond -= gzPrice;
        profiles.guoZaiAmount++;
        GameContext.Instance.SaveUserProfiles();
        HeroController.instance.SetGZUseLeftText(profiles.guoZaiAmount);
        NewGuoZaiBtn.Instance.CheckBlack();
    }

    public void OnPurchaseSpellComplete()
    {
        UserProfiles profiles = GameContext.Instance.GetUserProfiles();
        profiles.Diamond -= spellPrice;
        profiles.skillAmount++;
        GameContext.Instance.SaveUserProfiles();
        HeroController.instance.SetSpellUseLeftText(profiles.skillAmount);
        SkillButtonPointerDownTrigger.Instance.CheckBlack();
    }
}
