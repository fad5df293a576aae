/*
 * Makeup level manager that records itself as Instance on Awake and opens the ring choice once the
 * loading screen is removed.
 */
using UnityEngine;

public class MakeupPageManager : GamePageManager
{
    public static MakeupPageManager Instance;

    public ParticleSystem ringParticle;
    public MakeupStoryViewController storyViewController;

    void Awake()
    {
        Instance = this;
    }

    protected override void OnLoadingRemoved()
    {
        storyViewController.ShowRingSelect();
    }
}
