/*
 * Keeps at most one overlay, built from a Resources prefab by name; Show does nothing while one
 * exists, and Remove destroys it, optionally after a delay.
 */
using UnityEngine;

// A full-screen overlay that takes the pointer while it is shown.
public class BlockLayer : MonoBehaviour
{
    static BlockLayer s_Current;

    public static void Show(string prefabName)
    {
        if (!s_Current)
        {
            s_Current = Instantiate(Resources.Load<GameObject>(prefabName)).GetComponent<BlockLayer>();
        }
    }

    public static void Remove()
    {
        Remove(0f);
    }

    public static void Remove(float delay)
    {
        if (s_Current)
        {
            Destroy(s_Current.gameObject, delay);
        }
        // The reference is cleared at once even when destruction is delayed, so a Show during that
        // delay builds a second overlay.
        s_Current = null;
    }
}
