// MapPage: what its scene and prefabs hold, with the names that the map's code looks up.
using UnityEngine;
using UnityEngine.UI;
using static SceneBuilder;

public static partial class Scenes
{
    /// <summary>
    /// Builds three roots, MapPageManager, MapView and MapUI. The manager holds the view and UI
    /// controllers.
    /// </summary>
    static void MapPage()
    {
        var page = Add<MapPageManager>(Node(null, "MapPageManager"));
        page.m_PreloadSprites = new[] { "MapPage/Bg.jpg" };
        page.togetherParticle = Particle(page.transform, "TogetherParticle");

        var view = Add<MapPageViewController>(Node(null, "MapView"));
        page.viewController = view;
        view.container = Node(view.transform, "Container");
        view.bg = Sprite(view.container, "Bg");
        view.animsContainer = Node(view.container, "Anims");
        // Bella, Light and Pillow each get an Animator on their sprite under Anims.
        view.m_Bella = Add<Animator>(Sprite(view.animsContainer, "Bella").transform);
        view.m_Light = Add<Animator>(Sprite(view.animsContainer, "Light").transform);
        view.m_Pillow = Add<Animator>(Sprite(view.animsContainer, "Pillow").transform);
        view.m_LightMask = Sprite(view.container, "LightMask").transform;
        view.m_SceneMask = Sprite(view.container, "SceneMask").transform;
        Add<Animator>(view.m_SceneMask);
        view.m_LevelButtonRoot = Node(view.container, "Levels");
        // Input on the Levels layer is passed to the view as its receiver.
        Add<SpriteLayerInputManager>(view.m_LevelButtonRoot).m_Receiver = view;
        for (int i = 1; i <= 5; i++)
        {
            // Level Li sits at x = 2i - 6, giving -4 to 4, with y = i % 2 alternating 1, 0, 1, 0,
            // 1. Each level has Active_i, Lock_i and Select_i sprites, each with a Point child.
            Transform level = Node(view.m_LevelButtonRoot, "L" + i, 2f * i - 6f, i % 2);
            foreach (string state in new[] { "Active_", "Lock_", "Select_" })
                Node(Sprite(level, state + i).transform, "Point");
        }

        var ui = Add<MapUIController>(Node(null, "MapUI"));
        page.uiController = ui;
        ui.btnHome = (RectTransform)Image(ui.transform, "Home", -300f, 60f).transform;
        ui.btnMoregame = (RectTransform)Image(ui.transform, "Moregame", -300f, 170f).transform;
        // Sound is a Toggle on an image, while Home and Moregame are plain images.
        ui.btnSound = Add<Toggle>(Image(ui.transform, "Sound", 300f, 50f).transform);
        ui.btnStore = (RectTransform)Button(ui.transform, "Store", view.OpenShop, 200f, 60f).transform;
        ui.btnSkip = (RectTransform)Button(ui.transform, "Skip", page.Skip, 0f, 55f).transform;
        // The Skip button's touch scaling starts disabled.
        Add<UITouchScale>(ui.btnSkip).enabled = false;
        ui.m_TalkUI = Add<TalkUIController>(Node(ui.transform, "TalkUI"));
        // The right and left talk bubbles start inactive at x 150 and -150.
        ui.m_TalkUI.m_Right = Inactive(Image(ui.m_TalkUI.transform, "TalkRight", 150f, 0f));
        ui.m_TalkUI.m_Left = Inactive(Image(ui.m_TalkUI.transform, "TalkLeft", -150f, 0f));
    }

    static void RegisterMapPrefabs()
    {
        // Later closes the popup through BasePopUp.Close.
        Host.Prefabs["RateUsPopUp"] = () =>
        {
            var rate = Popup<RateUsPopUp>("RateUsPopUp");
            Button(rate.container, "Rate", rate.Rate);
            Button(rate.container, "Later", rate.Close, 0f, -100f);
            return rate.gameObject;
        };
    }
}
