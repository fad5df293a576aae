/*
 * Runs the ring choice as a loop. When the choice popup closes, picking under the bed opens a
 * popup that reopens the choice when it closes. Picking the table opens the ring popup; if that
 * popup closes complete, it calls ShowOnElla and shows m_EllaRing. Any other item ends the loop.
 */
using UnityEngine;

public class MakeupStoryViewController : MonoBehaviour
{
    [HideInInspector] public bool clickedUnderBed;

    public GameObject m_EllaRing;

    public void ShowRingSelect()
    {
        RingSelectPopupController popup = BasePopUp.Show<RingSelectPopupController>("RingSelectPopup");
        // currentClickItem is read when the popup closes, not when the listener is added.
        popup.onCloseEvent.AddListener(() => OnRingSelectClosed(popup.currentClickItem));
    }

    void OnRingSelectClosed(RingSelectPopupController.ClickItem item)
    {
        if (item == RingSelectPopupController.ClickItem.UnderBed)
        {
            BasePopUp.Show<UnderBedPopupController>("UnderBedPopup").onCloseEvent.AddListener(ShowRingSelect);
        }
        else if (item == RingSelectPopupController.ClickItem.OnTable)
        {
            RingPopupController ring = BasePopUp.Show<RingPopupController>("RingPopup");
            ring.onCloseEvent.AddListener(() =>
            {
                if (ring.isComplete)
                {
                    ring.ShowOnElla();
                    m_EllaRing.SetActive(true);
                }
            });
        }
    }
}
