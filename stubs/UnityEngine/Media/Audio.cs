// Engine stand-in: audio; nothing is heard, what is played is recorded so tests can see it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        // Every clip started on this source, with its volume, in order.
        public List<(AudioClip clip, float volume)> Played { get; } = new();

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying) Played.Add((clip, volume));
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => Played.Add((clip, volume * volumeScale));
    }
}
