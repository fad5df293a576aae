// Stand-ins for the ad / in-app-purchase plug-in bridge (PluginManager) and the analytics module tracker
// (ModuleManager). Billing is not rebuilt: every purchase answers unpaid; only a test's own call may set one.
using System;
using System.Collections.Generic;

public class PluginManager
{
    public static readonly PluginManager Instance = new PluginManager();
    readonly HashSet<string> m_Owned = new HashSet<string>();

    public bool IsAdRemovedByIAP { get { return IsPurchased("RemoveAds"); } }
    public bool IsPurchased(string productId) { return m_Owned.Contains(productId); }

    public bool Buy(string productId)
    {
        Console.WriteLine("purchase " + productId + ": not paid");
        return false;
    }

    // For tests only: what a store would report as owned.
    public void SetPurchasedForTest(string productId) { m_Owned.Add(productId); }
    public void ClearPurchasesForTest() { m_Owned.Clear(); }
}

public class ModuleManager
{
    public static readonly ModuleManager Instance = new ModuleManager();
    public string currentModule;
    public void EnterModule(string module, bool showAds) { currentModule = module; }
}
