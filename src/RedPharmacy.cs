/*
 * Potion slot for the damage potion. It reports its locked state from the combat manager's unlock
 * int, loads its bonus and stock, and switches equipping on and off on alternate Choose calls.
 */
using UnityEngine;

public class RedPharmacy : PharmacyCtr
{

    /// <summary>
    /// Sign flag: -1 means not equipped and 1 means equipped. Choose flips it by multiplying by -1.
    /// </summary>
    private int clickTimes;

    public RedPharmacy()
    {
        clickTimes = -1;
    }

    override
  public void Buy()
    {
        Debug.Log("购买红色药剂");
        pharmacyManager.OpenBuyPharmacyEntry(1);
    }

    public override PharmacyState getState()
    {
        // 0 maps to Locked and 1 to Unlock; any other value, such as 2, yields None.
        switch (getCombatItems().IsDamagePotionUnlocked)
        {
            case 0:
                return PharmacyState.Locked;
            case 1:
                return PharmacyState.Unlock;
            default:
                return PharmacyState.None;
        }
    }

    override
  public void SetValue(int gift = 0)
    {
        add_bonus = getCombatItems().damagePotionSetting.effect;
        // A non-zero gift shows only the gift as the remaining count and adds it to the stored
        // stock. For example, stock 3 with gift 2 displays 2 and leaves 5. With gift 0 the stock
        // is shown unchanged.
        if (gift != 0)
        {
            remaining = gift;
        }
        else
        {
            remaining = getCombatItems().DamagePotionAmount;
        }

        if (gift != 0)
        {
            getCombatItems().DamagePotionAmount += gift;
        }
    }

    public override void Choose()
    {
        base.Choose();
        clickTimes *= -1;
        // First click: -1 becomes 1, so the potion is equipped and the bubble hidden. Second click
        // returns to -1 and unequips through recoverState.
        if (clickTimes == 1)
        {
            getCombatItems().EquipDamagePotion();
            controlUnits.bubble.gameObject.SetActive(false);
        }
        else
        {
            recoverState();
            controlUnits.bubble.gameObject.SetActive(true);
        }
    }


    override
   public void recoverState()
    {
        base.recoverState();
        clickTimes = -1;
        getCombatItems().UnEquipDamagePotion();
    }

    override
   public void SetDataDisPlay()
    {
        base.SetDataDisPlay();
        controlUnits.bonus.text = "+" + add_bonus.ToString();
    }
}
