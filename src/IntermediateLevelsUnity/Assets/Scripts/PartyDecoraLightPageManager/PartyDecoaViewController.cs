using UnityEngine;
using UnityEngine.EventSystems;

// The room's decoration light: tapping it opens the light popup, which ends by showing the chosen style here.
public class PartyDecoaViewController : MonoBehaviour, IPointerClickHandler
{
    public SpriteRenderer m_DecoraLight;

    public void OnPointerClick(PointerEventData eventData)
    {
        BasePopUp.Show<DecoraLightPopupController>("DecoraLightPopup", m_DecoraLight.transform);
    }

    public void ChangeDecoraLight(string style)
    {
        m_DecoraLight.sprite = BasePageManager.loadedSprite["Level_Party/decoalight/select/" + style + ".png"];
    }
}
