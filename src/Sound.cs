/*
 * Holds the inspector settings for one named sound, and ConfigureSource copies them onto the
 * AudioSource in source, which must be assigned before that call.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public AudioMixerGroup audioMixerGroup;
    public bool loop;
    [Range(0f, 1f)] public float volume = 1;
    [Range(-1f, 1f)] public float stereoPan = 0;

    [HideInInspector] public AudioSource source;

    public void ConfigureSource()
    {
        source.clip = clip;
        source.outputAudioMixerGroup = audioMixerGroup;
        source.loop = loop;
        source.volume = volume;
        source.panStereo = stereoPan;
    }
}
