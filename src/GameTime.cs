/*
 * Decides whether a stored timestamp string, shifted forward by n hours or minutes, has been
 * reached by a given time, and reports the remaining span. Each method parses the string with
 * Convert.ToDateTime, adds n units, compares the result with timeNow, and returns false at once on
 * an empty string.
 */
using System;
using UnityEngine;

public class GameTime
{
    public GameTime()
    {
    }
    /// <summary>
    /// Returns true once timeNow is at or past the stored time plus n hours. timeSpan gets that
    /// deadline minus timeNow, so it stays positive while waiting. Example: stored 10:00, n 2, now
    /// 11:30 gives 30 minutes and false. On an empty string timeSpan keeps the caller's value.
    /// </summary>
    public static bool IsPassedHours(DateTime timeNow, ref string lastLoginGameTime, int n, ref System.TimeSpan timeSpan)
    {
        if (lastLoginGameTime.Length == 0)
        {
            return false;
        }
        DateTime dtNow = timeNow;
        DateTime dtLastLogout = Convert.ToDateTime(lastLoginGameTime);
        dtLastLogout = dtLastLogout.AddHours(n);
        timeSpan = dtLastLogout.Subtract(dtNow);
        if (dtNow < dtLastLogout)
        {
            return false;//通过判断
        }
        else
        {
            return true;//不通过判断
        }
    }

    /// <summary>
    /// Uses the same computation as the overload above, with the string passed by value.
    /// </summary>
    public static bool IsPassedHours(DateTime timeNow, string lastLoginGameTime, int n, ref TimeSpan timeSpan)
    {
        if (lastLoginGameTime.Length == 0)
        {
            return false;
        }
        DateTime dtNow = timeNow;
        DateTime dtLastLogout = Convert.ToDateTime(lastLoginGameTime);
        dtLastLogout = dtLastLogout.AddHours(n);
        timeSpan = dtLastLogout.Subtract(dtNow);
        if (dtNow < dtLastLogout)
        {
            return false;//通过判断
        }
        else
        {
            return true;//不通过判断
        }
    }

    public static bool IsPassedMinutes(DateTime timeNow, string lastTimeStamp, int n, out TimeSpan timeSpan)
    {
        if (lastTimeStamp.Length == 0)
        {
            // An out parameter must be assigned, so an empty stamp reports TimeSpan.MinValue
            // together with false.
            timeSpan = TimeSpan.MinValue;
            return false;
        }
        DateTime dtNow = timeNow;
        DateTime dtLastLogout = Convert.ToDateTime(lastTimeStamp);
        dtLastLogout = dtLastLogout.AddMinutes(n);
        timeSpan = dtLastLogout.Subtract(dtNow);
        if (dtNow < dtLastLogout)
        {
            return false;//通过判断
        }
        else
        {
            return true;//不通过判断
        }


    }
}
