using System;

public class UnlockChar
{
    /// <summary>
    /// Set once the character's unlock condition is met; isEnabled separately marks the one the
    /// player has selected.
    /// </summary>
    public bool isUnlocked;
    /// <summary>
    /// 是否激活 : 玩家选中的奇数标志
    /// </summary>
    public bool isEnabled;
    public CharID type;

    public int level; //解锁 所需 关卡
    public int curLevel; //根据当前n关起始 
    public bool levelCheck;

    public int star; 
    public int curStar;   //根据当前n关起始 
    public bool starCheck;

    public int price; //解锁 奇美拉所需价值

    /// <summary>
    /// Callbacks supplied by the owner; they may be null if nobody assigned them.
    /// </summary>
    public Action Unlock;
    public Action Select;
}
