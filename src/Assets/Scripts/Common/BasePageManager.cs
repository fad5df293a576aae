/*
 * Base for page managers. Start loads the page's sprite paths into a static dictionary shared by
 * every page and popup, calls Init, and calls OnLoadingRemoved one frame later. Subclasses
 * override those two hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BasePageManager : MonoBehaviour
{
    public static Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();
    public static Dictionary<string, object> sharedData = new Dictionary<string, object>();

    public ParticleSystem togetherParticle;
    public string[] m_PreloadSprites = new string[0];

    public static void PreLoad(string[] paths)
    {
        foreach (string path in paths)
        {
            // A repeated path overwrites the earlier entry, and a path that does not load stores
            // null.
            loadedSprite[path] = Resources.Load<Sprite>(path);
        }
    }

    protected virtual void Start()
    {
        PreLoad(m_PreloadSprites);
        Init();
        StartCoroutine(WaitLoadingRemoved());
    }

    IEnumerator WaitLoadingRemoved()
    {
        yield return null;
        OnLoadingRemoved();
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnLoadingRemoved()
    {
    }
}
