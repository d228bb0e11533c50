/*
 * Plays named sounds and drives audio-mixer parameters through static calls that all go through
 * one scene instance set in Awake. Awake gives every Sound entry its own AudioSource and indexes
 * it by the Sound's name, so Play, Stop and PlayOneShot must use exactly those names or the
 * dictionary lookup throws. FadeIn and FadeOut run as coroutines that step a mixer parameter every
 * 0.1 s. They share two flags, so starting either kind of fade halts a running fade of the other
 * kind, even on a different parameter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    private readonly List<string> keys = new List<string>();

    private readonly List<AudioSource> values = new List<AudioSource>();

    private readonly Dictionary<string, AudioSource> soundSources =
        new Dictionary<string, AudioSource>();

    private static AudioManager instance;

    [SerializeField] private AudioMixer mixer1;

    private bool isFadingIn;
    private bool isFadingOut;

    void Awake()
    {
        instance = this;

        foreach (var sound in sounds)
        {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.ConfigureSource();
            // Dictionary.Add throws on a repeated key, so no two Sound entries may share a name.
            soundSources.Add(sound.name, sound.source);
        }
    }

    private void Start()
    {
        SetFloat("MenuMusicVolume", 0);
        SetFloat("AmbienceVolume", 0);
        SetFloat("CricketsVolume", -80);
    }

    public static void Play(string sound)
    {
        instance.soundSources[sound].Play();
    }

    public static void PlayOneShot(string sound)
    {
        PlayOneShot(sound, 1);
    }

    public static void PlayOneShot(string sound, float volumeMultiplier)
    {
        var source = instance.soundSources[sound];

        // The one-shot volume is the source's volume scaled by the multiplier, for example 0.8
        // times 1.5 gives 1.2.
        source.PlayOneShot(source.clip, source.volume * volumeMultiplier);
    }

    public static void PlayDelayed(string sound, float delay)
    {
        instance.soundSources[sound].PlayDelayed(delay);
    }

    public static void Stop(string sound)
    {
        instance.soundSources[sound].Stop();
    }

    public static void FadeIn(string parameterName, float endVolume, float speed)
    {
        instance.StartCoroutine(instance.FadeInRoutine(parameterName, endVolume, speed));
    }

    public static void FadeOut(string parameterName, float speed)
    {
        instance.StartCoroutine(instance.FadeOutRoutine(parameterName, speed));
    }

    private IEnumerator FadeInRoutine(string parameterName, float endVolume, float speed)
    {
        isFadingIn = true;
        isFadingOut = false;
        
        mixer1.GetFloat(parameterName, out var volume);

        while (isFadingIn && volume < endVolume)
        {
            // The step shrinks as the level rises. 0.93 to the power of the volume is about 332 at
            // -80, about 4.3 at -20 and 1 at 0, so a fade races through quiet levels and slows
            // near the top.
            volume += speed * Mathf.Pow(0.93f, volume);
        
            mixer1.SetFloat(parameterName, volume);
            
            yield return new WaitForSeconds(0.1f);
        }
        
        // The volume is set to the exact target unless another fade interrupted this one.
        if (isFadingIn) mixer1.SetFloat(parameterName, endVolume);
        
        isFadingIn = false;
    }

    private IEnumerator FadeOutRoutine(string parameterName, float speed)
    {
        isFadingIn = false;
        isFadingOut = true;
        
        mixer1.GetFloat(parameterName, out var volume);

        while (isFadingOut && volume > -80)
        {
            volume -= speed * Mathf.Pow(0.93f, volume);
        
            mixer1.SetFloat(parameterName, volume);
            
            yield return new WaitForSeconds(0.1f);
        }
        
        if (isFadingOut) mixer1.SetFloat(parameterName, -80);
        
        isFadingOut = false;
    }

    public static void SetFloat(string parameterName, float freq)
    {
        instance.mixer1.SetFloat(parameterName, freq);
    }
}
