/*
 * Slides the map's top buttons into view with staggered tweens and rope sounds. It keeps the sound
 * toggle in step with the "audio" preference, where 1 means sound on and a checked toggle means
 * muted. It also moves the skip button in or out and turns its touch scaling on or off.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class MapUIController : MonoBehaviour
{
    public UnityEngine.UI.Toggle btnSound;
    public RectTransform btnHome;
    public RectTransform btnMoregame;
    public RectTransform btnStore;
    public RectTransform btnSkip;

    public TalkUIController m_TalkUI;

    public void Init()
    {
    }

    public IEnumerator ShowUI()
    {
        yield return new WaitForSeconds(0.1f);
        btnHome.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        btnMoregame.DOAnchorPosY(-170, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
        (btnSound.transform as RectTransform).DOAnchorPosY(-50, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing",1,0.2f);
        btnStore.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack).SetDelay(0.4f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.4f);
        // isOn is set before the listener is added, so loading the saved value does not fire
        // OnAudioChange.
        int audio = PlayerPrefs.GetInt("audio", 1);
        btnSound.isOn = audio == 0;
        btnSound.onValueChanged.AddListener(delegate { OnAudioChange(btnSound.isOn); });
    }

    private void OnAudioChange(bool flag)
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common");
        btnSound.isOn = flag;
        // Checked stores 0 and sets the volume to 0; unchecked stores 1 and sets full volume.
        PlayerPrefs.SetInt("audio", flag ? 0 : 1);
        AudioListener.volume = flag ? 0f : 1f;
        PlayerPrefs.Save();
        
    }

    public void ShowSkip()
    {
        btnSkip.DOAnchorPosY(-60, 0.2f).SetEase(Ease.OutBack);
        btnSkip.GetComponent<UITouchScale>().enabled = true;
    }

    public void HideSkip()
    {
        // Moves the button to y 55 and disables touch scaling, undoing ShowSkip.
        btnSkip.DOAnchorPosY(55, 0.2f).SetEase(Ease.OutBack);
        btnSkip.GetComponent<UITouchScale>().enabled = false;
    }
}
