// The scenes and the prefabs that they open, registered with the host by name.
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

public static partial class Scenes
{
    /// <summary>
    /// Scene builders are keyed by scene name and popup factories by prefab name. Program.Main
    /// calls this before it prints its usage line, so that line can list the scene keys.
    /// </summary>
    public static void Register()
    {
        Host.Scenes["MapPage"] = MapPage;
        Host.Scenes["Level_MakeCake"] = MakeCake;
        Host.Scenes["Level_Makeup"] = Makeup;
        Host.Scenes["Level_Party"] = Party;
        Host.Prefabs["BlockLayer2"] = BlockLayer2;
        Host.Prefabs["IapPopUp"] = Shop;
        RegisterMapPrefabs();
        RegisterMakeCakePrefabs();
        RegisterMakeupPrefabs();
        Host.Prefabs["DecoraLightPopup"] = DecoraLightPopup;
    }

    /// <summary>
    /// A transparent image (alpha 0) carrying a BlockLayer, returned as its GameObject.
    /// </summary>
    static GameObject BlockLayer2()
    {
        Image overlay = Image(null, "BlockLayer");
        Add<BlockLayer>(overlay.transform);
        overlay.color = new Color(0f, 0f, 0f, 0f);
        return overlay.gameObject;
    }

    static GameObject Shop()
    {
        var shop = Popup<IapPopUp>("IapPopUp");
        Button(shop.container, "Buy", shop.Buy);
        Button(shop.container, "Close", shop.Close, 200f, 200f);
        return shop.gameObject;
    }

    /// <summary>
    /// Builds a popup from plain images with a Close button at (200, 200) that calls
    /// BasePopUp.Close.
    /// </summary>
    static GameObject Simple<T>(string name, params string[] images) where T : BasePopUp
    {
        var popup = Popup<T>(name);
        foreach (string image in images)
            Image(popup.container, image);
        Button(popup.container, "Close", popup.Close, 200f, 200f);
        return popup.gameObject;
    }
}
