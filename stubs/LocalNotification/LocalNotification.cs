// Stand-in for the LocalNotification device plug-in: it keeps what is scheduled, by id, until cancelled.
using System.Collections.Generic;
using UnityEngine;

public class LocalNotification
{
    public enum NotificationExecuteMode { Inexact, Exact, ExactAndAllowWhileIdle }

    public class Notification
    {
        public long delaySec;
        public string title, message, bigIcon;
        public Color32 bgColor;
        public bool sound, vibrate, lights;
        public NotificationExecuteMode executeMode;
    }

    public static readonly Dictionary<int, Notification> scheduled = new Dictionary<int, Notification>();

    public static void SendNotification(int id, long delaySec, string title, string msg, Color32 bgColor, bool sound,
        bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
    {
        scheduled[id] = new Notification
        {
            delaySec = delaySec, title = title, message = msg, bgColor = bgColor, sound = sound,
            vibrate = vibrate, lights = lights, bigIcon = bigIcon, executeMode = executeMode
        };
    }

    public static void CancelNotification(int id) => scheduled.Remove(id);
}
