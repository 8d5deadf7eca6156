using System;
using UnityEngine;

/// <summary>
/// The player's saved values, kept through the engine's PlayerPrefs.
/// </summary>
public class GameSave
{
    public enum KeyString
    {
        EVENT_CURRENT,
        EVENT_STATE,
        NOTIFICATION_STATE,
        INVENTORY,
    }

    /// <summary>
    /// The player's answer to the game's prompt for push notifications.
    /// </summary>
    public enum NotificationState
    {
        NOT_ASKED,
        ACCEPTED,
        DECLINED,
    }

    public string GetStringValue(KeyString key)
    {
        return PlayerPrefs.GetString(key.ToString());
    }

    public void SetStringValue(KeyString key, string value)
    {
        PlayerPrefs.SetString(key.ToString(), value);
    }

    public NotificationState GetNotificationState()
    {
        NotificationState state;
        Enum.TryParse(GetStringValue(KeyString.NOTIFICATION_STATE), out state);
        return state;
    }
}
