using UnityEngine;
using UnityEngine.EventSystems;

// Takes the taps on the sprites below it and hands each to its receiver's OnClick.
public class SpriteLayerInputManager : MonoBehaviour, IPointerClickHandler
{
    public class TouchEvent
    {
        public GameObject pointerOnObject;
    }

    public MonoBehaviour m_Receiver;

    public void OnPointerClick(PointerEventData eventData)
    {
        m_Receiver.SendMessage("OnClick", new TouchEvent { pointerOnObject = eventData.pointerEnter });
    }
}
