/// <summary>
/// Holds a unit's buffs in a fixed array of len slots, set when it is built. AddBuff puts a buff in
/// the first empty slot, records that slot in buf.Index and calls OnAdd. When every slot is full it
/// does nothing and returns false. RemoveBuff clears the slot named by Index, sets Index to -1 and
/// calls OnRemove, so a buff whose Index is -1 is ignored. UpdateAll and IsBuffExist scan the slots
/// in order. Duplicate types are not blocked here; only BaseUnit.AddBuff blocks them.
/// </summary>
public class BuffMgr 
{
    private readonly int lenth;

    public BaseUnit target { get; set; }

    private BuffEntity[] buffArray;

    private int curIndex;

    
  /// <summary>
  /// 初始化
  /// </summary>
  /// <param name="target">目标</param>
  /// <param name="len">最大Buff数量</param>
    public BuffMgr(BaseUnit target, int len)
    {
        this.target = target;
        this.lenth = len;
        buffArray = new BuffEntity[lenth];
    }

/// <summary>
/// 添加Buff实例
/// </summary>
/// <returns><c>true</c>, 成功， <c>false</c> .</returns>
/// <param name="buf">实例化后的Buf</param>
    public bool AddBuff(BuffEntity buf)
    {
        // Reset first so that a buff refused because the array is full stays marked as not held.
        buf.Index = -1;
        //寻找空格子
        for (int i = 0; i < lenth; i++)
        {
            if (buffArray[i] == null)
            {
                buffArray[i] = buf;
                buf.Index = i;
                buf.Target = target;
                buf.OnAdd(target);
                return true;
            }
        }
        if (buf.Index == -1)
        {
            return false;
        }
        return true;
    }

    public void RemoveBuff(BuffEntity buff)
    {

        if (buff.Index >= 0)
        {
            buffArray[buff.Index] = null;
            buff.Index = -1;
            buff.OnRemove(target);
            buff.Target = null;
        }
    }

/// <summary>
/// 移除所有Buff
/// </summary>
    public void RemoveAll()
    {
        for (int i = 0; i < lenth; i++)
        {
            if (buffArray[i] != null)
            {
                RemoveBuff(buffArray[i]);
            }
        }
    }

    /// <summary>
    /// 执行所有Buf效果
    /// </summary>
    public void UpdateAll()
    {
        for (int i = 0; i < lenth; i++)
        {
            if (buffArray[i] != null)
            {
                buffArray[i].OnEffect(target);
            }
        }
    }

    public bool IsBuffExist(BuffTemplate.BuffType type)
    {
        for (int i = 0; i < lenth; i++)
        {
            if (buffArray[i] != null)
            {

               if( buffArray[i].getType() == type)
                return true;
            }
        }
        return false;
    }

    //外部伤害过来时--> buffMgr 处理
    public bool TakeDamage(int damage)
    {
        // Returns false while a shield is held and true otherwise. No hp is changed here.
        if (IsBuffExist(BuffTemplate.BuffType.SHD))
        {
            return false;
        }

        return true;
    }




}
