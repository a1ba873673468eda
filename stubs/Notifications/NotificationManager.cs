// Stand-in for the SimpleAndroidNotifications plug-in: nothing is scheduled on a device; every
// notification is recorded in NotificationManager.Sent.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Message
    }

    public class SentNotification
    {
        public TimeSpan Delay;
        public string Message;
    }

    public static class NotificationManager
    {
        public static readonly List<SentNotification> Sent = new List<SentNotification>();

        private static int lastId;

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            lastId++;
            Sent.Add(new SentNotification { Delay = delay, Message = message });
            return lastId;
        }
    }
}
