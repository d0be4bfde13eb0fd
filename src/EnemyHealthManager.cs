/*
 * Computes enemy hit points as BaseHp times a rate for each enemy ID, rounded to an int.
 */
using UnityEngine;

public class EnemyHealthManager
{
    public static int BaseHp = 20;

    /// <summary>
    /// Rates are indexed by enemy ID 0 to 14; an ID outside that range throws
    /// IndexOutOfRangeException.
    /// </summary>
    static float[] EnemysHpRate = new float[] { 1, //ID0：小妖精
                                                2, //ID1：小精灵
                                                2.5f, //ID2：石头人
                                                3, //ID3：花妖
                                                2, //ID4：树妖
                                                3, //ID5：女巫
                                                1.5f, //ID6：蜜蜂
                                                2, //ID7：黄蜂
                                                2.5f, //ID8：锯蜂
                                                3, //ID9：毒蜂
                                                1.5f, //ID10：蝙蝠
                                                4, //ID11：石鸟
                                                3, //ID12：雪人
                                                3, //ID13：雪橇人
                                                10, //ID14：BOSS
        };

    public static int GetEnemyHp(int ID)
    {
        // E.g. ID 2 gives 20 × 2.5 = 50 and ID 14 gives 200; changing BaseHp scales every enemy.
        return Mathf.RoundToInt(BaseHp * EnemysHpRate[ID]);
    }
}
