/*
 * Extends the lockable tool so that, each frame while its UGUIDrag is dragging, the drag target's
 * position is tested against a list of 2D colliders. The first active one that contains the point
 * becomes currentCollider. The drag is then marked as not dragging, so m_OnHover fires once and
 * the later OnEndDrag does not tween the object back. m_OnStartDrag fires at drag start only when
 * the tool is unlocked.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class CollisionTriggerTool : BaseTool
{
    public class ToolEvent : UnityEvent<CollisionTriggerTool>
    {
    }

    public UGUIDrag drager;
    public List<Collider2D> m_Targets = new List<Collider2D>();
    public GameObject m_DraggingTip;
    public ToolEvent m_OnStartDrag = new ToolEvent();
    public ToolEvent m_OnHover = new ToolEvent();

    [HideInInspector] public Collider2D currentCollider;

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        if (!m_IsLocked)
        {
            m_OnStartDrag.Invoke(this);
        }
    }

    // While dragged, the first target under the dragged object is the one hovered: once a drag.
    void Update()
    {
        if (!drager.isDragging)
            return;
        Vector2 point = drager.dragTarget.position;
        // The c check skips destroyed or missing entries; when nothing matches, currentCollider is
        // null again.
        currentCollider = m_Targets.FirstOrDefault(c => c && c.isActiveAndEnabled && c.OverlapPoint(point));
        if (currentCollider)
        {
            drager.isDragging = false;
            m_OnHover.Invoke(this);
        }
    }

    public void SetDragEnable(bool enable)
    {
        drager.enabled = enable;
    }

    public void HideDraggingTip()
    {
        if (m_DraggingTip)
        {
            m_DraggingTip.SetActive(false);
        }
    }
}
