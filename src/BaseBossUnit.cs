/*
 * Boss units reach the end at their own attackY height, not at the base attack line.
 */
using UnityEngine;

/// <summary>
/// 基础BOSS
/// </summary>
public class BaseBossUnit : BaseUnit
{
    public float attackY = -5.5f;

    internal override bool IsReachEnd()
    {
        if(transform.localPosition.y <= attackY)
        {
            return true;
        }
        return false;
    }
    

}
