/*
 * Drives the green potion slot in the pharmacy, reading its lock state, effect and stock from the
 * combat item manager that getCombatItems returns. Choose alternates between equipping and
 * unequipping the magic potion, and recoverState puts the slot back to its unequipped state.
 */
using UnityEngine;
using UnityEngine.UI;

public class GreenPharmacy : PharmacyCtr
{
    /// <summary>
    /// Starts at -1, so the first Choose flips it to 1 and equips; each later Choose flips the
    /// sign, so odd clicks equip and even clicks unequip.
    /// </summary>
    private int clickTimes = -1;

    public GreenPharmacy()
    {

    }
   

    public override void Buy()
    {
        Debug.Log("购买绿色药剂");
        pharmacyManager.OpenBuyPharmacyEntry(2);
    }

    public override PharmacyState getState()
    {
        CombatItemManager items = getCombatItems();

        switch (items.IsMagicPotionUnlocked)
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
        add_bonus = getCombatItems().magicPotionSetting.effect;
        // A nonzero gift is shown as the remaining count and also added to the stored amount; with
        // gift 0 the stored amount is shown unchanged.
        remaining = gift != 0 ? gift : getCombatItems().MagicPotionAmount;
        if (gift != 0) getCombatItems().MagicPotionAmount += gift;
    }

    /// <summary>
    /// 药剂被点击
    /// </summary>
    public override void Choose()
    {
        base.Choose();

        clickTimes = clickTimes * -1;
        if (clickTimes == 1)
        {
            this.getCombatItems().EquipMagicPotion();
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
        clickTimes = -1;
        this.getCombatItems().UnEquipMagicPotion();
    }

    public override void SetDataDisPlay()
    {
        base.SetDataDisPlay();
        controlUnits.bonus.text = "+" + add_bonus;
    }
}
