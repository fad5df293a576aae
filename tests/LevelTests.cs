/*
 * Drives the map page and two level scenes through typed taps, drags and waits, then checks the
 * objects, saved PlayerPrefs, printed output and controller state they leave behind. OpenMap
 * writes the saved map level, completed-level count and first-visit flag before it loads MapPage,
 * so the map reads them as it loads. Each test then checks one rule of the map or of a level's
 * popup.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    void OpenMap(int mapLevel, int completed = 0, bool visited = true)
    {
        // The prefs are set after this Start and before the MapPage load, so the map scene is
        // built from these values.
        Start("Level_Party");
        PlayerPrefs.SetInt("mapLevel", mapLevel);
        PlayerPrefs.SetInt("lvCompleteCount", completed);
        PlayerPrefs.SetInt("mapEntered", visited ? 1 : 0);
        Host.LoadScene("MapPage");
        Run("wait 0.1");
    }

    [Fact]
    public void FirstVisitPlaysTheStoryUntilSkipped()
    {
        OpenMap(1, visited: false);
        Run("wait 6");
        Assert.True(Shown("TalkRight"));
        // While the story plays, the first level marker is still at scale 0; after Skip it is
        // expected to grow back to 1, compared to two decimal places.
        Assert.Equal(0f, Find("L1").transform.localScale.x);
        Run("tap Skip;wait 2");
        Assert.False(Shown("TalkRight"));
        Assert.Equal(1f, Find("L1").transform.localScale.x, 2);
        Assert.True(Shown("Select_1") && Shown("Lock_2"));
        Assert.Equal("standby1", Find("Bella").GetComponent<Animator>().state);
    }

    [Fact]
    public void IntroDependsOnTheLevelsDone()
    {
        OpenMap(3);
        Assert.Equal("standby1", Find("Bella").GetComponent<Animator>().state);
        OpenMap(5);
        Assert.Equal("map2", Find("Bella").GetComponent<Animator>().state);
        // Loading MapPage again with the same prefs expects standby1, so the map2 intro is
        // expected only on the first load at that level.
        Host.LoadScene("MapPage");
        Run("wait 0.1");
        Assert.Equal("standby1", Find("Bella").GetComponent<Animator>().state);
        OpenMap(6);
        Assert.Equal("standby3", Find("Bella").GetComponent<Animator>().state);
    }

    [Fact]
    public void RateUsComesOnEveryThirdLevelUntilRated()
    {
        // With 2 levels done no rate popup appears; with 3 done it does, and once Rate has been
        // tapped, a reload shows it no more.
        OpenMap(2, 2);
        Run("wait 1");
        Assert.False(Shown("RateUsPopUp"));
        OpenMap(2, 3);
        Run("wait 1;tap Rate;wait 2");
        Assert.True(UnlockManager.instance.GetRateused());
        Host.LoadScene("MapPage");
        Run("wait 1");
        Assert.False(Shown("RateUsPopUp"));
    }

    [Fact]
    public void ChoosingALevelLoadsItsSceneAndALockedOneDoesNothing()
    {
        OpenMap(2);
        Run("wait 2;tap Lock_3;wait 2");
        // Tapping a locked level must leave the host on MapPage.
        Assert.Equal("MapPage", Host.currentScene);
        Run("tap Active_2;wait 2");
        Assert.Equal("Level_MakeCake", Host.currentScene);
        Assert.Equal(2, PlayerPrefs.GetInt("currentLv"));
        OpenMap(2);
        Run("wait 2;tap Select_1;wait 2");
        // Select_1 asks for Level_Dressup, which is not registered, so the host only prints that
        // message.
        Assert.Contains("scene Level_Dressup is not in this project", printed.ToString());
    }

    [Fact]
    public void SoundToggleMutesAndIsSaved()
    {
        OpenMap(1);
        Run("wait 1;tap Sound");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("audio"));
        // Output length before the Store tap, so the Substring below checks only what is printed
        // afterwards for any sound line.
        int before = printed.ToString().Length;
        Run("tap Store;wait 1");
        Assert.DoesNotContain("sound", printed.ToString().Substring(before));
        Run("tap Sound");
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void ShopAnswersUnpaid()
    {
        OpenMap(1);
        Run("wait 1;tap Store;wait 1;tap Buy");
        // The stubbed Buy always prints this line and returns false, so the product stays unowned.
        Assert.Contains("purchase Full_Level: not paid", printed.ToString());
        Assert.False(PluginManager.Instance.IsPurchased("Full_Level"));
    }

    [Fact]
    public void RingIsFoundOnTheTableAndGoesOntoElla()
    {
        Start("Level_Makeup");
        Run("wait 1;tap UnderBed;wait 2");
        Assert.True(Shown("UnderBedPopup"));
        Run("tap Close;wait 2");
        Assert.False(Find("UnderBed").GetComponent<UnityEngine.UI.Button>().interactable);
        Run("tap OnTable;wait 4;drag Part1 Place1;drag Part2 Place2;drag Part3 Place3;drag Part4 Place4;wait 4");
        // Four of the five parts are placed, so progress is 4/5 = 0.8, checked to three decimals.
        Assert.Equal(0.8f, RingPopupController.Instance.proBar.progress, 3);
        Assert.False(RingPopupController.Instance.isComplete);
        Run("drag Part5 Place5;wait 8");
        Assert.True(Shown("EllaRing"));
        Assert.False(Shown("RingPopup") || Shown("BlockLayer"));
    }

    [Fact]
    public void LightIsAssembledFromItsStylesPartsAndShownInTheRoom()
    {
        Start("Level_Party");
        Run("wait 1;tap DecoraLight;wait 1;tap Style1;wait 4");
        Assert.Equal(4, Find("Parts").transform.childCount);
        Start("Level_Party");
        Run("wait 1;tap DecoraLight;wait 1;tap Style2;wait 4;drag Part1 Place1;drag Part2 Place2;drag Part3 Place3;drag Part4 Place4;wait 3");
        // The room light keeps no sprite until the fifth part is placed; then the chosen style 2
        // sets select/2.png.
        Assert.Null(Find("DecoraLight").GetComponent<SpriteRenderer>().sprite);
        Run("drag Part5 Place5;wait 6");
        Assert.Equal("Level_Party/decoalight/select/2.png", Find("DecoraLight").GetComponent<SpriteRenderer>().sprite.name);
    }
}
