/*
 * A boss that charges. Once its world y falls below -chargeRange it counts as in attack range.
 * Attack then plays the attack clip and a sound, raises its sorting order, and moves it down
 * chargeSpeed every frame with no end. After that, moveForward steps are ignored. A TRA buff
 * blocks the attack, and reaching the end still uses the boss attackY.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 冲锋技能
/// </summary>
public class ChargeBossUnit : BaseBossUnit
{
    /// <summary>
    /// 开始冲锋的距离
    /// </summary>
    [Tooltip("开始冲锋的距离")]
    public float chargeRange;
    /// <summary>
    /// 速度
    /// </summary>
    [Tooltip("速度")]
    public float chargeSpeed;
    public AudioClip chargeSound;


    private bool isCharge;
    public override void moveForward()
    {
        if (isCharge) {
        
            return;
        }
        base.moveForward();
    }

    public override void Attack()
    {
        if (buffMgr.IsBuffExist(BuffTemplate.BuffType.TRA)) {
            return;
        }
        tryAttack();
        Charge();
    }
    /// <summary>
    /// 检查是否进入攻击状态
    /// </summary>
    public override bool CheckAttackCondition()
    {
        // Example: with chargeRange 4 this is true below y = -4 in world space, while the base
        // check uses local y.
        return transform.position.y < -chargeRange;
    }

    public override bool PreCheckAttackCondition()
    {
        return CheckAttackCondition();
    }

    void Charge()
    {
        SoundManager.instance.PlayAt(transform.position, chargeSound);

        this.animationController.GetComponent<MeshRenderer>().sortingOrder = (int)(SortingLayerIndex.Mobs + 2);
        //只执行下移动
        StartCoroutine(_charge());
        isCharge = true;
    }

    IEnumerator _charge()
    {
        while (true)
        {
            this.transform.position += new Vector3(0, -chargeSpeed, 0);

            yield return null;
        }
    }

}
