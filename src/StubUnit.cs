/*
 * Moves a grid placeholder down one step of 0.9 × the manager's mob scale × speed multiplier, and
 * reports whether it has reached local y -6.
 */
using UnityEngine;

/// <summary>
/// 空格占位：和怪物一起前进，能力可以在这里生成怪物
/// </summary>
public class StubUnit : MonoBehaviour
{
    /// <summary>
    /// 前进一格，返回是否到了怪物的攻击线
    /// </summary>
    public bool moveForward()
    {
        transform.localPosition -= new Vector3(0, 0.9f * TestGameManager.instance.globalMobScale * TestGameManager.instance.mobSpeedMultiply, 0);
        return transform.localPosition.y <= -6;
    }
}
