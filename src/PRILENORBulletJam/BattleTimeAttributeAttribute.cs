using System;

namespace PRILENORBulletJam
{
    /// <summary>
    /// 用于检查哪些属性关系到战斗
    /// </summary>
    public class BattleTimeAttributeAttribute : Attribute
    {
    }
}
