// Level_Party: what its scene and the decoration light prefab hold, with the names that the level's code looks up.
using UnityEngine;
using static SceneBuilder;

public static partial class Scenes
{
    /// <summary>
    /// The DecoraLight sprite at (0, 3) is its own root. It carries the view controller, which
    /// holds that same SpriteRenderer.
    /// </summary>
    static void Party()
    {
        var page = Add<PartyDecoaManager>(Node(null, "PartyPage"));
        // The preload list is select/1.png to select/4.png.
        page.m_PreloadSprites = Paths("Level_Party/decoalight/select/{0}.png", 4);
        page.togetherParticle = Particle(page.transform, "TogetherParticle");
        page.quanpingsmallParticle = Particle(page.transform, "QuanpingSmallParticle");
        SpriteRenderer light = Sprite(null, "DecoraLight", 0f, 3f);
        page.viewController = Add<PartyDecoaViewController>(light.transform);
        page.viewController.m_DecoraLight = light;
    }

    // Style1..Style4 (Style4 locked); SelectN holds Top, Bottom, FlashTips, Place1.., Part1.. and the BottomPart points.
    static GameObject DecoraLightPopup()
    {
        var popup = Popup<DecoraLightPopupController>("DecoraLightPopup");
        popup.styles = Node(popup.container, "Styles");
        popup.bgKuang = Inactive(Image(popup.container, "bgKuang")).transform;
        popup.handTip = (RectTransform)Inactive(Image(popup.container, "HandTip")).transform;
        Button(popup.container, "Close", popup.ClosePopup, 200f, 200f);
        for (int s = 1; s <= 4; s++)
        {
            // Declared inside the loop, so each icon's lambda keeps its own "1" to "4".
            string style = s.ToString();
            // Icons sit at x = 100s - 250, giving -150, -50, 50 and 150.
            Icon(popup.styles, "Style" + s, () => popup.OnSelectSytle(style), s == 4, 100f * s - 250f, 0f);
            // Every SelectN root starts inactive, and so does its Top image.
            Transform root = Inactive(Node(popup.container, "Select" + s));
            Inactive(Image(root, "Top", 0f, 100f));
            Image(root, "Bottom", 0f, 40f);
            Image(root, "FlashTips").color = new Color(1f, 1f, 1f, 0f);
            Transform places = Node(root, "Places");
            Transform parts = Node(root, "Parts");
            Transform bottom = Inactive(Node(root, "BottomPart"));
            // Select2 gets five parts; the others get four.
            for (int i = 1; i <= (s == 2 ? 5 : 4); i++)
            {
                // Each part starts on its own place at x = 30i - 90; its bottom point is at x =
                // 60i - 180, y -200.
                BoxCollider2D place = Collider(places, "Place" + i, 30f * i - 90f, 100f, 24f, 24f);
                Tool(Image(parts, "Part" + i, 30f * i - 90f, 100f).transform, popup.OnPartHover, place)
                    .m_OnStartDrag.AddListener(tool => popup.ShowFlashTips());
                Node(bottom, "Part" + i, 60f * i - 180f, -200f);
            }
        }
        return popup.gameObject;
    }
}
