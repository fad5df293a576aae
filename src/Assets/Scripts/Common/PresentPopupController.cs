/// <summary>
/// Popup that, on closing, loads MapPage half a second later through Loading.
/// </summary>
public class PresentPopupController : BasePopUp
{
    protected override void OnClose()
    {
        base.OnClose();
        Loading.Create("MapPage", 0.5f);
    }
}
