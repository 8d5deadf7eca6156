/// <summary>
/// String table keys of the event dialogs.
/// </summary>
public static class TermDefines
{
    /// <summary>
    /// Localise gives a key missing from the table back unchanged, so a mistyped key appears on
    /// screen as its raw text.
    /// </summary>
    public const string EVENT_TITLE = "GAME/EVENT_TITLE";
    public const string EVENT_UPDATE = "GAME/EVENT_UPDATE";
    public const string EVENT_OFFLINE = "GAME/EVENT_OFFLINE";
    public const string EVENT_NONE = "GAME/EVENT_NONE";
}

public static class ParticleDefines
{
    /// <summary>
    /// Given to SpawnParticle, this loads Particles/newEventConfetti; with no such asset it yields
    /// null.
    /// </summary>
    public const string NEW_EVENT_CONFETTI = "newEventConfetti";
}

public static class SoundDefines
{
    public const string TURNTABLE_LOOP = "turntableLoop";
    public const string CARNIVAL_CONFETTI = "carnivalConfetti";
    public const string SEASONAL_FANFARE = "seasonalFanfare";
}
