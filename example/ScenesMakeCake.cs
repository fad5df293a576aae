// Level_MakeCake: what its scene and prefabs hold, with the names that the level's code looks up.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SceneBuilder;

public static partial class Scenes
{
    /// <summary>
    /// Builds three root objects, MakeCakePage, Game and UI. The page manager holds the game and UI
    /// controllers, and the UI's tools call back into the game controller.
    /// </summary>
    static void MakeCake()
    {
        Transform pageNode = Node(null, "MakeCakePage");
        var page = Add<MakeCakePageManager>(pageNode);
        // BasePageManager.Start loads these paths into the shared sprite dictionary.
        page.m_PreloadSprites = new[] { "Level_MakeCake/Bg.jpg", "Level_MakeCake/storyboard.png", "storyboard/storyBoard_2.png", "Level_MakeCake/SelectFruitBg.png" };
        page.togetherParticle = Particle(pageNode, "TogetherParticle");
        page.quanpingParticle = Particle(pageNode, "QuanpingParticle");
        page.levelfinishParticle = Particle(pageNode, "LevelFinishParticle");
        page.m_StoryController = Add<MakeCakeStoryController>(Node(pageNode, "Story"));

        var game = Add<MakeCakeGameController>(Node(null, "Game"));
        page.m_GameController = game;
        // Paths yields juice_0_1 to juice_0_4, and the collection initializer appends the two
        // joice_0 names, giving six entries.
        game.m_PreloadSprites = new List<string>(Paths("Level_MakeCake/ColorPalletPopup/juice_0_{0}.png", 4))
        {
            "Level_MakeCake/ColorPalletPopup/joice_0_1.png", "Level_MakeCake/ColorPalletPopup/joice_0_4.png"
        }.ToArray();
        game.m_BackgroundMusic = Resources.Load<AudioClip>("Level_MakeCake/bgm");
        game.m_CakeColorList = new[] { Color.white, new Color(1f, 0.6f, 0.7f), new Color(0.6f, 0.8f, 1f), new Color(1f, 0.9f, 0.4f), new Color(0.6f, 1f, 0.6f) };
        game.m_Container = Node(game.transform, "Container");
        game.m_Bg = Sprite(game.m_Container, "Bg");
        game.m_MagicWater = Particle(game.transform, "MagicWater");
        // Both points are local to the Game node: the pour starts at (1, 4) and ends at (0, 1).
        game.m_BottleDumpWaterStartPos = Node(game.transform, "BottleDumpWaterStart", 1f, 4f);
        game.m_BottleDumpWaterEndPos = Node(game.transform, "BottleDumpWaterEnd", 0f, 1f);

        Transform cakeNode = Node(game.m_Container, "Cake");
        game.m_Cake = Add<Cake>(cakeNode);
        game.m_CakeList = new List<Transform>();
        var layers = new List<Collider2D>();
        // Layer Cake i sits at y = 2.5 - i, giving 1.5, 0.5, -0.5 and -1.5. With a height of 1,
        // the four colliders stack from top to bottom without overlapping.
        for (int i = 1; i <= 4; i++)
        {
            BoxCollider2D layer = Collider(cakeNode, "Cake" + i, 0f, 2.5f - i, 3f, 1f);
            Add<SpriteRenderer>(layer.transform);
            for (int p = 1; p <= 4; p++)
                Node(layer.transform, "Point" + p, p * 0.6f - 1.5f, 0.3f);
            Node(layer.transform, "arrow");
            // Each layer gets a Fruit group and a Buffer group, each holding three inactive
            // sprites (Fruit1..3, Buffer1..3) loaded from Resources.
            foreach (string part in new[] { "Fruit", "Buffer" })
            {
                Transform styles = Node(layer.transform, part);
                for (int s = 1; s <= 3; s++)
                    Inactive(Sprite(styles, part + s)).sprite = Resources.Load<Sprite>("Level_MakeCake/" + part + s + ".png");
            }
            game.m_CakeList.Add(layer.transform);
            layers.Add(layer);
        }
        // L0 to L4 are five particle nodes, one more than there are layers, all at the cake's
        // origin.
        for (int i = 0; i <= 4; i++)
            Particle(Node(cakeNode, "L" + i), "Particle");
        // The card spans y 2.1 to 2.9, just above Cake1, which spans 1.0 to 2.0.
        BoxCollider2D card = Collider(cakeNode, "Card", 0f, 2.5f, 1.5f, 0.8f);
        game.m_Card = card.transform;
        Node(card.transform, "Point");
        Sprite(card.transform, "Bg");
        // One inactive SpriteRenderer is shared as the game's paint sprite and the cake's card
        // picture, so a change made through either is seen by both.
        game.m_PlayerPaintSprite = Inactive(Sprite(card.transform, "Picture"));
        game.m_Cake.m_CardPicture = game.m_PlayerPaintSprite;

        game.m_TopBufferRoot = Node(game.m_Container, "TopBufferRoot", 0f, 2.2f);
        // The top buffer root at y 2.2 holds One/Slot, Three/Slot1..Slot3 at x -1, 0 and 1, and
        // Idle.
        Node(Node(game.m_TopBufferRoot, "One"), "Slot");
        Transform three = Node(game.m_TopBufferRoot, "Three");
        for (int i = 1; i <= 3; i++)
            Node(three, "Slot" + i, i - 2f, 0f);
        Node(game.m_TopBufferRoot, "Idle");

        var ui = Add<MakeCakeUIController>(Node(null, "UI"));
        page.m_UiController = ui;
        // Home, Store and Moregame are plain Image nodes with no click listener here; the
        // controller only receives their RectTransforms.
        ui.m_BtnHome = (RectTransform)Image(ui.transform, "Home", -300f, 60f).transform;
        ui.m_BtnStore = (RectTransform)Image(ui.transform, "Store", -200f, 60f).transform;
        ui.m_BtnMoregame = (RectTransform)Image(ui.transform, "Moregame", -300f, 160f).transform;
        // The lambda reads ui.m_BtnProgress only when clicked, so assigning it two lines later is
        // early enough.
        Button progress = Button(ui.transform, "Progress", () => ui.ShowProgressPopup(ui.m_BtnProgress), 88f, -200f);
        Add<UITouchScale>(progress.transform);
        ui.m_BtnProgress = (RectTransform)progress.transform;
        Button complete = Button(ui.transform, "LevelComplete", page.ShowLevelComplete, 120f, -200f);
        Add<Animator>(complete.transform);
        ui.m_BtnLevelComplete = (RectTransform)complete.transform;

        ui.m_FirstBar = (RectTransform)Node(ui.transform, "FirstBar", -90f, 0f);
        Image(ui.m_FirstBar, "FirstBarBg");
        // Entry i - 1 is Tool i's hover handler, so Tool1 to Tool5 map to OnTool1Hover to
        // OnTool5Hover.
        var hovers = new UnityAction<CollisionTriggerTool>[] { game.OnTool1Hover, game.OnTool2Hover, game.OnTool3Hover, game.OnTool4Hover, game.OnTool5Hover };
        for (int i = 1; i <= 5; i++)
        {
            // The tools stack along y = 3 - i, giving 2, 1, 0, -1 and -2.
            Transform node = Image(ui.m_FirstBar, "Tool" + i, 0f, 3f - i).transform;
            // Tool5 targets only the card. Tool2 targets Cake2 to Cake4, since GetRange(1, 3)
            // skips Cake1. Every other tool targets all four layers.
            Collider2D[] targets = i == 5 ? new Collider2D[] { card } : i == 2 ? layers.GetRange(1, 3).ToArray() : layers.ToArray();
            Tool(node, hovers[i - 1], targets).iapShopType = IapPopUp.IapShopType.Full_Level;
        }
        // Looks Tool1 up by the name the loop gave it, then adds its drag-start handler, a Cap,
        // and Result/Juices with four inactive Juice images.
        Transform tool1 = ui.m_FirstBar.FindChild("Tool1");
        tool1.GetComponent<CollisionTriggerTool>().m_OnStartDrag.AddListener(game.OnTool1StartDrag);
        Node(tool1, "Cap", 0f, 26.7f);
        Transform juices = Node(Node(tool1, "Result"), "Juices");
        for (int i = 1; i <= 4; i++)
            Inactive(Image(juices, "Juice" + i));

        ui.m_SecondBar = (RectTransform)Node(ui.transform, "SecondBar", -120f, 0f);
        Node(Node(Node(ui.m_SecondBar, "ScrollBar"), "Viewport"), "Content");
        Button(ui.m_SecondBar, "CloseSecondBar", game.CloseSelectTopBuffer, 0f, 300f);
        // TopBuffers hangs under the UI root, not under SecondBar. It starts inactive at 100 by
        // 600 and is the only entry in m_BarContentList.
        var topBuffers = (RectTransform)Inactive(Node(ui.transform, "TopBuffers"));
        topBuffers.sizeDelta = new Vector2(100f, 600f);
        ui.m_BarContentList = new List<RectTransform> { topBuffers };
        for (int i = 1; i <= 6; i++)
        {
            // The variable is declared before the assignment so the click lambda can capture it
            // and read the finished icon when clicked. Icons sit at y = 250 - 100i, from 150 down
            // to -350, and only Top_6 is locked.
            ToolIconButton icon = null;
            icon = Icon(topBuffers, "Top_" + i, () => game.OnSelectTopBuffer(icon.gameObject), i == 6, 0f, 250f - 100f * i);
            Image(icon.transform, "Icon").sprite = Resources.Load<Sprite>("Level_MakeCake/TopBuffer/top_" + i + ".png");
        }
        // Top_1 is found by name as the default selection.
        game.m_DefaultSelectTopBuffer = topBuffers.FindChild("Top_1");
    }

