/*
 * Schedules local reminder notifications when the app is paused and cancels them on Awake and on
 * resume, so they are meant to fire only while the player is away. AddNotifications and
 * RemoveNotifications share the fixed IDs 1 to 6. The energy reminder is timed by missing stamina,
 * day reminders land at 19:00 on fixed later days, and a Friday reminder is added unless it
 * clashes with one of those days. OnAction and StatisticsNotification log an identifier and send
 * it to GameAnalytics as a design event.
 */
using System;
using UnityEngine;

public class GamePushNotification : MonoBehaviour
{
	private const string msgEnergy = "⚡⚡ Energy is refilled！Start to fight! ⚡⚡";

	private const string msg24H1 = "🚨🚨Your homeland is being attacked! Eliminate monsters now!🚨🚨";

	private const string msg24H2 = "🚨🚨Ghost Knight is attacking your homeland! Destroy him!🚨🚨";

	private const string msg2d = "⚔️⚔️Your magic hero is restored, he wants to fight!⚔️⚔️";

	private const string msg5d = "❤️❤️Life is short, but today is not. Your magic hero is missing you! ❤️❤️";

	private const string msg7d = "🎁🎁You received a big prize.Come back to claim it!🎁🎁";

	private const string msgFriday = "🎉🎉Happy Friday night every one! Let‘s play for fun!🎉🎉";

	/// <summary>
	/// Color32 (255, 68, 68, 255) is an opaque red; it is converted to Color and passed to every
	/// notification.
	/// </summary>
	private Color color = new Color32(byte.MaxValue, 68, 68, byte.MaxValue);

	private string title = string.Empty;

	private void Awake()
	{
		// Cancels any reminders with IDs 1 to 6 that were scheduled before this object started.
		RemoveNotifications();
	}

	private void OnApplicationPause(bool paused)
	{
		// Pausing schedules the set anew and resuming cancels it, so each pause replaces the
		// previous schedule under the same IDs.
		if (paused)
		{
			AddNotifications();
		}
		else
		{
			RemoveNotifications();
		}
	}

	private void AddNotifications()
	{
		GameContext context = GameContext.Instance;
		UserProfiles userProfiles = context.GetUserProfiles();
		if (userProfiles.Stamina < context.MAX_STAMINA)
		{
			// Each missing stamina point adds one hour to the delay: MAX_STAMINA 10 and Stamina 7
			// give a 3-hour delay. At full stamina no energy reminder is sent.
			int missingStamina = context.MAX_STAMINA - userProfiles.Stamina;
			TimeSpan timeSpan = new TimeSpan(missingStamina, 0, 0);
			LocalNotification.SendNotification(1, timeSpan, msgEnergy, title, color, isSound: true, isVibrate: true, isIcon: true, string.Empty, null, "default", new LocalNotification.Action("Energy", "title", this));
			PushLog(DateTime.Now.Add(timeSpan), timeSpan, msgEnergy);
		}
		// Day reminders are pinned to 19:00 on calendar days, not measured from now: pausing at
		// 22:00 on Monday gives Tuesday 19:00, a 21-hour delay.
		DateTime day1 = DateTime.Today.AddDays(1.0).AddHours(19.0);
		TimeSpan delay1 = day1.Subtract(DateTime.Now);
		// Chooses either attack message with roughly even odds.
		string text = (!(UnityEngine.Random.Range(0f, 1f) < 0.5f)) ? msg24H2 : msg24H1;
		LocalNotification.SendNotification(2, delay1, text, title, color, isSound: true, isVibrate: true, isIcon: true, string.Empty, null, "default", new LocalNotification.Action("24h", "title", this));
		PushLog(day1, delay1, text);
		DateTime day2 = DateTime.Today.AddDays(2.0).AddHours(19.0);
		TimeSpan delay2 = day2.Subtract(DateTime.Now);
		LocalNotification.SendNotification(3, delay2, msg2d, title, color, isSound: true, isVibrate: true, isIcon: true, string.Empty, null, "default", new LocalNotification.Action("d2", "title", this));
		PushLog(day2, delay2, msg2d);
		DateTime day5 = DateTime.Today.AddDays(5.0).AddHours(19.0);
		TimeSpan delay5 = day5.Subtract(DateTime.Now);
		LocalNotification.SendNotification(4, delay5, msg5d, title, color, isSound: true, isVibrate: true, isIcon: true, string.Empty, null, "default", new LocalNotification.Action("d5", "title", this));
		PushLog(day5, delay5, msg5d);
		DateTime day7 = DateTime.Today.AddDays(7.0).AddHours(19.0);
		TimeSpan delay7 = day7.Subtract(DateTime.Now);
		LocalNotification.SendNotification(5, delay7, msg7d, title, color, isSound: true, isVibrate: true, isIcon: true, string.Empty, null, "default", new LocalNotification.Action("d7", "title", this));
		PushLog(day7, delay7, msg7d);
		DateTime friday = DayOfNextWeekAndHour(5, 19);
		// Friday is skipped when it falls on the same day as any other reminder, compared by
		// DayOfYear only.
		if (friday.DayOfYear != day7.DayOfYear && friday.DayOfYear != day2.DayOfYear && friday.DayOfYear != day5.DayOfYear && friday.DayOfYear != day1.DayOfYear)
		{
			TimeSpan fridayDelay = friday.Subtract(DateTime.Now);
			LocalNotification.SendNotification(6, fridayDelay, msgFriday, title, color, isSound: true, isVibrate: true, isIcon: true, string.Empty, null, "default", new LocalNotification.Action("Friday", "title", this));
			PushLog(friday, fridayDelay, msgFriday);
		}
	}

