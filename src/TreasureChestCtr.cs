using UnityEngine;

/// <summary>
/// 宝箱怪掉落
/// </summary>
public class TreasureChestCtr : MonoBehaviour
{
    public int coinAdd;
    public int diamondAdd;
}
