/*
 * Holds a reset type string and upgrade items for a reset button's click handler.
 */
using UnityEngine;

public class ResetSkillUpgradeBtn : MonoBehaviour
{
    public string resetType;
    public UpgradeSkillItem[] controlledItems;

    public void OnResetClick()
    {
    }
}
