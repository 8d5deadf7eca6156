// Stand-in for the Master Audio plugin (namespace DarkTonic.MasterAudio): no sound is heard; each
// sound played is kept, with its volume, until it is stopped.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
    public class SoundGroupVariation
    {
        public string SoundName { get; internal set; }
        public float VolumeLevel { get; private set; } = 1f;

        public void AdjustVolume(float volumeLevel)
        {
            VolumeLevel = volumeLevel;
        }

        public void Stop(bool stopEndDetection = false, bool skipLinked = false)
        {
            MasterAudio.Playing.Remove(this);
        }
    }

    public class PlaySoundResult
    {
        public SoundGroupVariation ActingVariation { get; internal set; }
    }

    public static class MasterAudio
    {
        public static readonly List<SoundGroupVariation> Playing = new List<SoundGroupVariation>();

        public static PlaySoundResult PlaySound(string soundName)
        {
            SoundGroupVariation variation = new SoundGroupVariation { SoundName = soundName };
            Playing.Add(variation);
            return new PlaySoundResult { ActingVariation = variation };
        }
    }
}
