/*
 * On each tap, snaps the object to 0.9 scale and springs it back to 1 over 0.2 s with an
 * overshoot.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class UITouchScale : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        transform.localScale = Vector3.one * 0.9f;
        transform.DOScale(1f, 0.2f).SetEase(Ease.OutBack);
    }
}
