/// <summary>
/// 看广告得石头结束的回调：石头序号与数量
/// </summary>
public delegate void watchADGetStone(int id, int count);