	public void PushLog(DateTime dt, TimeSpan ts, string msg)
	{
		Debug.Log("推送:日期:" + dt.ToString() + ":剩余时间:" + ts.ToString() + ":内容:" + msg);
	}

	private void RemoveNotifications()
	{
		// These IDs must match those used in AddNotifications; ClearNotifications is then called
		// as well.
		LocalNotification.CancelNotification(1);
		LocalNotification.CancelNotification(2);
		LocalNotification.CancelNotification(3);
		LocalNotification.CancelNotification(4);
		LocalNotification.CancelNotification(5);
		LocalNotification.CancelNotification(6);
		LocalNotification.ClearNotifications();
	}

	/// <summary>
	/// Returns weekday dayofweek (1 = Monday, 5 = Friday) at hour h in the current Monday-based
	/// week if that moment is still ahead, else the same slot a week later. On Wednesday with (5,
	/// 19) this gives Friday 19:00, two days ahead.
	/// </summary>
	public DateTime DayOfNextWeekAndHour(int dayofweek, int h)
	{
		DateTime today = DateTime.Today;
		// ToString("d") yields the enum's number, 0 for Sunday to 6 for Saturday; so on Sunday
		// "monday" is the next day.
		DateTime monday = today.AddDays(1 - Convert.ToInt32(today.DayOfWeek.ToString("d")));
		DateTime thisWeek = monday.AddDays(dayofweek - 1);
		thisWeek = thisWeek.AddHours(h);
		if (DateTime.Now < thisWeek)
		{
			return thisWeek;
		}
		DateTime nextMonday = today.AddDays(1 - Convert.ToInt32(today.DayOfWeek.ToString("d")) + 7);
		return nextMonday.AddDays(dayofweek - 1).AddHours(h);
	}

	public void OnAction(string identifier)
	{
		Debug.Log("推送打开:" + identifier);
		// The identifier is appended with no separator to form the event name.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("PushNotificationPressed" + identifier);
	}

	public void StatisticsNotification(string identifier)
	{
		Debug.Log("推送收到:" + identifier);
		// Same naming scheme as OnAction, with a "Received" prefix.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("PushNotificationReceived" + identifier);
	}
}
