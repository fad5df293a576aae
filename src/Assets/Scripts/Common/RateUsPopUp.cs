/// <summary>
/// Popup whose Rate action saves the rated flag through UnlockManager and then closes.
/// </summary>
public class RateUsPopUp : BasePopUp
{
    public void Rate()
    {
        UnlockManager.instance.SetRateused();
        Close();
    }
}
