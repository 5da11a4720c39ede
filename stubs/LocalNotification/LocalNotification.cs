// Stand-in for the LocalNotification device plug-in: it keeps each scheduled delay, by id, until cancelled.
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
    public enum NotificationExecuteMode { Inexact }

    public class Notification
    {
        public long delaySec;
    }

    public static readonly Dictionary<int, Notification> scheduled = new Dictionary<int, Notification>();

    public static void SendNotification(int id, long delaySec, string title, string msg, Color32 bgColor, bool sound,
        bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
    {
        scheduled[id] = new Notification { delaySec = delaySec };
    }

    public static void CancelNotification(int id) => scheduled.Remove(id);
}
