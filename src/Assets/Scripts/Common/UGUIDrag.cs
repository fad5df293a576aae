/*
 * Moves dragTarget with the pointer and keeps the offset taken at drag start, so the object does
 * not jump to the pointer. On drag end it tweens the object back to its start position over 0.3 s
 * and then calls OnTweenOverAction. Another script can clear isDragging during a drag to stop that
 * return, but OnDrag still follows the pointer.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform dragTarget;
    [HideInInspector] public Transform prevParent;
    [HideInInspector] public bool isDragging;

    public Action<UGUIDrag> OnTweenOverAction;

    Vector3 m_StartPosition;
    Vector3 m_DefaultScale;
    Vector3 m_Offset;

    public void OnBeginDrag(PointerEventData eventData)
    {
        prevParent = dragTarget.parent;
        m_StartPosition = dragTarget.position;
        m_DefaultScale = dragTarget.localScale;
        // For example, a target at (100, 200) and a pointer at (90, 180) give an offset of (10,
        // 20), which is added on every OnDrag.
        m_Offset = dragTarget.position - (Vector3)eventData.position;
        isDragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        dragTarget.position = (Vector3)eventData.position + m_Offset;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isDragging)
        {
            isDragging = false;
            BackPosition();
        }
    }

    public void BackPosition()
    {
        BackPosition(0.3f);
    }

    public void BackPosition(float duration)
    {
        dragTarget.DOMove(m_StartPosition, duration).OnComplete(() =>
        {
            if (OnTweenOverAction != null)
            {
                OnTweenOverAction(this);
            }
        });
    }

    public void SetDefaultScale()
    {
        dragTarget.localScale = m_DefaultScale;
    }
}
