// Stand-in for the Android local-notification plug-in: scheduling and cancelling are recorded and
// printed; nothing reaches a device.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    /// <summary>The reminders now scheduled, by id.</summary>
    public static readonly Dictionary<int, (TimeSpan delay, string title, string message)> Scheduled = new Dictionary<int, (TimeSpan, string, string)>();

    public class Action
    {
        public string Identifier, Title;
        public MonoBehaviour Handler;

        public Action(string identifier, string title, MonoBehaviour handler)
        {
            Identifier = identifier;
            Title = title;
            Handler = handler;
        }
    }

    public static void SendNotification(int id, TimeSpan delay, string title, string message, Color32 bgColor, bool isSound = true,
        bool isVibrate = true, bool isIcon = true, string bigIcon = "", string soundName = null, string channel = "default", params Action[] actions)
    {
        Scheduled[id] = (delay, title, message);
        Console.WriteLine("LocalNotification " + id + " in " + delay + ": " + title + " " + message);
    }

    public static void CancelNotification(int id)
    {
        Scheduled.Remove(id);
        Console.WriteLine("LocalNotification cancelled " + id);
    }

    public static void ClearNotifications()
    {
        Scheduled.Clear();
        Console.WriteLine("LocalNotification cleared");
    }
}
