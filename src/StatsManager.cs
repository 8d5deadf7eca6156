using UnityEngine;

public enum STAT
{
    SESSIONS,
}

/// <summary>
/// Counts that last across runs of the game.
/// </summary>
public class StatsManager
{
    private const string KEY_PREFIX = "STAT_";

    public int GetStatPersistent(STAT stat)
    {
        return PlayerPrefs.GetInt(KEY_PREFIX + stat);
    }

    public void IncrementStatPersistent(STAT stat)
    {
        PlayerPrefs.SetInt(KEY_PREFIX + stat, GetStatPersistent(stat) + 1);
    }
}
