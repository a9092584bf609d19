// Stand-in for the Android notifications plug-in (Area730.Notifications): a device stand-in that
// keeps the scheduled notifications and prints each change.
using System;
using System.Collections.Generic;

namespace Area730.Notifications
{
    public class Notification
    {
        public int Id;
        public string Title, Text, Ticker, Group;
        public TimeSpan Delay;
        public bool AutoCancel;
    }

    public class NotificationBuilder
    {
        readonly Notification notification;

        public NotificationBuilder(int id, string title, string text) =>
            notification = new Notification { Id = id, Title = title, Text = text };

        public NotificationBuilder setTicker(string ticker) { notification.Ticker = ticker; return this; }
        public NotificationBuilder setDelay(TimeSpan delay) { notification.Delay = delay; return this; }
        public NotificationBuilder setAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
        public NotificationBuilder setGroup(string group) { notification.Group = group; return this; }
        public Notification build() => notification;
    }

    public static class AndroidNotifications
    {
        public static readonly Dictionary<int, Notification> Scheduled = new Dictionary<int, Notification>();

        /// <summary>
        /// This stub only records the notification under its Id, so a repeated Id replaces the
        /// earlier one, and prints it. Nothing is shown when Delay passes, unlike the device
        /// plug-in, which posts it.
        /// </summary>
        public static void scheduleNotification(Notification n)
        {
            Scheduled[n.Id] = n;
            Console.WriteLine("Notification " + n.Id + " scheduled in " + n.Delay + ": " + n.Title);
        }

        public static void cancelNotification(int id)
        {
            if (Scheduled.Remove(id))
                Console.WriteLine("Notification " + id + " cancelled");
        }

        public static void cancelAll()
        {
            Scheduled.Clear();
            Console.WriteLine("Notifications: all cancelled");
        }

        public static void clearAll() => Console.WriteLine("Notifications: shown ones cleared");
    }
}
