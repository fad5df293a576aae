/*
 * Shows the popup with two sprites looked up by key in loadedSprite and plays a sound. It starts a
 * coroutine on the popup itself that waits the given seconds and then closes it. The popup is
 * returned at once, before it closes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StoryBoardPopup : BasePopUp
{
    public Image m_Bg;
    public Image m_Board;

    public static StoryBoardPopup ShowStoyBoard(string bg, string board, string sound, float seconds)
    {
        StoryBoardPopup popup = Show<StoryBoardPopup>("StoryBoardPopup");
        popup.m_Bg.sprite = loadedSprite[bg];
        popup.m_Board.sprite = loadedSprite[board];
        AudioManager.Instance.PlaySoundEffect(sound);
        popup.StartCoroutine(popup.CloseAfter(seconds));
        return popup;
    }

    IEnumerator CloseAfter(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Close();
    }
}
