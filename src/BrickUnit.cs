/*
 * A breakable brick that reacts to hits without losing hp. Both takeDamage overrides only play the
 * hit effect, sound and animation, so currenthp, combo and die stay untouched. It accepts no
 * buffs, shows no attack warning, and hides its HP bar right after the base setup.
 */
using UnityEngine;

/// <summary>
/// 碎砖块专用控制
/// </summary>
public class BrickUnit : BaseUnit
{
    public override void AddBuff(BuffEntity buf)
    {
    }

    public override void ShowAttackWarning()
    {
    }

    public override void HideAttackWarning()
    {
    }

    protected override void initHpBar()
    {
        base.initHpBar();
        // Runs after base.initHpBar, so the bar already holds maxHp and currenthp while hidden.
        hpbar.gameObject.SetActive(false);
    }

    public override void takeDamage(string skillname, int ballDamage, Vector2 hitPoint, bool isBlock)
    {
        if (hitPoint == Vector2.zero)
        {
            hitPoint = transform.position;
        }
        HitEffectManager.instance.PlayHitEffect(hitPoint);
        SoundManager.instance.PlayHit(this);

        if (skillname == "arcane")
        {
            tryArcaneHit();
        }
        else if (skillname == "fire")
        {
            tryFireHit();
        }
        else
        {
            tryHit();
        }

    }


    public override void takeDamage(int ballDamage, Vector2 hitPoint, bool isBlock)
    {
        if (hitPoint == Vector2.zero)
        {
            hitPoint = transform.position;
        }
        HitEffectManager.instance.PlayHitEffect(hitPoint);
        SoundManager.instance.PlayHit(this);
        tryHit();
    }




}
