// Stand-in for the Unity engine: audio clips, sources that report each sound they start, and a mixer
// that keeps its exposed values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder named for what it would play.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Raised for every sound a source starts, so the host can show it.</summary>
        public static event Action<AudioSource, AudioClip> started;

        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public float panStereo;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying { get; private set; }

        private float delay = -1;

        public void Play()
        {
            delay = -1;
            isPlaying = true;
            started?.Invoke(this, clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => started?.Invoke(this, clip);

        public void PlayDelayed(float delay) => this.delay = delay;

        public void Stop()
        {
            delay = -1;
            isPlaying = false;
        }

        private void Update()
        {
            if (delay >= 0 && (delay -= Time.deltaTime) < 1e-4f)
            {
                Play();
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
