/*
 * Shows speech bubbles on the left and right: each Show turns a bubble on, loads its sprite from
 * Resources by path and plays the sound unless it is empty. Hide turns both bubbles off, and
 * ShowRight can hide the left bubble first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TalkUIController : MonoBehaviour
{
    public Image m_Right;
    public Image m_Left;

    public void ShowRight(string image, string sound, bool hideLeft)
    {
        if (hideLeft)
        {
            m_Left.gameObject.SetActive(false);
        }
        Show(m_Right, image, sound);
    }

    public void ShowLeft(string image, string sound)
    {
        Show(m_Left, image, sound);
    }

    public void Hide()
    {
        m_Right.gameObject.SetActive(false);
        m_Left.gameObject.SetActive(false);
    }

    void Show(Image bubble, string image, string sound)
    {
        bubble.gameObject.SetActive(true);
        bubble.sprite = Resources.Load<Sprite>(image);
        if (sound != string.Empty)
        {
            AudioManager.Instance.PlaySoundEffect(sound);
        }
    }
}
