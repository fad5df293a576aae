/*
 * Runs a level-select map. Each level button "L<n>" has three children, "Active_<n>", "Lock_<n>"
 * and "Select_<n>", and SetLevelButtonState shows one of them to set the button's state. Awake,
 * then Init, build the starting states from UnlockManager and from a newly unlocked map left in
 * BasePageManager.sharedData. ShowAnim then pops the buttons in and reveals that map. A click
 * reads the state and level from the hit object's name, plays a squash animation, then LoadNextLv
 * saves the level, zooms the container and starts loading. The scripted intro coroutines end in
 * ShowAllUIObject, which runs only once.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class MapPageViewController : MonoBehaviour
{
    /// <summary>
    /// State codes shared by SetLevelButtonState, GetLevelButtonState and OnClick.
    /// </summary>
    public const int LEVEL_BUTTON_STATE_ACTIVE = 0;
    public const int LEVEL_BUTTON_STATE_LOCK   = 1;
    public const int LEVEL_BUTTON_STATE_SELECT = 2;

    public Transform container;
    public Transform animsContainer;
    public SpriteRenderer bg;
    public Material animMat;
    public Transform m_LevelButtonRoot;

    /// <summary>
    /// Set by Init when shared data carried "UnlockedMap"; m_CurrentUnlockMap holds that 1-based
    /// level for ShowAnim to reveal.
    /// </summary>
    private bool m_HaveUnlockMap;
    private int m_CurrentUnlockMap;

    private int m_CurrentLv;
    /// <summary>
    /// 1-based level parsed from the clicked button's name, read later by LoadNextLv once the click
    /// animation completes.
    /// </summary>
    private int m_NextLv;

    public Animator m_Bella;
    public Animator m_Light;
    public Animator m_Pillow;
    public Transform m_LightMask;
    public Transform m_SceneMask;


    /// <summary>
    /// Makes ShowAllUIObject run at most once, even if both a cutscene and another caller reach it.
    /// </summary>
    private bool m_IsUIShowed = false;

    void Awake()
    {
        // Buttons start at scale zero so ShowAnim can pop them in. Child i is addressed as level
        // i+1 by name, so the children must be named L1, L2 and so on.
        for (int i = 0; i < m_LevelButtonRoot.childCount; i++)
        {
            Transform child = m_LevelButtonRoot.GetChild(i);
            child.localScale = Vector3.zero;
            SetLevelButtonState(i + 1, LEVEL_BUTTON_STATE_LOCK);
        }
        int unlockMapLevel = UnlockManager.instance.GetUnlockMapLevel();

        // Levels 1 to the unlock level become Active. For example, an unlock level of 3 activates
        // L1 to L3 and leaves the rest locked.
        for (int i = 0; i < unlockMapLevel; i++)
        {
            SetLevelButtonState(i + 1, LEVEL_BUTTON_STATE_ACTIVE);
        }
        m_CurrentLv = UnlockManager.currentLv;
    }
    public void Init()
    {
        bg.sprite = BasePageManager.loadedSprite["MapPage/Bg.jpg"];
        // Must run after Awake so that Select overrides the Active state set there for the current
        // level.
        SetLevelButtonState(UnlockManager.currentLv, LEVEL_BUTTON_STATE_SELECT);
        // The key is removed once it is read, so the reveal plays only for this handoff. The map
        // is relocked so that ShowAnim can visibly switch it from Lock to Select.
        if (BasePageManager.sharedData.ContainsKey("UnlockedMap"))
        {
            m_CurrentUnlockMap = (int)BasePageManager.sharedData["UnlockedMap"];
            BasePageManager.sharedData.Remove("UnlockedMap");
            m_HaveUnlockMap = true;
            SetLevelButtonState(m_CurrentUnlockMap, LEVEL_BUTTON_STATE_LOCK);
        }
    }

    public IEnumerator ShowAnim()
    {
        // Buttons scale up one at a time, 0.1s apart. The reveal below starts once the last tween
        // has begun, not when it ends.
        for (int i = 0; i < m_LevelButtonRoot.childCount; i++)
        {
            Transform child = m_LevelButtonRoot.GetChild(i);
            child.DOScale(1f, 1f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);
        }
        if (m_HaveUnlockMap)
        {
            // Child index level-1 relies on the child order matching the level numbers.
            Transform mapPoint = m_LevelButtonRoot.GetChild(m_CurrentUnlockMap - 1);
            SetLevelButtonState(m_CurrentUnlockMap, LEVEL_BUTTON_STATE_ACTIVE);
            SetLevelButtonState(m_CurrentUnlockMap, LEVEL_BUTTON_STATE_SELECT);
            // The previously current level drops back to Active, and the new map becomes the saved
            // current level. The particle is placed at the button's first child.
            SetLevelButtonState(UnlockManager.currentLv, LEVEL_BUTTON_STATE_ACTIVE);
            UnlockManager.currentLv = m_CurrentUnlockMap;
            UnlockManager.instance.SaveCurrentlv();
            MapPageManager.Instance.togetherParticle.transform.position = mapPoint.GetChild(0).position;
            MapPageManager.Instance.togetherParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/shiny");
        }
        AudioManager.Instance.PlaySoundEffect("UI/show");
    }

    private void OnClick(SpriteLayerInputManager.TouchEvent evt)
    {
        // The hit object's name must read "<State>_<level>", e.g. "Active_3" gives state Active
        // and level 3. int.Parse throws if the part after the underscore is missing or not a
        // number.
        string[] clickName = evt.pointerOnObject.name.Split('_');
        int curState = GetLevelButtonState(clickName[0]);
        m_NextLv = int.Parse(clickName[1]);


        // Locked buttons return before any sound or input block.
        if (curState == LEVEL_BUTTON_STATE_LOCK)
            return;

        AudioManager.Instance.PlaySoundEffect("UI/hd_fx_sys_itemplus");
        // Input stays blocked until the animation's OnComplete loads the level and removes the
        // block layer.
        BlockLayer.Show("BlockLayer2");

        switch (curState)
        {
            case LEVEL_BUTTON_STATE_ACTIVE:
                MapPageManager.Instance.togetherParticle.transform.position = evt.pointerOnObject.transform.GetChild(0).position;
                MapPageManager.Instance.togetherParticle.Play();
                // Every other unlocked level is reset to Active, so only the clicked level stays
                // selected.
                SetLevelButtonState(m_NextLv, LEVEL_BUTTON_STATE_SELECT);
                int unlockMapLevel = UnlockManager.instance.GetUnlockMapLevel();
                for (int i = 1; i <= unlockMapLevel; i++)
                {
                    if (i == m_NextLv)
                    {
                        SetLevelButtonState(m_NextLv, LEVEL_BUTTON_STATE_SELECT);
                        continue;
                    }
                    SetLevelButtonState(i, LEVEL_BUTTON_STATE_ACTIVE);
                }

                // Squash and stretch: 1.13×0.87 over 0.125s, then 0.87×1.13 over 0.125s, then back
                // to 1×1 over about 0.167s, roughly 0.42s in all.
                Sequence animateButtonSequence = DOTween.Sequence();
                Vector3 animateBaseScale = new Vector3(1, 1, 1);
                float animateScaleOffset = 0.13f;
                float animateTotalDuration = 0.5f;
                animateButtonSequence.Append(evt.pointerOnObject.transform.DOScale(new Vector3(animateBaseScale.x + animateScaleOffset, animateBaseScale.y - animateScaleOffset, 1.0f), animateTotalDuration / 4));
                animateButtonSequence.Append(evt.pointerOnObject.transform.DOScale(new Vector3(animateBaseScale.x - animateScaleOffset, animateBaseScale.y + animateScaleOffset, 1.0f), animateTotalDuration / 4));
                animateButtonSequence.Append(evt.pointerOnObject.transform.DOScale(new Vector3(animateBaseScale.x, animateBaseScale.y, 1.0f), animateTotalDuration / 3));
                animateButtonSequence.OnComplete(() =>
                {
                    LoadNextLv();
                    BlockLayer.Remove();
                });
                animateButtonSequence.Play();
                break;
            case LEVEL_BUTTON_STATE_LOCK:
                break;
            // An already selected button changes no states but plays the same effect and still
            // loads its level.
            case LEVEL_BUTTON_STATE_SELECT:
                MapPageManager.Instance.togetherParticle.transform.position = evt.pointerOnObject.transform.GetChild(0).position;
                MapPageManager.Instance.togetherParticle.Play();
                Sequence tmp = DOTween.Sequence();
                Vector3 baseScale = new Vector3(1, 1, 1);
                float scaleOffset = 0.13f;
                float totalDuration = 0.5f;
                tmp.Append(evt.pointerOnObject.transform.DOScale(new Vector3(baseScale.x + scaleOffset, baseScale.y - scaleOffset, 1.0f), totalDuration / 4));
                tmp.Append(evt.pointerOnObject.transform.DOScale(new Vector3(baseScale.x - scaleOffset, baseScale.y + scaleOffset, 1.0f), totalDuration / 4));
                tmp.Append(evt.pointerOnObject.transform.DOScale(new Vector3(baseScale.x, baseScale.y, 1.0f), totalDuration / 3));
                tmp.OnComplete(() => 
                {
                    LoadNextLv();
                    BlockLayer.Remove();
                });
                tmp.Play();
                break;
            default:
                break;
        }
    }

    private void LoadNextLv()
    {
        // Falls back to the first name when the level is past the end of the list. For example,
        // with 5 names, level 7 loads entry 0.
        string nextMapName = UnlockManager.LEVEL_NAME_LIST[0];
        if (m_NextLv <= UnlockManager.LEVEL_NAME_LIST.Length)
        {
            nextMapName = UnlockManager.LEVEL_NAME_LIST[m_NextLv - 1];
        }
        UnlockManager.currentLv = m_NextLv;
        UnlockManager.instance.SaveCurrentlv();
        // Moving the container to the negated world position of the button pans toward it while
        // scaling to 1.6 over 12s. Loading.Create is called right away, so the zoom runs alongside
        // loading.
        Transform target = m_LevelButtonRoot.FindChild("L" + m_NextLv);
        ZoomIn(1.6f, target.position * -1, 12f);
        Loading.Create(nextMapName, 1f);
    }

    /// <summary>
    /// Scale and local position tween together with the same duration and easing.
    /// </summary>
    public void ZoomIn(float scale, Vector3 endPos, float duration)
    {
        container.DOScale(scale, duration).SetEase(Ease.OutQuart);
        container.DOLocalMove(endPos, duration).SetEase(Ease.OutQuart);
    }

    /// <summary>
    /// Any prefix other than "Select" or "Active", including "Lock", counts as locked.
    /// </summary>
    public int GetLevelButtonState(string stringState)
    {
        if (stringState.Equals("Select"))
            return LEVEL_BUTTON_STATE_SELECT;
        else
            if (stringState.Equals("Active"))
            return LEVEL_BUTTON_STATE_ACTIVE;
        else
            return LEVEL_BUTTON_STATE_LOCK;
    }

    /// <summary>
    /// For the three known states, exactly one child is left visible. Any other state value leaves
    /// the button unchanged. A missing child makes FindChild return null, which throws here.
    /// </summary>
    public void SetLevelButtonState(int levelIndex, int state)
    {
        Transform targetLevelBtn = m_LevelButtonRoot.FindChild("L" + levelIndex);
        switch (state)
        {
            case LEVEL_BUTTON_STATE_ACTIVE:
                targetLevelBtn.FindChild("Active_" + levelIndex).gameObject.SetActive(true);
                targetLevelBtn.FindChild("Lock_" + levelIndex).gameObject.SetActive(false);
                targetLevelBtn.FindChild("Select_" + levelIndex).gameObject.SetActive(false);
                break;
            case LEVEL_BUTTON_STATE_LOCK:
                targetLevelBtn.FindChild("Active_" + levelIndex).gameObject.SetActive(false);
                targetLevelBtn.FindChild("Lock_" + levelIndex).gameObject.SetActive(true);
                targetLevelBtn.FindChild("Select_" + levelIndex).gameObject.SetActive(false);
                break;
            case LEVEL_BUTTON_STATE_SELECT:
                targetLevelBtn.FindChild("Active_" + levelIndex).gameObject.SetActive(false);
                targetLevelBtn.FindChild("Lock_" + levelIndex).gameObject.SetActive(false);
                targetLevelBtn.FindChild("Select_" + levelIndex).gameObject.SetActive(true);
                break;
        }
    }

    public void ShowLevelLockPopoup(int levelIndex)
    {
    }

    public void OpenShop()
    {
        BasePopUp.Show<IapPopUp>("IapPopUp");
    }

    /// <summary>
    /// The mask goes off at 0.4s, on at 1.0s, off at 1.5s, on at 1.8s, off at 2.0s, on at 2.2s and
    /// off at 2.4s. This gives a flicker that ends with the mask hidden.
    /// </summary>
    public IEnumerator PlayLightOn()
    {
        m_Light.Play("TurnLightOn");
        yield return new WaitForSeconds(0.4f);
        m_LightMask.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.6f);
        m_LightMask.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        m_LightMask.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        m_LightMask.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        m_LightMask.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.2f);
        m_LightMask.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        m_LightMask.gameObject.SetActive(false);
    }

    /// <summary>
    /// Timeline in seconds: 0 start; 1.5 PlayLightOn runs alongside as its own coroutine; 3.0 third
    /// ring; 5.5 first dialogue plus Skip; 8.4, 11.9, 16.9 and 21.9 further lines; 26.9 hide; 29.7
    /// pillow blast and Skip hidden; 31.7 UI shown.
    /// </summary>
    public IEnumerator PlayFristEnterAnim()
    {
        m_SceneMask.GetComponent<Animator>().Play("FeadOut");
        m_Bella.Play("map1");
        m_Pillow.Play("Idle");
        AudioManager.Instance.PlaySoundEffect("Map/phonemsg");
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(PlayLightOn());
        AudioManager.Instance.PlaySoundEffect("Map/phonemsg");
        yield return new WaitForSeconds(1.5f);
        AudioManager.Instance.PlaySoundEffect("Map/phonemsg");
        yield return new WaitForSeconds(2.5f);
        MapPageManager.Instance.uiController.m_TalkUI.ShowRight("dialog/DialogueMap1.png", "Map/dialogue1", true);
        MapPageManager.Instance.uiController.ShowSkip();
        yield return new WaitForSeconds(2.9f);
        MapPageManager.Instance.uiController.m_TalkUI.ShowLeft("dialog/DialogueMap2.png", "Map/dialogue2");
        yield return new WaitForSeconds(3.5f);
        MapPageManager.Instance.uiController.m_TalkUI.ShowRight("dialog/DialogueMap3_1.png", "Map/dialogue3", true);
        yield return new WaitForSeconds(5f);
        MapPageManager.Instance.uiController.m_TalkUI.ShowRight("dialog/DialogueMap3_2.png", string.Empty, true);
        yield return new WaitForSeconds(5f);
        MapPageManager.Instance.uiController.m_TalkUI.ShowLeft("dialog/DialogueMap4.png", "Map/dialogue4");
        yield return new WaitForSeconds(5f);
        MapPageManager.Instance.uiController.m_TalkUI.Hide();
        yield return new WaitForSeconds(2.8f);
        AudioManager.Instance.PlaySoundEffect("Map/Click");
        AudioManager.Instance.PlaySoundEffect("Map/pillow");
        m_Pillow.Play("Blasting");
        MapPageManager.Instance.uiController.HideSkip();
        yield return new WaitForSeconds(2f);
        ShowAllUIObject();
    }

    /// <summary>
    /// Jumps the scene straight to its lit, blasted state, plays two dialogue lines and shows the
    /// UI after 9.8s.
    /// </summary>
    public IEnumerator PlayFristFinishLevel4Anim()
    {
        m_LightMask.gameObject.SetActive(false);
        m_SceneMask.GetComponent<Animator>().Play("FeadOut");
        m_Bella.Play("map2");
        m_Light.Play("LightOn");
        m_Pillow.Play("Blasted");
        yield return new WaitForSeconds(2.6f);
        MapPageManager.Instance.uiController.m_TalkUI.ShowRight("dialog/DialogueMap5.png", "Map/dialogue5", true);
        yield return new WaitForSeconds(3.2f);
        MapPageManager.Instance.uiController.m_TalkUI.ShowLeft("dialog/DialogueMap6.png", "Map/dialogue6");
        yield return new WaitForSeconds(4f);
        MapPageManager.Instance.uiController.m_TalkUI.Hide();
        ShowAllUIObject();
    }

    /// <summary>
    /// Sets the same end state at once, but unlike the coroutines it does not call ShowAllUIObject.
    /// </summary>
    public void PlayFinishLevel5Anim()
    {
        m_LightMask.gameObject.SetActive(false);
        m_SceneMask.GetComponent<Animator>().Play("FeadOut");
        m_Bella.Play("standby3");
        m_Light.Play("LightOn");
        m_Pillow.Play("Blasted");
    }

    public void PlayIdle1()
    {
        m_LightMask.gameObject.SetActive(false);
        m_SceneMask.GetComponent<Animator>().Play("FeadOut");
        m_Bella.Play("standby1");
        m_Light.Play("LightOn");
        m_Pillow.Play("Blasted");
    }

    public void ShowAllUIObject()
    {
        if (m_IsUIShowed)
            return;
        StartCoroutine(ShowAnim());
        
        StartCoroutine(MapPageManager.Instance.uiController.ShowUI());
        // The rate popup appears at completed counts of 3, 6, 9 and so on until rating is
        // recorded; a count of 0 is excluded. ShowAnim and ShowUI run at the same time.
        int lvCompleteCount = UnlockManager.instance.GetLvCompleteCount();
        if (lvCompleteCount > 0 && lvCompleteCount % 3 == 0 && !UnlockManager.instance.GetRateused())
        {
            BasePopUp.Show<RateUsPopUp>("RateUsPopUp");
        }
        m_IsUIShowed = true;
    }
}
