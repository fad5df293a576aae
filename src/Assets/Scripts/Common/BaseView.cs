/*
 * Preloads the sprites named in m_PreloadSprites through BasePageManager and raises OnPreloaded as
 * soon as that call returns, even when the list is empty.
 */
using System;
using UnityEngine;

public class BaseView : MonoBehaviour
{
    public string[] m_PreloadSprites = new string[0];

    public event Action OnPreloaded;

    public void StartPreLoad()
    {
        BasePageManager.PreLoad(m_PreloadSprites);
        PreLoadComplete();
    }

    protected virtual void PreLoadComplete()
    {
        if (OnPreloaded != null)
        {
            OnPreloaded();
        }
    }
}
