/*
 * Coordinates the potion slots. It forwards buy and description requests to the skill panel,
 * starts a slot's unlock animation, and offers editor context-menu actions that each spend one
 * potion and refresh every slot.
 */
using UnityEngine;

public class PharmacyManager : MonoBehaviour {

    public PharmacyCtr[] pharmacyCtr;
    public SelectSkillPanel skillPanel;

    internal void OpenBuyPharmacyEntry(int id)
    {
        skillPanel.OpenBuyPharmacyEntry(id);
    }

    internal void playUnlock(int id)
    {
        // The id is used directly as an array index, so the slot order in the array must match the
        // slot IDs.
        pharmacyCtr[id].playUnlock();
    }

    internal void openProDesc(int id)
    {
        skillPanel.autoOpenProDesc(id);
    }

    [ContextMenu("扣除幸运1")]
    public void DeductYellow()
    {
        // The count is stored on the shared CombatItemManager, reached through slot 0;
        // afterPurchase then runs on every PharmacyCtr in the scene, not only on the array
        // entries.
        pharmacyCtr[0].getCombatItems().LuckyPotionAmount -= 1;
        PharmacyCtr[] sceneSlots = GameUITool.FindObjectsInScene<PharmacyCtr>();
        foreach (var slot in sceneSlots)
        {
            slot.afterPurchase();
        }
    }

    [ContextMenu("扣除攻击1")]
    public void DeductRed()
    {
        pharmacyCtr[0].getCombatItems().DamagePotionAmount -= 1;
        PharmacyCtr[] sceneSlots = GameUITool.FindObjectsInScene<PharmacyCtr>();
        foreach (var slot in sceneSlots)
        {
            slot.afterPurchase();
        }
    }

    [ContextMenu("扣除魔力1")]
    public void DeductGreen()
    {
        pharmacyCtr[0].getCombatItems().MagicPotionAmount -= 1;
        PharmacyCtr[] sceneSlots = GameUITool.FindObjectsInScene<PharmacyCtr>();
        foreach (var slot in sceneSlots)
        {
            slot.afterPurchase();
        }
    }

    public void RefreshPharmacyNum()
    {
        foreach (var pharmacy in pharmacyCtr)
        {
            // InitState keeps each slot's current state and passes gift 0, so it only re-reads the
            // values and redraws.
            pharmacy.InitState();
        }
    }
}
