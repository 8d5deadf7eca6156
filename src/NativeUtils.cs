using System;
using UnityEngine;

/// <summary>
/// The game's bridge to the device.
/// </summary>
public static class NativeUtils
{
    private const string STORE_URL = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID";
    private const int WAKING_HOUR = 9;
    private const int SLEEPING_HOUR = 21;

    /// <summary>
    /// A time at night is moved forward to the next 9:00: before 9:00 to 9:00 that day, from 21:00 on
    /// to 9:00 the next day, so a push never moves into the past.
    /// </summary>
    public static DateTime AdjustPushToReasonableTime(DateTime time)
    {
        if (time.Hour < WAKING_HOUR)
        {
            return time.Date.AddHours(WAKING_HOUR);
        }
        if (time.Hour >= SLEEPING_HOUR)
        {
            return time.Date.AddDays(1).AddHours(WAKING_HOUR);
        }
        return time;
    }

    public static void NotificationSet(int id, string message, string title, string sound, string icon, int badge, DateTime fireTime, DateTime now)
    {
        LocalNotifications.Schedule(new LocalNotifications.Notification
        {
            id = id,
            message = message,
            title = title,
            sound = sound,
            icon = icon,
            badge = badge,
            fireTime = DateTime.Now.Add(fireTime - now),
        });
    }

    public static void NotificationClearPending()
    {
        LocalNotifications.ClearPending();
    }

    public static void LinkToStore()
    {
        Application.OpenURL(STORE_URL);
    }
}
