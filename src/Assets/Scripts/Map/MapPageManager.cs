/*
 * Map page manager: on Awake it records itself as Instance, inits the view and then the UI
 * controller, and picks one intro from saved flags once the loading screen is gone. Skip stops the
 * view's coroutines, hides the talk bubbles and the skip button, and goes to idle with all UI
 * shown.
 */
using UnityEngine;

public class MapPageManager : BasePageManager
{
    public static MapPageManager Instance;

    public MapUIController uiController;
    public MapPageViewController viewController;

    void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        viewController.Init();
        uiController.Init();
    }

    // The intro: the story on the first visit, the level 4 scene once after it is done, then idle (level 5 done: its end).
    protected override void OnLoadingRemoved()
    {
        int mapLevel = UnlockManager.instance.GetUnlockMapLevel();
        // mapEntered is tested first, so the first visit shows the story whatever mapLevel is;
        // with mapLevel 6 or more, the finish animation plays on every later visit.
        if (PlayerPrefs.GetInt("mapEntered", 0) == 0)
        {
            PlayerPrefs.SetInt("mapEntered", 1);
            viewController.StartCoroutine(viewController.PlayFristEnterAnim());
        }
        else if (mapLevel > 5)
        {
            viewController.PlayFinishLevel5Anim();
            viewController.ShowAllUIObject();
        }
        else if (mapLevel == 5 && PlayerPrefs.GetInt("mapLevel4Anim", 0) == 0)
        {
            PlayerPrefs.SetInt("mapLevel4Anim", 1);
            viewController.StartCoroutine(viewController.PlayFristFinishLevel4Anim());
        }
        else
        {
            viewController.PlayIdle1();
            viewController.ShowAllUIObject();
        }
        PlayerPrefs.Save();
    }

    public void Skip()
    {
        viewController.StopAllCoroutines();
        uiController.m_TalkUI.Hide();
        uiController.HideSkip();
        viewController.PlayIdle1();
        viewController.ShowAllUIObject();
    }
}
