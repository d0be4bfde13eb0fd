/*
 * A unit that explodes when killed, unless it holds TRA, in which case it dies normally. On death
 * it disables its box collider, plays the attack clip, counts the kill, and after explodDelay runs
 * DieAttack. DieAttack hits every other BaseUnit within radius 1 for explodeDamage after a further
 * 0.2 s, then plays the blast and removes itself. Reaching Finish blasts without hurting
 * neighbours.
 */
using UnityEngine;

/// <summary>
/// 自爆单元
/// </summary>
public class ExplodeUnit:BaseUnit
{
    public string blasteffect;
    /// <summary>
    /// 爆炸创伤
    /// </summary>
    public int explodeDamage;
    //爆炸前摇
    public float explodDelay = 0.9f;
    public float explodeDamageFactor = 1f;

    public override void die()
    {
        if (buffMgr.IsBuffExist(BuffTemplate.BuffType.TRA))
        {
            base.die();
        }
        else
        {
            if (isDead)
            {
                return;
            }
            isDead = true;
            // With the collider off, the unit gets no more trigger events and its own overlap
            // search cannot find it.
            gameObject.GetComponent<BoxCollider2D>().enabled = false;

            animationController.playAttack();
            TestGameManager.instance.currentLevelResult.AddKill(1);
            Invoke("DieAttack", explodDelay);
        }
    }

    void DieAttack()
    {
        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, 1);
        if (hits.Length != 0)
        {
            for (int i = 0; i < hits.Length; i++)
            {
                BaseUnit unit = hits[i].GetComponent<BaseUnit>();
                if (unit && unit != this)
                {
                    // The delayed damage goes through takeDamage, so shield, TRA and crits apply.
                    // A neighbouring ExplodeUnit that is killed starts its own explosion.
                    unit.takeDelayDamage(explodeDamage, 0.2f);
                }
            }
        }
        SoundManager.instance.playBombBlast(transform.position);
        HitEffectManager.instance.PlayParticleEffect(transform.position, blasteffect);
        GridManager.instance.removeEnemy(gameObject);
        Camera.main.GetComponent<CameraShakeEffect>().Trigger();
    }

    public override void BottomDie()
    {
        SoundManager.instance.playBombBlast(transform.position);
        HitEffectManager.instance.PlayParticleEffect(transform.position, blasteffect);
        GridManager.instance.removeEnemy(gameObject);
        Camera.main.GetComponent<CameraShakeEffect>().Trigger();

    }
}