    static void RegisterMakeCakePrefabs()
    {
        // The story board popup has only Bg and Board, with no close button.
        Host.Prefabs["StoryBoardPopup"] = () =>
        {
            var story = Popup<StoryBoardPopup>("StoryBoardPopup");
            story.m_Bg = Image(story.container, "Bg");
            story.m_Board = Image(story.container, "Board");
            return story.gameObject;
        };
        // Both prefabs share one builder. Passing a SelectBufferPopup compiles only because it is
        // a SelectFruitPopup.
        Host.Prefabs["SelectFruitPopup"] = () => SelectFruitPopup(Popup<SelectFruitPopup>("SelectFruitPopup"));
        Host.Prefabs["SelectBufferPopup"] = () => SelectFruitPopup(Popup<SelectBufferPopup>("SelectBufferPopup"));
        Host.Prefabs["ColorPalletPopup"] = ColorPalletPopup;
        Host.Prefabs["CardPaintPopup"] = CardPaintPopup;
        Host.Prefabs["MakeCakeChecklistPopup"] = () =>
        {
            var checklist = Popup<CheckListPopup>("MakeCakeChecklistPopup");
            // m_StepDone[k] is the Done image of Step k + 1.
            checklist.m_StepDone = new List<GameObject>();
            for (int i = 1; i <= 5; i++)
                checklist.m_StepDone.Add(Image(Image(checklist.container, "Step" + i).transform, "Done").gameObject);
            Button(checklist.container, "Close", checklist.Close, 200f, 200f);
            return checklist.gameObject;
        };
        Host.Prefabs["PresentPopup"] = () => Simple<PresentPopupController>("PresentPopup", "Present");
    }

