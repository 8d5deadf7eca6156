// Stand-in for the device's local notifications: keeps the pending ones and prints each.
using System;
using System.Collections.Generic;

public static class LocalNotifications
{
    public class Notification
    {
        public int id;
        public string title;
        public string message;
        public string sound;
        public string icon;
        public int badge;
        public DateTime fireTime;
    }

    public static readonly List<Notification> Pending = new List<Notification>();

    public static void Schedule(Notification notification)
    {
        Console.WriteLine("Notification " + notification.id + " at " + notification.fireTime.ToString("u") + ": " + notification.title + " - " + notification.message);
        Pending.Add(notification);
    }

    public static void ClearPending()
    {
        Pending.Clear();
    }
}
