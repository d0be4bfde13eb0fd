/*
 * Lucky potion slot built on PharmacyCtr. getState maps the unlock value 0 to Locked, 1 to Unlock
 * and anything else to None. SetValue loads the bonus and the count, and Choose and recoverState
 * keep clickTimes and the equipped potion in step.
 */
using UnityEngine;

/// <summary>
/// Lucky potion slot; clicking it toggles the potion between equipped and unequipped.
/// </summary>
public class YellowPharmacyCtr : PharmacyCtr
{
    // -1 means unequipped, 1 equipped; Choose flips the sign.
    private int clickTimes = -1;

    public override void Buy()
    {
        Debug.Log("购买黄色药剂");
        pharmacyManager.OpenBuyPharmacyEntry(0);
    }

    public override PharmacyState getState()
    {
        switch (getCombatItems().IsLuckyPotionUnlocked)
        {
            case 0:
                return PharmacyState.Locked;
            case 1:
                return PharmacyState.Unlock;
            default:
                return PharmacyState.None;
        }
    }

    public override void SetValue(int gift = 0)
    {
        add_bonus = getCombatItems().luckyPotionSetting.effect;
        // A nonzero gift shows only the gift as remaining: a gift of 3 with 5 stored shows 3 and
        // stores 8. A gift of 0 shows the stored count.
        remaining = gift != 0 ? gift : getCombatItems().LuckyPotionAmount;
        if (gift != 0) getCombatItems().LuckyPotionAmount += gift;
    }

    public override void Choose()
    {
        base.Choose();
        clickTimes *= -1;
        // After the flip, 1 means just equipped and the bubble hides; otherwise recoverState
        // unequips the potion and the bubble shows again.
        if (clickTimes == 1)
        {
            getCombatItems().EquipLuckyPotion();
            controlUnits.bubble.gameObject.SetActive(false);
        }
        else
        {
            recoverState();
            controlUnits.bubble.gameObject.SetActive(true);
        }
    }

    public override void recoverState()
    {
        base.recoverState();
        // Resetting here means the next Choose always equips after any reset.
        clickTimes = -1;
        getCombatItems().UnEquipLuckyPotion();
    }

    public override void SetDataDisPlay()
    {
        base.SetDataDisPlay();
        // The bonus is shown as a percent: an effect of 10 gives "+10%".
        controlUnits.bonus.text = "+" + add_bonus + "%";
    }
}
