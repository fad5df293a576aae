/*
 * Base manager for game levels. On Start it records itself as gamePageInstance, runs the base
 * start, then calls the OnUnlock hooks for each in-app item that PluginManager reports as bought;
 * subclasses override those hooks. It also keeps named random-sound sets, each with its own play
 * counter, and STEP flags that level code sets as steps are done and that the checklist reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePageManager : BasePageManager
{
    public static GamePageManager gamePageInstance;

    [HideInInspector] public bool STEP_1, STEP_2, STEP_3, STEP_4, STEP_5;

    public ParticleSystem quanpingParticle;
    public ParticleSystem levelfinishParticle;

    Dictionary<string, string[]> m_Sounds = new Dictionary<string, string[]>();
    Dictionary<string, int> m_RandCount = new Dictionary<string, int>();
    Dictionary<string, int> m_PlayCount = new Dictionary<string, int>();
    System.Random m_Random = new System.Random();

    protected override void Start()
    {
        gamePageInstance = this;
        base.Start();
        if (PluginManager.Instance.IsPurchased(IapPopUp.IapShopType.Full_Contents.ToString()))
        {
            OnUnlockContents();
        }
        if (PluginManager.Instance.IsPurchased(IapPopUp.IapShopType.Full_Level.ToString()))
        {
            OnUnlockLevels();
        }
    }

    // A set of sounds under a key: PlayRandomSound plays one of them at random on the first call and then on
    // every randCount-th call after it.
    public void SetSounds(string[] sounds, int randCount, string key)
    {
        m_Sounds[key] = sounds;
        m_RandCount[key] = randCount;
        m_PlayCount[key] = 0;
    }

    public void SetSounds(params string[] sounds)
    {
        SetSounds(sounds, 1, "default");
    }

    public void PlayRandomSound(string key)
    {
        // The counter is read before it is incremented: with randCount 3, counts 0, 3 and 6 play,
        // so the 1st, 4th and 7th calls make a sound. A key that was never set throws
        // KeyNotFoundException, and randCount 0 throws DivideByZeroException.
        if (m_PlayCount[key]++ % m_RandCount[key] == 0)
        {
            AudioManager.Instance.PlaySoundEffect(m_Sounds[key][m_Random.Next(m_Sounds[key].Length)]);
        }
    }

    public void ResetSoundRandCount(string key)
    {
        m_PlayCount[key] = 0;
    }

    public void ShowSceneLock(string levelName, Action onOpened)
    {
        onOpened();
    }

    protected virtual void OnUnlockContents()
    {
    }

    protected virtual void OnUnlockLevels()
    {
    }
}
