/*
 * After a win, the static flag is cleared at once, so the check runs once per win and shows at
 * most one new-role panel. The fire character comes first, otherwise the lightning one. A role
 * counts as new when its unlock condition holds but its slot is not yet unlocked.
 */
using UnityEngine;

/// <summary>
/// 回到选关页时提示可解锁的新角色
/// </summary>
public class UnlockNewRoleCtr : MonoBehaviour
{
    /// <summary>
    /// 刚赢下一关后回到选关页：满足解锁条件但还没拥有的角色弹出新角色面板，“去使用”跳到该角色
    /// </summary>
    public void OnChooseLevelPage()
    {
        if (!GameContext.WinGameOnTheLastOne)
        {
            return;
        }
        GameContext.WinGameOnTheLastOne = false;
        if (IsNewRole(CharID.HUO_YAN))
        {
            ShowNewRole(SpecialCreatureID.FireKing);
        }
        else if (IsNewRole(CharID.LEI_DIAN))
        {
            ShowNewRole(SpecialCreatureID.LightningKing);
        }
    }

    bool IsNewRole(CharID id)
    {
        GameContext ctx = GameContext.Instance;
        return ctx.CheckUnlockCondition(id) && !ctx.SwitchUnlockChar((int)id).isUnlocked;
    }

    void ShowNewRole(SpecialCreatureID id)
    {
        // Loads the panel prefab from Resources and parents it under the object named Canvas.
        GameObject panel = Instantiate(Resources.Load("Prefabs/GetNewRole"), GameObject.Find("Canvas").transform) as GameObject;
        panel.GetComponent<GetNewRolePanel>().DisplayNewRole((int)id);
    }
}
