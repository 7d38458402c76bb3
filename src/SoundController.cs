/*
 * A single instance survives scene loads, and a later copy destroys its own GameObject. Awake adds
 * three AudioSources: effects overlap through PlayOneShot, and a new voice cuts off the previous
 * one. Music loops by default and can stop at once or fade over FADE_TIME seconds, and PlayMusic
 * cancels any fade in progress.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Music, effects and voice each play on their own AudioSource; kept across scenes.
/// </summary>
public class SoundController : MonoBehaviour
{
    private const float FADE_TIME = 1f;

    public static SoundController instance;

    private AudioSource _musicSource;
    private AudioSource _seSource;
    private AudioSource _voiceSource;
    private Coroutine _fadeCoroutine;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        _musicSource = gameObject.AddComponent<AudioSource>();
        _seSource = gameObject.AddComponent<AudioSource>();
        _voiceSource = gameObject.AddComponent<AudioSource>();
    }

    public void Play(AudioClip clip, float volume, float pitch)
    {
        _seSource.pitch = pitch;
        _seSource.PlayOneShot(clip, volume);
    }

    public void PlayVoice(AudioClip clip, float volume, float pitch)
    {
        _voiceSource.Stop();
        _voiceSource.clip = clip;
        _voiceSource.volume = volume;
        _voiceSource.pitch = pitch;
        _voiceSource.Play();
    }

    public void PlayMusic(AudioClip clip, float volume, float pitch, bool loop = true)
    {
        if (_fadeCoroutine != null)
        {
            // Without this, the running fade would keep lowering the new track's volume and then
            // stop it.
            StopCoroutine(_fadeCoroutine);
            _fadeCoroutine = null;
        }
        _musicSource.Stop();
        _musicSource.clip = clip;
        _musicSource.volume = volume;
        _musicSource.pitch = pitch;
        _musicSource.loop = loop;
        _musicSource.Play();
    }

    public void StopMusic(bool fade)
    {
        if (!fade)
        {
            _musicSource.Stop();
            return;
        }
        // Calls made during a fade are ignored, so only one fade runs at a time.
        if (_fadeCoroutine == null)
        {
            _fadeCoroutine = StartCoroutine(FadeOutMusic());
        }
    }

    IEnumerator FadeOutMusic()
    {
        float startVolume = _musicSource.volume;
        for (float time = 0f; time < FADE_TIME; time += Time.deltaTime)
        {
            // The fade is linear: starting at 0.8, after 0.25 s the volume is 0.8 × 0.75 = 0.6.
            _musicSource.volume = startVolume * (1f - time / FADE_TIME);
            yield return null;
        }
        _musicSource.Stop();
        // The level is restored after stopping so the source is not left silent, and the handle is
        // cleared so a later fade can start.
        _musicSource.volume = startVolume;
        _fadeCoroutine = null;
    }
}
