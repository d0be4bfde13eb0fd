/*
 * Shows a monster health bar by writing current divided by maximum into the fill whenever either
 * value is set.
 */
using UnityEngine;

/// <summary>
/// 怪物血条
/// </summary>
public class HPBar : MonoBehaviour
{
    public HpController fill;

    int maxValue = 1;
    int currentValue;

    public int MaxValue
    {
        get { return maxValue; }
        set { maxValue = value; Refresh(); }
    }

    public int CurrentValue
    {
        get { return currentValue; }
        set { currentValue = value; Refresh(); }
    }

    void Refresh()
    {
        // The float cast matters: 4 of 10 gives 0.4, not the integer result 0.
        fill.FillAmout = (float)currentValue / maxValue;
    }
}
