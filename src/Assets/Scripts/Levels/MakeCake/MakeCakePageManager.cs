/*
 * Wires the make-cake level together. After loading, it runs the scene-lock and storyboard flow,
 * then starts music, preloading and the UI. Step flags set by the game controller are checked in
 * CheckLevelComplete, which shows the completion button once, and ShowLevelComplete plays the
 * ending sequence.
 */
using System.Collections;
using UnityEngine;

public class MakeCakePageManager : GamePageManager
{
    public static MakeCakePageManager Instance;
    //-----UI
    [Space]
    public MakeCakeUIController m_UiController;

    public MakeCakeGameController m_GameController;

    public MakeCakeStoryController m_StoryController;

    private bool m_LevelisComplete = false;

    private void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        // The story controller is set up only when it is active in the scene; the UI and game
        // controllers are always set up.
        if (m_StoryController.isActiveAndEnabled)
        {
            m_StoryController.Init();
        }
        m_UiController.Init();
        m_GameController.Init();
    }

    protected override void OnLoadingRemoved()
    {
        // The second argument is true while ads have not been removed by purchase.
        ModuleManager.Instance.EnterModule("comb1.0_core_cake_decoration",!PluginManager.Instance.IsAdRemovedByIAP);
        ShowSceneLock(UnlockManager.LEVEL_NAME_LIST[UnlockManager.LEVEL_MAKECAKE], () =>
        {
            var boardPopUp = StoryBoardPopup.ShowStoyBoard("Level_MakeCake/storyboard.png", "storyboard/storyBoard_2.png", "Level_MakeCake/lv2story",
                6.8f);
            // The game starts only when the storyboard popup closes.
            boardPopUp.onCloseEvent.AddListener(() =>
            {
                StartGame();
            });
        });
    }

    protected override void OnUnlockContents()
    {
        m_UiController.UnlockToolsAndDecoras();
    }

    protected override void OnUnlockLevels()
    {
        m_UiController.UnlockLevels();
    }

    public void StartGame()
    {
        AudioManager.Instance.PlayBgMusic(m_GameController.m_BackgroundMusic);
        // The handler is attached before StartPreLoad so that it is in place when OnPreloaded
        // fires.
        m_GameController.OnPreloaded += () =>
        {
            m_UiController.StartCoroutine(m_UiController.ShowUI());
        };
        m_GameController.StartPreLoad();
    }

    public void CheckLevelComplete(bool showChangeAnim = true)
    {
        if (showChangeAnim)
        {
            m_UiController.ShowProgressChangeAnim();
        }

        // All five step flags must be set. m_LevelisComplete makes sure the completion button is
        // shown only once.
        if (STEP_1 && STEP_2 && STEP_3 && STEP_4 && STEP_5 && (m_LevelisComplete == false))
        {
            ShowLevelCompleteButton();
            m_LevelisComplete = true;
        }
    }

    public void ShowLevelCompleteButton()
    {
        MakeCakeUIController.Instance.ShowLevelCompleteBtn();
    }

    public void ShowLevelComplete()
    {
        MakeCakeUIController.Instance.HideLevelCompleteBtn();
        StartCoroutine(PlayLevelCompleteAnim());
    }

    IEnumerator PlayLevelCompleteAnim()
    {
        // Raises the unlocked map level to 3 only when it is lower, so a higher level is never
        // lowered.
        if (UnlockManager.instance.GetUnlockMapLevel() < 3)
        {
            sharedData["UnlockedMap"] = 3;
            UnlockManager.instance.SetMapLevel(3);
        }
        UnlockManager.instance.SaveLvCompleteCount();
        AudioManager.Instance.PlaySoundEffect("UI/MagicWand");
        levelfinishParticle.Play();
        // A block layer stops input during the 2 s effect; it is then removed and the present
        // popup opens.
        BlockLayer.Show("BlockLayer2");
        yield return new WaitForSeconds(2f);
        BlockLayer.Remove(0f);
        BasePopUp.Show<PresentPopupController>("PresentPopup");
    }
}
