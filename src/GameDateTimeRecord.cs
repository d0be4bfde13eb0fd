using UnityEngine;
using System;

/// <summary>
/// 用于管理游戏内的时间记录。使用的是本地的时间
/// </summary>
public class GameDateTimeRecord : MonoBehaviour
{
    /// <summary>
    /// 今天登记的时间戳
    /// </summary>
    public DateTime today;

    /// <summary>
    /// 最后一次激活游戏的时间
    /// </summary>
    public DateTime lastActiveTime;

    /// <summary>
    /// 获取今天日期
    /// </summary>
    /// <returns></returns>
    public static DateTime GetTodayDate()
    {
        // DateTime.Today is local time at midnight, so the day changes at the device's local
        // midnight.
        return DateTime.Today;
    }

    /// <summary>
    /// Always false at present, so no caller ever sees a new day from this.
    /// </summary>
    public bool IsNewDayBegin()
    {
        return false;
    }

    public void EnterANewDay()
    {
    }

    private void Start()
    {
        
    }

    private void Update()
    {
    }
}
