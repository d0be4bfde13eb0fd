/*
 * A unit that casts its MobSkill as its attack. CheckAttackCondition is a cooldown counter, not a
 * position test: each call increments it and returns true once it exceeds coolDown, then resets to
 * zero. With coolDown 1, calls return false, true, false, true. Attack is skipped under TRA;
 * otherwise it casts at its own position and plays skillSound.
 */
using UnityEngine;

/// <summary>
/// cast skill 放技能单元
/// </summary>
public class MagicianUnit : BaseUnit
{



    /// <summary>
    /// 技能覆盖的范围
    /// </summary>
    [Tooltip("技能覆盖的范围")]
    public float AiblityRadius = 3;
    /// <summary>
    /// 技能同时对几个目标
    /// </summary>
    [Tooltip("技能同时对几个目标")]
    public int targetNum = 1;
    /// <summary>
    /// 每隔几回合放一次技能
    /// </summary>
    [Tooltip("每隔几回合放一次技能")]
    public int coolDown = 1;
    private int currentCoolDown;

    public MobSkill skillScript;

    public AudioClip skillSound;

    public override void Init()
    {

        base.Init();

    }

    private void Start()
    {
        // Runs the base setup first, then binds the MobSkill on this object and sets its owner.
        base.Start();
        skillScript = this.GetComponent<MobSkill>();
        skillScript.owner = this;
    }

    public override void Attack()
    {

        if (buffMgr.IsBuffExist(BuffTemplate.BuffType.TRA))
        {
            return;
        }
        tryAttack();

        skillScript.Cast(this.transform.position);

        SoundManager.instance.PlayAt(transform.position, skillSound);
    }

    public override bool CheckAttackCondition()
    {
        if (++currentCoolDown > coolDown)
        {
            currentCoolDown = 0;
            return true;
        }
        return false;
    }
}
