// Stand-in for the Android local-notification plug-in: scheduling and cancelling are recorded and
// printed; nothing reaches a device. Tap plays the user tapping a scheduled reminder: the plug-in
// sends OnAction(identifier) to the action's handler object, as it does through UnitySendMessage.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    /// <summary>The reminders now scheduled, by id.</summary>
    public static readonly Dictionary<int, (TimeSpan delay, string title, string message, Action[] actions)> Scheduled = new Dictionary<int, (TimeSpan, string, string, Action[])>();

    public class Action
    {
        public string Identifier, Title;
        public MonoBehaviour Handler;
        public string GameObject, HandlerMethod = "OnAction";

        public Action(string identifier, string title, MonoBehaviour handler)
        {
            Identifier = identifier;
            Title = title;
            Handler = handler;
            GameObject = handler.gameObject.name;
        }
    }

    public static void SendNotification(int id, TimeSpan delay, string title, string message, Color32 bgColor, bool isSound = true,
        bool isVibrate = true, bool isIcon = true, string bigIcon = "", string soundName = null, string channel = "default", params Action[] actions)
    {
        Scheduled[id] = (delay, title, message, actions);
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

    /// <summary>The user taps the scheduled reminder's action.</summary>
    public static void Tap(int id)
    {
        var action = Scheduled[id].actions[0];
        UnityPlayer.UnitySendMessage(action.GameObject, action.HandlerMethod, action.Identifier);
    }
}
