/*
 * A draggable tool that can be locked: while locked, Start turns its UGUIDrag off and a drag start
 * opens the IAP popup instead, until Unlock turns dragging back on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BaseTool : MonoBehaviour, IBeginDragHandler
{
    public IapPopUp.IapShopType iapShopType;
    public bool m_IsLocked;

    void Start()
    {
        if (m_IsLocked)
        {
            GetComponent<UGUIDrag>().enabled = false;
        }
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (m_IsLocked)
        {
            BasePopUp.Show<IapPopUp>("IapPopUp");
        }
    }

    public void Unlock()
    {
        m_IsLocked = false;
        GetComponent<UGUIDrag>().enabled = true;
    }
}
