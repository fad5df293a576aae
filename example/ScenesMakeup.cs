// Level_Makeup: what its scene and the ring prefabs hold, with the names that the level's code looks up.
using System.Linq;
using UnityEngine;
using static SceneBuilder;

public static partial class Scenes
{
    /// <summary>
    /// Builds the page manager and a separate Room root that carries the story view controller.
    /// </summary>
    static void Makeup()
    {
        var page = Add<MakeupPageManager>(Node(null, "MakeupPage"));
        // The five r-N paths plus eight fixed paths give thirteen preload entries.
        page.m_PreloadSprites = Paths("Level_Makeup/ringpopup/r-{0}.png", 5).Concat(new[]
        {
            "Level_Makeup/ringpopup/Ring.png", "Level_Makeup/ringpopup/Bg.png", "Level_Makeup/ringpopup/wire.png",
            "Level_Makeup/ringpopup/text.png", "Level_Makeup/ringpopup/ontableBtn.png", "Level_Makeup/ringpopup/underBed.png",
            "Level_Makeup/underBedPic.png", "comm/box/bg.png"
        }).ToArray();
        page.togetherParticle = Particle(page.transform, "TogetherParticle");
        page.ringParticle = Particle(page.transform, "RingParticle");
        page.storyViewController = Add<MakeupStoryViewController>(Node(null, "Room"));
        // Ella sits at (0.9, -1.5) with an inactive EllaRing child, which the story view
        // controller holds as m_EllaRing.
        SpriteRenderer ella = Sprite(page.storyViewController.transform, "Ella", 0.9f, -1.5f);
        page.storyViewController.m_EllaRing = Inactive(Sprite(ella.transform, "EllaRing")).gameObject;
    }

    static void RegisterMakeupPrefabs()
    {
        // Two choice buttons sit at x -100 and 100, with no close button.
        Host.Prefabs["RingSelectPopup"] = () =>
        {
            var select = Popup<RingSelectPopupController>("RingSelectPopup");
            select.bg = Image(select.container, "Bg");
            select.txt = Image(select.container, "Text");
            select.onTable = Button(select.container, "OnTable", select.OnClickOnTable, -100f, 0f);
            select.underBed = Button(select.container, "UnderBed", select.OnClickUnderBed, 100f, 0f);
            return select.gameObject;
        };
        Host.Prefabs["UnderBedPopup"] = () =>
        {
            var underBed = Popup<UnderBedPopupController>("UnderBedPopup");
            underBed.bg = Image(underBed.container, "Bg");
            Button(underBed.container, "Close", underBed.Close, 200f, 200f);
            return underBed.gameObject;
        };
        Host.Prefabs["RingPopup"] = RingPopup;
    }

    // Part1..Part5 sit on the ring; they fly to the bottom points and go back by a drag onto Place1..Place5.
    static GameObject RingPopup()
    {
        var ring = Popup<RingPopupController>("RingPopup");
        ring.bg = Image(ring.container, "Bg");
        ring.ring = Image(ring.container, "Ring", 0f, 100f);
        ring.wire = Image(ring.container, "Wire", 0f, 100f);
        // The wire starts fully transparent.
        ring.wire.color = new Color(1f, 1f, 1f, 0f);
        ring.topPartsPoints = Node(ring.container, "Places");
        ring.topParts = Node(ring.container, "Parts");
        // The bottom points group starts inactive.
        ring.bottomPartsPoints = Inactive(Node(ring.container, "BottomPoints"));
        var parts = new UnityEngine.UI.Image[5];
        for (int i = 1; i <= 5; i++)
        {
            // Place i and Part i share x = 30i - 90 (-60 to 60) at y 100, so each part starts on
            // its place. Bottom point Part i sits at x = 60i - 180 (-120 to 120) at y -200,
            // reusing the part names under another parent.
            BoxCollider2D place = Collider(ring.topPartsPoints, "Place" + i, 30f * i - 90f, 100f, 24f, 24f);
            parts[i - 1] = Image(ring.topParts, "Part" + i, 30f * i - 90f, 100f);
            Node(ring.bottomPartsPoints, "Part" + i, 60f * i - 180f, -200f);
            CollisionTriggerTool tool = Tool(parts[i - 1].transform, ring.OnPartHover, place);
            // Starting a drag shows the light. The HideLight listener is added after the one Tool
            // added for OnPartHover, so both run on each hover.
            tool.m_OnStartDrag.AddListener(dragged => ring.ShowLight());
            tool.m_OnHover.AddListener(landed => ring.HideLight());
        }
        // part1 to part5 are the same images stored in the parts array.
        ring.part1 = parts[0];
        ring.part2 = parts[1];
        ring.part3 = parts[2];
        ring.part4 = parts[3];
        ring.part5 = parts[4];
        ring.proBar = Add<ProgressBar>(Node(ring.container, "ProgressBar", 0f, -300f));
        ring.proBar.m_Fill = Image(ring.proBar.transform, "Fill").transform;
        // An x scale of 0 makes the bar start empty.
        ring.proBar.m_Fill.localScale = new Vector3(0f, 1f, 1f);
        ring.handTip = (RectTransform)Inactive(Image(ring.container, "HandTip")).transform;
        return ring.gameObject;
    }
}
