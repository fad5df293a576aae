/*
 * A tappable tool icon: while locked, a tap opens the IAP popup; otherwise it runs onClick. Unlock
 * hides the lock overlay and can play a 0.4 s shake of the icon's scale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ToolIconButton : MonoBehaviour, IPointerClickHandler
{
    public bool m_IsLocked;
    public GameObject m_Lock;
    public UnityEvent onClick = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_IsLocked)
        {
            BasePopUp.Show<IapPopUp>("IapPopUp");
        }
        else
        {
            onClick.Invoke();
        }
    }

    public void Unlock(bool playAnim)
    {
        m_IsLocked = false;
        m_Lock.SetActive(false);
        if (playAnim)
        {
            transform.DOShakeScale(0.4f, 0.3f, 10, 90f);
        }
    }
}
