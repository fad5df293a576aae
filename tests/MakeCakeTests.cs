/*
 * Plays the MakeCake level from a fresh start in each test. Each test drives the level with
 * semicolon-separated wait, drag and tap commands, then checks which objects exist, the controller
 * flags, saved PlayerPrefs and the captured console output. "wait 9" recurs at the start of most
 * scripts because the storyboard is gone by then and the first bar is in place, as the first test
 * shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MakeCakeTests : Play
{
    /// <summary>
    /// Fills all five slots. The fruit test shows that the layer changes only after the fifth item
    /// is placed, so scripts that need a finished step use this whole sequence.
    /// </summary>
    const string Fruits = "wait 3;drag Item1 Slot1;drag Item2 Slot2;drag Item3 Slot3;drag Item4 Slot4;drag Item5 Slot5;wait 4";

    /// <summary>
    /// Both properties read Instance on every access, so after a second Start in the same test they
    /// point at the newly loaded objects.
    /// </summary>
    MakeCakePageManager Page { get { return MakeCakePageManager.Instance; } }
    MakeCakeGameController Game { get { return MakeCakeGameController.Instance; } }

    /// <summary>
    /// Reads the material's "_Color" property rather than SpriteRenderer.color; layer is a
    /// zero-based index into m_CakeList.
    /// </summary>
    Color LayerColor(int layer)
    {
        return Game.m_CakeList[layer].GetComponent<SpriteRenderer>().material.GetColor("_Color");
    }

    [Fact]
    public void StartShowsTheStoryboardThenTheFirstBar()
    {
        Start("Level_MakeCake");
        Run("wait 1");
        Assert.True(Shown("StoryBoardPopup"));
        Assert.False(Shown("FirstBar"));
        // The 1 + 8 seconds here are the 9 that the other tests wait before using a tool.
        Run("wait 8");
        Assert.Contains("sound Level_MakeCake/lv2story", printed.ToString());
        Assert.Contains("music Level_MakeCake/bgm", printed.ToString());
        Assert.False(Shown("StoryBoardPopup"));
        // The last argument is the number of decimal places compared, so 85.004 would still pass.
        Assert.Equal(85f, ((RectTransform)Find("FirstBar").transform).anchoredPosition.x, 2);
    }

    [Fact]
    public void JuiceColoursTheLayerItWasPouredOn()
    {
        Start("Level_MakeCake");
        Run("wait 9;drag Tool1 Cake2;wait 1;tap Bottle3;wait 3");
        // Dropping on Cake2 tints index 1 with colour 3 from Bottle3, while layer 0 keeps colour
        // 0, so only the targeted layer changes.
        Assert.Equal(Game.m_CakeColorList[3], LayerColor(1));
        Assert.Equal(Game.m_CakeColorList[0], LayerColor(0));
        Assert.True(Shown("Juice3"));
        Assert.False(Shown("Juice1"));
        Assert.True(Page.STEP_1);
    }

    [Fact]
    public void FruitGoesOntoTheLayerOnlyOnceAllFiveArePlaced()
    {
        Start("Level_MakeCake");
        Run("wait 9;drag Tool2 Cake3;wait 2;tap Style2;wait 3;drag Item1 Slot1;drag Item2 Slot2;drag Item3 Slot3;drag Item4 Slot4;wait 4");
        // With only four of five items placed, the step is still open.
        Assert.False(Page.STEP_2);
        Run("drag Item5 Slot5;wait 6");
        Assert.True(Page.STEP_2);
        Assert.False(Shown("SelectFruitPopup"));
        // Cake3 maps to index 2, and Style2 shows Fruit2 but is saved as 1 under the "Cake2_Fruit"
        // key.
        Assert.True(Game.m_CakeList[2].FindChild("Fruit/Fruit2").gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Cake2_Fruit"));
    }

    [Fact]
    public void CreamGoesOntoTheLayer()
    {
        Start("Level_MakeCake");
        Run("wait 9;drag Tool3 Cake1;wait 2;tap Style1;" + Fruits);
        Assert.True(Page.STEP_3);
        Assert.True(Game.m_CakeList[0].FindChild("Buffer/Buffer1").gameObject.activeSelf);
        // Style1 on Cake1 is saved as 0 under "Cake0_Buffer", the same one-based button to
        // zero-based value shift.
        Assert.Equal(0, PlayerPrefs.GetInt("Cake0_Buffer"));
    }

    [Fact]
    public void TopDecorationReplacesTheLastOneWithOneOrThreeCopies()
    {
        Start("Level_MakeCake");
        // Taken before the tool is used; the child count of this node is the number of decoration
        // copies on show.
        Transform idle = Game.m_TopBufferRoot.FindChild("Idle");
        Run("wait 9;drag Tool4 Cake1;wait 3");
        Assert.Equal(3, idle.childCount);
        Run("tap Top_4;wait 1");
        // Top_4 leaves a single copy, then Top_2 replaces it with three, so each choice removes
        // the previous one.
        Assert.Equal(1, idle.childCount);
        Run("tap Top_2;wait 1");
        Assert.Equal(3, idle.childCount);
        Assert.All(Enumerable.Range(0, 3), i => Assert.EndsWith("top_2.png", idle.GetChild(i).GetComponent<SpriteRenderer>().sprite.name));
        Assert.False(Page.STEP_4);
        // Picking decorations does not finish the step; closing the second bar does.
        Run("tap CloseSecondBar;wait 2");
        Assert.True(Page.STEP_4);
        Assert.False(Shown("SecondBar"));
    }

    [Fact]
    public void PaintedCardAndItsColourGoOntoTheCake()
    {
        Start("Level_MakeCake");
        Run("wait 9;drag Tool5 Card;wait 2;drag Paper Corner1;drag Paper CardColor1;tap CardColor2;wait 1;tap Done;wait 2");
        Assert.True(Page.STEP_5);
        // Tapping CardColor2 selects entry 1 of the colour list.
        Assert.Equal(Cake.s_CakeCardColorList[1], Game.m_Card.FindChild("Bg").GetComponent<SpriteRenderer>().color);
        Texture2D card = Find("Picture").GetComponent<SpriteRenderer>().sprite.texture;
        // The centre of the card is painted black, while the probed corner pixels stay fully
        // transparent.
        Assert.Equal(Color.black, card.GetPixel(MakeCakeGameController.s_CakeCardWidth / 2, MakeCakeGameController.s_CakeCardHeight / 2));
        Assert.Equal(new Color(0, 0, 0, 0), card.GetPixel(MakeCakeGameController.s_CakeCardWidth - 3, 3));
        Assert.Equal(new Color(0, 0, 0, 0), card.GetPixel(25, MakeCakeGameController.s_CakeCardHeight - 44));
        // Four values per pixel: a 10 by 10 card would need 400.
        Assert.Equal(card.width * card.height * 4, Game.m_Cake.m_CardData.Length);
    }

    [Fact]
    public void ChecklistShowsTheStepsDone()
    {
        Start("Level_MakeCake");
        Run("wait 9");
        // The flags are set directly, so the checklist is checked without playing each step.
        Page.STEP_2 = Page.STEP_4 = true;
        Run("tap Progress;wait 1");
        Assert.Equal(new[] { false, true, false, true, false },
            Enumerable.Range(1, 5).Select(i => Find("Step" + i).transform.FindChild("Done").gameObject.activeSelf));
    }

    [Fact]
    public void CompletingTheLevelOpensLevelThreeOnTheMap()
    {
        Start("Level_MakeCake");
        Run("wait 9");
        Page.STEP_1 = Page.STEP_2 = Page.STEP_3 = Page.STEP_4 = true;
        Page.CheckLevelComplete();
        Assert.Equal(120f, Page.m_UiController.m_BtnLevelComplete.anchoredPosition.x, 2);
        Run("drag Tool5 Card;wait 2;tap Done;wait 2");
        Page.CheckLevelComplete();
        // With four steps done the button stays at x 120; finishing the card moves it to -88.
        Assert.Equal(-88f, Page.m_UiController.m_BtnLevelComplete.anchoredPosition.x, 2);
        // Counted as a whole printed line, so the sound is heard once even though
        // CheckLevelComplete ran twice.
        Assert.Equal(1, Count("sound UI/MagicWand"));
        Run("tap LevelComplete;wait 3;tap Close;wait 3");
        Assert.Equal("MapPage", Host.currentScene);
        Assert.Equal(3, UnlockManager.instance.GetUnlockMapLevel());
        Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
        Assert.True(Shown("Lock_3"));
        Run("tap Skip;wait 2");
        Assert.True(Shown("Select_3"));
        Assert.True(Shown("Active_1"));
        Assert.Equal(3, PlayerPrefs.GetInt("currentLv"));
    }

    [Fact]
    public void LockedContentOpensTheShopUntilAPurchaseUnlocksIt()
    {
        Start("Level_MakeCake");
        Run("wait 9;drag Tool4 Cake1;wait 3;tap Top_6;wait 1;tap Buy");
        Assert.True(Shown("IapPopUp"));
        Assert.Contains("purchase Full_Level: not paid", printed.ToString());
        Assert.True(Find("Top_6").GetComponent<ToolIconButton>().m_IsLocked);

        // A second Start resets the host and applies both purchases; printed keeps accumulating
        // across both runs.
        Start("Level_MakeCake", "Full_Contents", "Full_Level");
        // Forcing the lock flag back on for this tool still lets its popup open, as the next
        // assert requires.
        Page.m_UiController.m_FirstBar.FindChild("Tool2").GetComponent<BaseTool>().m_IsLocked = true;
        Run("wait 9;drag Tool2 Cake3;wait 2");
        Assert.True(Shown("SelectFruitPopup"));
        Run("tap Close;wait 3;drag Tool4 Cake1;wait 3;tap Top_6;wait 1");
        Assert.False(Shown("IapPopUp"));
        // The purchased Top_6 places a single copy instead of opening the shop.
        Assert.Equal(1, Game.m_TopBufferRoot.FindChild("Idle").childCount);
    }

    [Fact]
    public void CakeIsSavedPerLayerAndTypeAndCleared()
    {
        Start("Level_MakeCake");
        // Type 0 stores the colour and type 2 the cream, according to the values read back below.
        Game.m_Cake.SetCakeInfo(3, 0, 2);
        Game.m_Cake.SetCakeInfo(3, 2, 1);
        var loaded = Game.gameObject.AddComponent<Cake>();
        loaded.LoadCake();
        // Fruit on layer 3 was never set, so it loads as -1.
        Assert.Equal(new[] { 2, -1, 1 }, new[] { loaded.m_CakeList[3].m_Color, loaded.m_CakeList[3].m_Fruit, loaded.m_CakeList[3].m_Buffer });
        Assert.Equal(0, loaded.m_CakeList[2].m_Color);
        // After clearing, a reload gives the defaults of colour 0 and cream -1.
        Cake.ClearSavedCake();
        loaded.LoadCake();
        Assert.Equal(0, loaded.m_CakeList[3].m_Color);
        Assert.Equal(-1, loaded.m_CakeList[3].m_Buffer);
    }

    [Fact]
    public void PopupClosesAnimatedThenRaisesItsEventAndIsDestroyed()
    {
        Start("Level_MakeCake");
        var shop = BasePopUp.Show<IapPopUp>("IapPopUp");
        bool closed = false;
        shop.onCloseEvent.AddListener(() => closed = true);
        Run("wait 1");
        shop.Close();
        Run("wait 0.4");
        // At 0.4 seconds the close animation is still shrinking the container and the event has
        // not fired.
        Assert.False(closed);
        Assert.True(shop.container.localScale.x > 0f);
        Run("wait 0.4");
        Assert.True(closed);
        // Unity's bool conversion is true while the object lives, so the event fires before
        // destruction, which happens within the next two seconds.
        Assert.True(shop);
        Run("wait 2");
        Assert.False(shop);
    }

    [Fact]
    public void ToolDroppedBesideTheCakeGoesBack()
    {
        Start("Level_MakeCake");
        Run("wait 9");
        Vector3 start = Find("Tool2").transform.position;
        Run("drag Tool2 Home;wait 1");
        // A drop on Home rather than a cake returns the tool to its exact start position and opens
        // nothing.
        Assert.Equal(start, Find("Tool2").transform.position);
        Assert.False(Shown("SelectFruitPopup"));
    }
}