    // Three styles, each a cake with Item1..Item5 to drag onto Slot1..Slot5 and a FlashTip; the third is locked.
    static GameObject SelectFruitPopup(SelectFruitPopup popup)
    {
        // buffer is non-null only for the buffer popup, and it chooses which hover and drag-start
        // handlers every item gets.
        var buffer = popup as SelectBufferPopup;
        popup.m_Bg = Image(popup.container, "Bg");
        // CakePlate starts inactive and fully transparent; DragBar starts inactive at y -400.
        popup.m_CakePlate = (RectTransform)Inactive(Image(popup.container, "CakePlate", 0f, 91f)).transform;
        popup.m_CakePlate.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        popup.m_DragBar = (RectTransform)Inactive(Image(popup.container, "DragBar", 0f, -400f)).transform;
        popup.m_SelectStyleRoot = new List<RectTransform>();
        popup.m_CakeImage = new List<Image>();
        popup.m_DragStartSlot = new List<Transform>();
        popup.m_DragEndSlot = new List<Transform>();
        popup.m_CakeList = new List<RectTransform>();
        popup.m_DragItemList = new List<RectTransform>();
        for (int s = 1; s <= 3; s++)
        {
            // A per-iteration copy is needed because a for loop's variable is shared by every
            // lambda; this gives the styles the 0-based indices 0, 1 and 2.
            int style = s - 1;
            // Style icons sit at x = 150s - 300, giving -150, 0 and 150.
            ToolIconButton icon = Icon(popup.container, "Style" + s, () => popup.SelectStyle(style), s == 3, 150f * s - 300f, 0f);
            popup.m_SelectStyleRoot.Add((RectTransform)icon.transform);
            Image cake = Image(icon.transform, "Cake");
            // Moving Cake to sibling index 0 puts it ahead of the Lock child that Icon already
            // added.
            cake.transform.SetSiblingIndex(0);
            popup.m_CakeImage.Add(cake);
            Inactive(Image(cake.transform, "FlashTip")).color = new Color(1f, 1f, 1f, 0f);
            for (int i = 1; i <= 5; i++)
            {
                // Slot i and Item i share x = 20i - 60 (-40 to 40) and y 10, so each item starts
                // on its own slot, and that slot is its only target.
                BoxCollider2D slot = Collider(cake.transform, "Slot" + i, 20f * i - 60f, 10f, 16f, 16f);
                CollisionTriggerTool tool = Tool(Image(cake.transform, "Item" + i, 20f * i - 60f, 10f).transform,
                    buffer != null ? (UnityAction<CollisionTriggerTool>)buffer.OnBufferHover : popup.OnFruitHover, slot);
                tool.m_OnStartDrag.AddListener(t => { if (buffer != null) buffer.OnDragBufferStart(); else popup.OnDragFruitStart(); });
                // Both the tool and its drag start disabled.
                tool.enabled = tool.drager.enabled = false;
            }
        }
        // Close here calls ClosePopup, not BasePopUp.Close.
        Button(popup.container, "Close", popup.ClosePopup, 200f, 200f);
        return popup.gameObject;
    }

