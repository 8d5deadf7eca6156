using DarkTonic.MasterAudio;

public static class Sound
{
    public static void Play(string soundName)
    {
        MasterAudio.PlaySound(soundName);
    }

    /// <summary>
    /// The result lets the caller adjust or stop the sound while it plays.
    /// </summary>
    public static PlaySoundResult PlayAndRemember(string soundName)
    {
        return MasterAudio.PlaySound(soundName);
    }
}
