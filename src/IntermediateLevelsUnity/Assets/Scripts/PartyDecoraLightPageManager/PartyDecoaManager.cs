/*
 * Party decoration level manager that records itself as Instance on Awake.
 */
using UnityEngine;

public class PartyDecoaManager : GamePageManager
{
    public static PartyDecoaManager Instance;

    public ParticleSystem quanpingsmallParticle;
    public PartyDecoaViewController viewController;

    void Awake()
    {
        Instance = this;
    }
}