    static GameObject ColorPalletPopup()
    {
        var palette = Popup<ColorPaletterPopup>("ColorPalletPopup");
        palette.m_Bottles = new List<Transform>();
        for (int i = 1; i <= 4; i++)
        {
            // A per-iteration copy gives bottles 0 to 3; the buttons sit at x = 100i - 250, giving
            // -150, -50, 50 and 150.
            int bottle = i - 1;
            Button button = Button(palette.container, "Bottle" + i, () => palette.OnSelectBottle(bottle), 100f * i - 250f, 0f);
            foreach (string part in new[] { "Water", "Body", "Cap" })
                Image(button.transform, part);
            palette.m_Bottles.Add(button.transform);
        }
        return palette.gameObject;
    }

    // The paper is the card, Corner1..Corner4 points on it to paint strokes towards; CardColor1..4 and Done.
    static GameObject CardPaintPopup()
    {
        var paint = Popup<CardPaintPopup>("CardPaintPopup");
        paint.m_Paper = (RectTransform)Image(paint.container, "Paper").transform;
        // The paper takes its size from the game controller's static card width and height.
        paint.m_Paper.sizeDelta = new Vector2(MakeCakeGameController.s_CakeCardWidth, MakeCakeGameController.s_CakeCardHeight);
        for (int i = 1; i <= 4; i++)
        {
            // Corner1 is at (-100, 60), Corner2 at (100, 60), Corner3 at (-100, -60) and Corner4
            // at (100, -60).
            Node(paint.m_Paper, "Corner" + i, i % 2 == 1 ? -100f : 100f, i <= 2 ? 60f : -60f);
            int color = i - 1;
            // The color buttons sit at x = 60i - 150, giving -90, -30, 30 and 90, all at y -120;
            // each passes its 0-based index.
            Button(paint.container, "CardColor" + i, () => paint.OnSelectCardColor(color), 60f * i - 150f, -120f);
        }
        Button(paint.container, "Done", paint.OnDone, 150f, -180f);
        return paint.gameObject;
    }
}
