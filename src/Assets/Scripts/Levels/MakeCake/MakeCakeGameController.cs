/*
 * Runs the cake-decorating scene. Drag tools land on one of four cake colliders, and each landing
 * records which cake was hit in a shared static index. It then plays a tween or coroutine and
 * opens a popup for that cake. The popup's choices come back through CakeChangeColor and
 * SetCurrentSelectCakeInfo, which write them into m_Cake and update the matching cake's colour,
 * fruit or buffer children. Top buffers are copied from a touched icon into one or three slots,
 * flown into place, and then reparented under an "Idle" holder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MakeCakeGameController : BaseView
{
    /// <summary>
    /// Set in Awake so that static callers such as GetCurrentSelectCakeColor can reach the live
    /// scene object.
    /// </summary>
    public static MakeCakeGameController Instance;
    public Transform m_Container;

    [Space] public SpriteRenderer m_Bg;

    public AudioClip m_BackgroundMusic;

    public Transform m_Card;

    public SpriteRenderer m_PlayerPaintSprite;

    public Transform m_CardTex;

    [Space] public List<Transform> m_CakeList;

    public Color[] m_CakeColorList;

    public Transform m_TopBufferRoot;

    public ParticleSystem m_MagicWater;

    public Transform m_BottleDumpWaterStartPos, m_BottleDumpWaterEndPos; //瓶调调料时开始位置、结束位置

    public Transform m_DefaultSelectTopBuffer;

    public Transform m_PoonDumpWaterStartPos, m_PoonDumpWaterEndPos; //勺子倒调时开始位置、结束位置

    public Cake m_Cake;

    [HideInInspector] public Color m_CurrentWaterColor;

    public static int s_CakeCardWidth = 230;
    public static int s_CakeCardHeight = 152;

    /// <summary>
    /// Shared selection state, where 0..3 is Cake1..Cake4 and -1 means no valid cake. The hover
    /// handlers write it, and the SetCurrentSelectCake* methods and PlayCakeCakeInfoEffect read it
    /// as a list index.
    /// </summary>
    public static int s_CurrentSelectCakeIndex = -1;

    private void Awake()
    {
        Instance = this;

        // The saved cake is cleared before it is loaded. The loop then copies each loaded colour
        // index onto the scene cakes, so m_Cake.m_CakeList must have at least as many entries as
        // m_CakeList.
        Cake.ClearSavedCake();
        //-------------------------load info from saved.
        m_Cake.LoadCake();
        for (int i = 0; i < m_CakeList.Count; i++)
        {
            SetCakeColor(m_CakeList[i], m_Cake.m_CakeList[i].m_Color);
        }
    }

    public void Init()
    {
        m_Bg.sprite = BasePageManager.loadedSprite["Level_MakeCake/Bg.jpg"];
    }

    protected override void PreLoadComplete()
    {
        base.PreLoadComplete();
        // Registers named groups of praise clips; OnSelectTopBuffer later plays a random clip from
        // the "select_top_buffer" group.
        GamePageManager.gamePageInstance.SetSounds(new[] { "Common/amazing", "Common/great", "Common/lovely" }, 3,
            "select_top_buffer");
        GamePageManager.gamePageInstance.SetSounds(new[] { "Common/amazing", "Common/great", "Common/lovely", "Common/nice", "Common/great", "Common/good_job" }, 3,
            "select_card_editor");
    }

    public void OnTool1StartDrag(CollisionTriggerTool tool)
    {
        var cap = tool.transform.FindChild("Cap") as RectTransform;
        cap.DOJumpAnchorPos(new Vector3(23.8f, -14.9f), 50, 1, 0.4f);
        // Removing the handler before adding it keeps exactly one subscription, even if the drag
        // starts many times.
        tool.drager.OnTweenOverAction -= OnTool1EndDrag;
        tool.drager.OnTweenOverAction += OnTool1EndDrag;
    }

    public void OnTool1EndDrag(UGUIDrag tool)
    {
        var cap = tool.transform.FindChild("Cap") as RectTransform;
        cap.DOJumpAnchorPos(new Vector3(0, 26.70001f), 45, 1, 0.4f);
    }

    public void OnTool1Hover(CollisionTriggerTool tool)
    {
        // Dragging and the tool component are switched off for the whole 0.8 s path (four 0.2 s
        // moves) and are switched back on only in OnComplete. The collider must have at least four
        // children to serve as waypoints.
        tool.SetDragEnable(false);
        tool.enabled = false;
        Sequence s = DOTween.Sequence();
        Transform col = tool.currentCollider.transform;
        tool.drager.dragTarget.DORotate(new Vector3(0, 0, -75), 0.2f);
        s.Append(tool.drager.dragTarget.DOMove(col.GetChild(0).position, 0.2f));
        s.Append(tool.drager.dragTarget.DOMove(col.GetChild(1).position, 0.2f));
        s.Append(tool.drager.dragTarget.DOMove(col.GetChild(2).position, 0.2f));
        s.Append(tool.drager.dragTarget.DOMove(col.GetChild(3).position, 0.2f));
        s.Play();
        tool.HideDraggingTip();
        // The collider name selects the cake. For example, "Cake3" gives index 2, and an unknown
        // name gives -1 and logs an error.
        if (tool.currentCollider.name.Equals("Cake1"))
        {
            s_CurrentSelectCakeIndex = 0;
        }
        else if (tool.currentCollider.name.Equals("Cake2"))
        {
            s_CurrentSelectCakeIndex = 1;
        }
        else if (tool.currentCollider.name.Equals("Cake3"))
        {
            s_CurrentSelectCakeIndex = 2;
        }
        else if (tool.currentCollider.name.Equals("Cake4"))
        {
            s_CurrentSelectCakeIndex = 3;
        }
        else
        {
            s_CurrentSelectCakeIndex = -1;
            Debug.LogError("OnTool2Hover error in MakeCakeGameController");
        }
        s.OnComplete(() =>
        {
            ShowColorPaletterPopup(tool.transform);
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;
        });
    }

    public void OnTool2Hover(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);
        tool.enabled = false;
        tool.HideDraggingTip();
        // Only Cake2..Cake4 are matched here, so a "Cake1" collider takes the -1 branch.
        if (tool.currentCollider.name.Equals("Cake2"))
        {
            s_CurrentSelectCakeIndex = 1;
        }
        else if (tool.currentCollider.name.Equals("Cake3"))
        {
            s_CurrentSelectCakeIndex = 2;
        }
        else if (tool.currentCollider.name.Equals("Cake4"))
        {
            s_CurrentSelectCakeIndex = 3;
        }
        else
        {
            s_CurrentSelectCakeIndex = -1;
            Debug.LogError("OnTool2Hover error in MakeCakeGameController");
        }
        // The tool is re-enabled by the coroutine after its one-second wait, not here.
        StartCoroutine(PlayFruitJampToCakeAnim(tool));
    }

    public void OnTool3Hover(CollisionTriggerTool tool)
    {
        // The cake is picked before the tween starts, so the index is already set when the buffer
        // popup opens in OnComplete.
        if (tool.currentCollider.name.Equals("Cake1"))
        {
            s_CurrentSelectCakeIndex = 0;
        }
        else if (tool.currentCollider.name.Equals("Cake2"))
        {
            s_CurrentSelectCakeIndex = 1;
        }
        else if (tool.currentCollider.name.Equals("Cake3"))
        {
            s_CurrentSelectCakeIndex = 2;
        }
        else if (tool.currentCollider.name.Equals("Cake4"))
        {
            s_CurrentSelectCakeIndex = 3;
        }
        else
        {
            s_CurrentSelectCakeIndex = -1;
            Debug.LogError("OnTool2Hover error in MakeCakeGameController");
        }
        tool.SetDragEnable(false);
        tool.enabled = false;
        Sequence s = DOTween.Sequence();
        Transform col = tool.currentCollider.transform;
        tool.drager.dragTarget.DORotate(new Vector3(0, 0, -75), 0.2f);
        s.Append(tool.drager.dragTarget.DOMove(col.GetChild(0).position, 0.2f));
        s.Append(tool.drager.dragTarget.DOMove(col.GetChild(1).position, 0.2f));
        s.Append(tool.drager.dragTarget.DOMove(col.GetChild(2).position, 0.2f));
        s.Append(tool.drager.dragTarget.DOMove(col.GetChild(3).position, 0.2f));
        s.Play();
        tool.HideDraggingTip();
        s.OnComplete(() =>
        {
            ShowSelectBufferPopup(tool.transform);
            tool.drager.BackPosition();
            tool.SetDragEnable(true);
            tool.enabled = true;
        });
    }

    public void OnTool4Hover(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);
        tool.enabled = false;
        tool.HideDraggingTip();
        // Applies the default top buffer at once, starting from the dragged item's current
        // position, then snaps the tool back with BackPosition(0) instead of animating it home.
        OnSelectTopBuffer(m_DefaultSelectTopBuffer.gameObject, tool.drager.dragTarget.position);
        MakeCakeUIController.Instance.ShowSecondBar(0);
        tool.drager.BackPosition(0);
        tool.drager.SetDefaultScale();
        tool.SetDragEnable(true);
        tool.enabled = true;
    }

    public void OnTool5Hover(CollisionTriggerTool tool)
    {
        tool.SetDragEnable(false);
        tool.enabled = false;
        tool.HideDraggingTip();
        StartCoroutine(PlayCardJampToCakeAnim(tool));
    }

    /// <summary>
    /// The card jumps and grows to 2x over 0.5 s, and the paint popup opens 0.2 s into the jump.
    /// The tool returns and is re-enabled 1.7 s after the start.
    /// </summary>
    public IEnumerator PlayCardJampToCakeAnim(CollisionTriggerTool tool)
    {
        Transform col = tool.currentCollider.transform;
        tool.drager.dragTarget.DOJump(col.GetChild(0).position, 1.5f, 1, 0.5f);
        tool.drager.dragTarget.DOScale(new Vector3(2f, 2f, 1), 0.5f);
        yield return new WaitForSeconds(0.2f);
        ShowCardPaintPopup(tool.transform);
        yield return new WaitForSeconds(1.5f);
        tool.drager.BackPosition();
        tool.SetDragEnable(true);
        tool.enabled = true;
    }

    /// <summary>
    /// Unlike the card, the fruit popup opens right away while the item shrinks to half size. One
    /// second later the tool is reset to its default scale and position.
    /// </summary>
    public IEnumerator PlayFruitJampToCakeAnim(CollisionTriggerTool tool)
    {
        Transform col = tool.currentCollider.transform;
        tool.drager.dragTarget.DOJump(col.GetChild(0).position, 1.5f, 1, 0.5f);
        tool.drager.dragTarget.DOScale(new Vector3(0.5f, 0.5f, 1), 0.5f);
        ShowSelectFruitPopup(tool.transform);
        yield return new WaitForSeconds(1f);
        tool.drager.BackPosition(0);
        tool.drager.SetDefaultScale();
        tool.SetDragEnable(true);
        tool.enabled = true;
    }

    //---------------Cake funcionts
    public Sprite GetBottleWaterImage(int bottleIndex)
    {
        // Bottle indices start at 0 but the sprite names start at 1, so bottleIndex 2 loads
        // "juice_0_3.png".
        return BasePageManager.loadedSprite["Level_MakeCake/ColorPalletPopup/juice_0_" + (bottleIndex + 1) + ".png"];
    }

    public Sprite GetCapImage(int bottleIndex)
    {
        return BasePageManager.loadedSprite["Level_MakeCake/ColorPalletPopup/joice_0_4.png"];
    }

    public Sprite GetBodyImage(int bottleIndex)
    {
        return BasePageManager.loadedSprite["Level_MakeCake/ColorPalletPopup/joice_0_1.png"];
    }

    public void ZoomInCake(int cakeIndex)
    {
        // Zooming in scales the container to 1.5x and shifts it so the cake stays in view. ZoomOut
        // undoes both over the same 0.4 s with the same easing.
        m_Container.DOScale(1.5f, 0.4f).SetEase(Ease.OutQuart);
        m_Container.DOLocalMove(new Vector3(-0.31f, -1.64f, 0), 0.4f).SetEase(Ease.OutQuart);
    }

    public void ZoomOut()
    {
        m_Container.DOScale(1f, 0.4f).SetEase(Ease.OutQuart);
        m_Container.DOLocalMove(Vector3.zero, 0.4f).SetEase(Ease.OutQuart);
    }

    public void ShowColorPaletterPopup(Transform pos)
    {
        BasePopUp.Show<ColorPaletterPopup>("ColorPalletPopup", pos);
    }

    public void ShowSelectFruitPopup(Transform pos)
    {
        BasePopUp.Show<SelectFruitPopup>("SelectFruitPopup", pos);
    }

    public void ShowSelectBufferPopup(Transform pos)
    {
        BasePopUp.Show<SelectFruitPopup>("SelectBufferPopup", pos);
    }

    public void ShowCardPaintPopup(Transform pos)
    {
        BasePopUp.Show<CardPaintPopup>("CardPaintPopup", pos);
    }

    public void ShowPlayerPaintCard(Color bgColor, Texture2D tex)
    {
        m_Cake.ShowCakeCard(tex);
    }

    public void SetCurrentSelectCakeColor(int index)
    {
        SetCakeColor(m_CakeList[s_CurrentSelectCakeIndex], m_Cake.m_CakeList[s_CurrentSelectCakeIndex].m_Color);
    }

    public void SetCakeColor(Transform cake, int colorIndex)
    {
        // Reading .material gives this renderer its own material instance, so changing _Color does
        // not tint other cakes that share the asset.
        Material mat = cake.GetComponent<SpriteRenderer>().material;
        mat.SetColor("_Color", m_CakeColorList[colorIndex]);
    }

    public void SetCurrentSelectCakeFruit(int index)
    {
        // Only the child at the given index stays active, and it gets a short shake. An
        // out-of-range or negative index hides every fruit, and a cake without a "Fruit" child is
        // left alone.
        Transform fruitTrans = m_CakeList[s_CurrentSelectCakeIndex].FindChild("Fruit");
        if (fruitTrans != null)
        {
            int count = fruitTrans.childCount;
            for (int i = 0; i < count; i++)
            {
                if (i == index)
                {
                    fruitTrans.GetChild(i).gameObject.SetActive(true);
                    fruitTrans.GetChild(i).DOShakeScale(0.4f, 1f, 10, 90f);
                }
                else
                {
                    fruitTrans.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    public void SetCurrentSelectCakeBuffer(int index)
    {
        // Works like the fruit method on the "Buffer" children: one child is shown and shaken, and
        // all the others are hidden.
        Transform bufferTrans = m_CakeList[s_CurrentSelectCakeIndex].FindChild("Buffer");
        if (bufferTrans != null)
        {
            int count = bufferTrans.childCount;
            for (int i = 0; i < count; i++)
            {
                if (i == index)
                {
                    bufferTrans.GetChild(i).gameObject.SetActive(true);
                    bufferTrans.GetChild(i).DOShakeScale(0.4f, 1f, 10, 90f);
                }
                else
                {
                    bufferTrans.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
    }

    public void SetCakeCardColor(int index)
    {
        m_Card.FindChild("Bg").GetComponent<SpriteRenderer>().color =
            Cake.s_CakeCardColorList[index];
    }

    public Color GetCakeColorByIndex(int index)
    {
        // Any index outside the array falls back to the first colour. For example, -1 or Length
        // both return m_CakeColorList[0].
        if (index < 0 || index >= m_CakeColorList.Length)
        {
            return m_CakeColorList[0];
        }
        else
        {
            return m_CakeColorList[index];
        }
    }

    public Color GetCurrentSelectCakeColor()
    {
        if (Instance == null)
        {
            // Returns opaque red when no controller instance exists.
            return new Color(1, 0, 0, 1);
        }
        else
        {
            return Instance.GetCakeColorByIndex(m_Cake.m_CakeList[s_CurrentSelectCakeIndex].m_Color);
        }
    }

    public void CakeChangeColor(int type, int index)
    {
        StartCoroutine(PlayCakeCakeInfoEffect(type, index));
    }

    public IEnumerator PlayCakeCakeInfoEffect(int type, int index)
    {
        // The 0.2 s delay lets the popup's closing play first. The particle path is built from the
        // cake index, so index 2 plays "L3/Particle", and the actual change is applied after the
        // sparkle.
        yield return new WaitForSeconds(0.2f);
        m_Cake.transform.FindChild("L" + (s_CurrentSelectCakeIndex + 1) + "/Particle").GetComponent<ParticleSystem>().Play();
        AudioManager.Instance.PlaySoundEffect("Common/stars");
        SetCurrentSelectCakeInfo(type, index);
    }

    public void SetCurrentSelectCakeInfo(int type, int index)
    {
        // The type selects what changes: 0 colour, 1 fruit, 2 buffer, 3 card colour, 4 top buffer.
        // Types 3 and 4 affect the whole cake and return before the cake-index check.
        m_Cake.SaveCake();
        //3 is for picture
        if (type == 3)
        {
            m_Cake.m_CardColorIndex = index;
            SetCakeCardColor(index);
            return;
        }
        if (type == 4)
        {
            // The top buffer is stored one higher than its slot index, so the icon named with 4 is
            // saved as 5.
            m_Cake.m_TopBufferIndex = index + 1;
            return;
        }

        // Per-cake types (0..2) need a valid selected cake and are dropped while the index is -1.
        if (s_CurrentSelectCakeIndex < 0)
        {
            return;
        }

        m_Cake.SetCakeInfo(s_CurrentSelectCakeIndex, type, index);
        if (type == 0)
        {
            Instance.SetCurrentSelectCakeColor(index);
        }
        else if (type == 1)
        {
            Instance.SetCurrentSelectCakeFruit(index);
        }
        else if (type == 2)
        {
            Instance.SetCurrentSelectCakeBuffer(index);
        }
        else
        {
            //error
        }
    }

    //---------------
    public void SetCakeCardData(byte[] data)
    {
        m_Cake.SetCakeCardData(data);
    }



    //---------------
    public void OnSelectTopBuffer(GameObject touchObj)
    {
        // The touch overload uses the icon's own position as the start of the flight and adds a
        // praise sound.
        OnSelectTopBuffer(touchObj, touchObj.transform.position);
        GamePageManager.gamePageInstance.PlayRandomSound("select_top_buffer");
    }

    public void OnSelectTopBuffer(GameObject touchObj, Vector3 defaultPos)
    {
        // The number after the first underscore in the object's name is the buffer index. For
        // example, "TopBuffer_6" gives 6, and int.Parse throws if that part is missing or is not a
        // number.
        int index = int.Parse(touchObj.name.Split('_')[1]);
        SetCurrentSelectCakeInfo(4, index);
        Image icon = touchObj.transform.FindChild("Icon").GetComponent<Image>();
        Transform slot = null;
        // Indices 4 and 6 create one large copy in the "One/Slot" slot. Every other index creates
        // a copy in each child of "Three", all starting from defaultPos.
        if ((index == 4) || (index == 6))
        {
            slot = m_TopBufferRoot.FindChild("One/Slot");
            Transform topBuffer = Cake.CreateTopBuffer(slot, icon);
            StartCoroutine(StartTopBufferFlayAnimOne(topBuffer, true));
        }
        else
        {
            Transform three = m_TopBufferRoot.FindChild("Three");
            for (int i = 0; i < three.childCount; i++)
            {
                slot = three.GetChild(i);
                Transform topBuffer = Cake.CreateTopBuffer(slot, icon);
                topBuffer.position = defaultPos;
                // Only the first of the three coroutines clears the Idle holder. All three resume
                // in start order after the same 0.5 s tween, so the first clears the old buffers
                // before the other two are reparented.
                StartCoroutine(StartTopBufferFlayAnimThree(topBuffer, i == 0));
            }
        }
    }

    public IEnumerator StartTopBufferFlayAnimOne(Transform topBuffer, bool needClear)
    {
        topBuffer.DOLocalMove(Vector3.zero, 0.5f);
        // Waiting for the scale tween means the Idle holder is cleared and the copy is reparented
        // only after the copy has landed.
        yield return topBuffer.DOScale(new Vector3(2f, 2f, 1), 0.5f).WaitForCompletion();
        Transform parent = m_TopBufferRoot.FindChild("Idle");
        if (needClear)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount stays the same while
                // looping. The new buffer is reparented after the loop, so it is not destroyed.
                Destroy(parent.GetChild(i).gameObject);
            }
        }
        topBuffer.SetParent(parent);
        SpriteRenderer sr = topBuffer.GetComponent<SpriteRenderer>();
        // Sorting order 5 keeps the buffer in front once it sits under Idle.
        sr.sortingOrder = 5;
    }

    public IEnumerator StartTopBufferFlayAnimThree(Transform topBuffer, bool needClear)
    {
        topBuffer.DOLocalMove(Vector3.zero, 0.5f);
        // Matches the single-slot flight, but scales to 0.8 so that three copies fit side by side.
        yield return topBuffer.DOScale(new Vector3(0.8f, 0.8f, 1), 0.5f).WaitForCompletion();
        Transform parent = m_TopBufferRoot.FindChild("Idle");
        if (needClear)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
        }
        topBuffer.SetParent(parent);
        SpriteRenderer sr = topBuffer.GetComponent<SpriteRenderer>();
        sr.sortingOrder = 5;
    }

    public IEnumerator PlayMagicWaterEffect(Color waterColor, Vector3 startPos, Vector3 endPos)
    {
        // Each call clones the template particle system and parents the clone under it. The z
        // position is set to 0 for both the start and the end of the flight.
        ParticleSystem mwe = Instantiate(m_MagicWater);
        mwe.transform.SetParent(m_MagicWater.transform);
        mwe.transform.position = new Vector3(startPos.x, startPos.y, 0f);
        mwe.startColor = waterColor;
        mwe.Play();
        yield return mwe.transform.
            DOMove(new Vector3(endPos.x, endPos.y, 0f), 0.5f)
            .SetEase(Ease.InCubic)
            .WaitForCompletion();
        // Stopping ends emission, and the extra 0.5 s lets live particles finish before the clone
        // is destroyed.
        mwe.Stop();
        yield return new WaitForSeconds(0.5f);
        Destroy(mwe.gameObject);
    }

    public void CloseSelectTopBuffer()
    {
        // Marks step 4 as done, then checks level completion, which also plays the progress
        // animation.
        if (!MakeCakePageManager.Instance.STEP_4)
        {
            MakeCakePageManager.Instance.STEP_4 = true;
        }
        MakeCakePageManager.Instance.quanpingParticle.Play();
        MakeCakePageManager.Instance.CheckLevelComplete();
        AudioManager.Instance.PlaySoundEffect("UI/magic");
        MakeCakeUIController.Instance.HideSecondBar();
    }
}
