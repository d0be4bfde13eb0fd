/*
 * Static callback slots, meant to be used once; TextTyperCtr clears PrintingFinished before
 * invoking it.
 */
using System;

/// <summary>
/// 界面回调：看完广告、打字结束时调用，调用方用后清空
/// </summary>
public static class UIActions
{
    public static Action CloseADButton;
    public static Action WatchedDailyCoinAD;
    public static Action WatchedGetStaminaAD;
    public static Action<int> WatchedSignedDoubleAD;
    public static Action PrintingFinished;
}
