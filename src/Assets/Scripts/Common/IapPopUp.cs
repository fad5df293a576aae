/// <summary>
/// Popup that asks the plugin to buy the item named by m_ShopType's enum name, and closes only when
/// Buy returns true.
/// </summary>
public class IapPopUp : BasePopUp
{
    public enum IapShopType
    {
        Full_Level,
        Full_Contents,
    }

    public IapShopType m_ShopType;

    public void Buy()
    {
        if (PluginManager.Instance.Buy(m_ShopType.ToString()))
        {
            Close();
        }
    }
}
