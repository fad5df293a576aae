/*
 * Plays background music and sound effects through a lazily created singleton. The first read of
 * Instance makes an "AudioManager" object, whose Awake adds a looping music source and a separate
 * effects source. Each effect is loaded from Resources by path when it plays, after an optional
 * delay run as a coroutine.
 */
using System.Collections;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    static AudioManager s_Instance;

    AudioSource m_Music;
    AudioSource m_Effects;

    public static AudioManager Instance
    {
        get
        {
            // Unity's object truth test also treats a destroyed instance as missing, so a new one
            // is made.
            if (!s_Instance)
            {
                s_Instance = new GameObject("AudioManager").AddComponent<AudioManager>();
            }
            return s_Instance;
        }
    }

    void Awake()
    {
        m_Music = gameObject.AddComponent<AudioSource>();
        m_Music.loop = true;
        m_Effects = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySoundEffect(string soundName, float volume = 1f, float delay = 0f)
    {
        StartCoroutine(PlayDelayed(soundName, volume, delay));
    }

    /// <summary>
    /// With a delay of 0 or less, the effect plays at once without yielding.
    /// </summary>
    IEnumerator PlayDelayed(string soundName, float volume, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        m_Effects.PlayOneShot(Resources.Load<AudioClip>(soundName), volume);
    }

    public void PlayBgMusic(AudioClip clip)
    {
        m_Music.clip = clip;
        m_Music.Play();
    }
}
