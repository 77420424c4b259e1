// Stand-in for the Unity engine's sound: AudioSource, AudioClip and the mixer snapshots,
// as holders of what the game sets (Play sets isPlaying). Nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public bool isPlaying => playing && gameObject.activeInHierarchy && enabled;
        public void Play() => playing = true;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public AudioMixerSnapshot current { get; internal set; }
    }
    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; set; }
        public void TransitionTo(float time) { if (audioMixer != null) audioMixer.current = this; }
    }
}
