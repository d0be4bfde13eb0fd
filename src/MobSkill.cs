/*
 * Casts a monster skill from a given position. The Shoot type reuses one bullet that is created on
 * first use. The Ability type gathers nearby living units, orders them by distance and runs the
 * trigger on the closest ones, up to the owner's targetNum.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 法师怪的技能：向英雄发射子弹，或对范围内的同伴施放能力（治疗、护盾、冲锋）
/// </summary>
public class MobSkill : MonoBehaviour
{
    public enum SkillType { Shoot, Ability }

    public MagicianUnit owner;
    public SkillType type;

    public MobBulletScript bulletPrefab;
    public int bulletDamage = 1;
    public Vector2 bulletSpeed = new Vector2(0, -0.15f);
    public AbilityTrigger trigger;

    MobBulletScript bullet;

    public void Cast(Vector3 position)
    {
        if (type == SkillType.Shoot)
        {
            // The bullet is instantiated once and kept; later casts shoot the same instance again.
            if (bullet == null)
            {
                bullet = Instantiate(bulletPrefab);
                bullet.InitBullet(bulletDamage, bulletSpeed);
            }
            bullet.Shoot(position);
        }
        else
        {
            // 离施法者最近的 targetNum 个同伴
            List<BaseUnit> targets = new List<BaseUnit>();
            // Several colliders can belong to one unit; the Contains check keeps each unit once,
            // and the owner is excluded.
            foreach (Collider2D collider in Physics2D.OverlapCircleAll(position, owner.AiblityRadius))
            {
                BaseUnit unit = collider.GetComponent<BaseUnit>();
                if (unit != null && unit != owner && !unit.IsDead() && !targets.Contains(unit))
                {
                    targets.Add(unit);
                }
            }
            targets.Sort((a, b) => Vector3.Distance(a.transform.position, position).CompareTo(Vector3.Distance(b.transform.position, position)));
            // With targetNum 2 and five units found, only the two nearest get the trigger; if
            // fewer are found, all of them do.
            for (int i = 0; i < targets.Count && i < owner.targetNum; i++)
            {
                trigger.ExecuteTrigger(targets[i]);
            }
        }
    }
}
