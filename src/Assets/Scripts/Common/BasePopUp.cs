/*
 * Base for popups. Show instantiates a prefab from Resources and plays an opening animation that
 * fades the mask in and either grows the container from scaleCenter or slides it down from above.
 * Close reverses the animation and then calls OnClose, which fires onCloseEvent and destroys the
 * object later. Subclasses hook OnStart, OnShow, OnUnlockContents and OnClose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BasePopUp : MonoBehaviour
{
    public enum AnimType
    {
        Scale,
        Slide,
    }

    public AnimType animType;
    public Transform scaleCenter;
    public RectTransform container;
    public Image mask;
    public Graphic[] animDisables = new Graphic[0];
    public UnityEvent onCloseEvent = new UnityEvent();

    protected static Dictionary<string, Sprite> loadedSprite
    {
        get { return BasePageManager.loadedSprite; }
    }

    public static T Show<T>(string prefabName, Transform from = null) where T : BasePopUp
    {
        // The popup component must sit on the prefab's root, as SceneBuilder.Popup builds it.
        T popup = Instantiate(Resources.Load<GameObject>(prefabName)).GetComponent<T>();
        if (from != null)
        {
            popup.scaleCenter = from;
        }
        popup.StartCoroutine(popup.PlayShow());
        return popup;
    }

    IEnumerator PlayShow()
    {
        // The mask's built alpha is the fade target; with Popup's 0.6, the mask fades from 0 to
        // 0.6 over 0.3 s.
        float alpha = mask.color.a;
        mask.color = new Color(mask.color.r, mask.color.g, mask.color.b, 0f);
        mask.DOFade(alpha, 0.3f);
        if (animType == AnimType.Scale)
        {
            // The container jumps to scaleCenter at zero scale, then moves back to its own
            // position while growing to 1 over 0.4 s. OnShow runs once the scale tween completes.
            Vector3 position = container.position;
            if (scaleCenter)
                container.position = scaleCenter.position;
            container.localScale = Vector3.zero;
            container.DOMove(position, 0.4f).SetEase(Ease.OutBack);
            yield return container.DOScale(1f, 0.4f).SetEase(Ease.OutBack).WaitForCompletion();
        }
        else
        {
            // The slide starts at anchored y 1200 and returns to the saved position over 0.6 s.
            Vector2 position = container.anchoredPosition;
            container.anchoredPosition = new Vector2(position.x, 1200f);
            yield return container.DOAnchorPos(position, 0.6f).SetEase(Ease.OutBack).WaitForCompletion();
        }
        OnShow();
    }

    void Start()
    {
        OnStart();
        // OnUnlockContents runs after OnStart, and only when Full_Contents is purchased.
        if (PluginManager.Instance.IsPurchased(IapPopUp.IapShopType.Full_Contents.ToString()))
        {
            OnUnlockContents();
        }
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnUnlockContents()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    public void Close()
    {
        StartCoroutine(PlayClose());
    }

    IEnumerator PlayClose()
    {
        // Listed graphics stop taking raycasts during the close; null entries are skipped.
        foreach (Graphic g in animDisables)
        {
            if (g != null)
                g.raycastTarget = false;
        }
        AudioManager.Instance.PlaySoundEffect("UI/pop_up_close", 1);
        if (animType == AnimType.Scale)
        {
            if (scaleCenter)
                container.DOMove(scaleCenter.position, 0.6f).SetEase(Ease.OutQuart);
            yield return container.DOScale(0, 0.6f).SetEase(Ease.OutQuart).WaitForCompletion();
        }
        else
        {
            yield return container.DOAnchorPosY(1200, 0.6f).SetEase(Ease.InBack).WaitForCompletion();
        }
        // OnClose runs before the mask fade, and the mask stops taking raycasts before it fades
        // out over 0.35 s.
        OnClose();
        mask.raycastTarget = false;
        yield return mask.DOFade(0, 0.35f).WaitForCompletion();
    }

    // The popup stays 1.5 s more for what its close goes on doing on it (the mask's fade, RingPopupController.ShowOnElla).
    protected virtual void OnClose()
    {
        Destroy(gameObject, 1.5f);
        onCloseEvent.Invoke();
    }

    public IEnumerator LoadSpriteAndReplace(string url, Image image, Action<Texture2D> callback)
    {
        // Waits one frame, then builds a sprite covering the whole texture with a centred pivot,
        // and calls the callback only after the image has it.
        yield return null;
        Texture2D texture = Resources.Load<Texture2D>(url);
        image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        callback(texture);
    }
}
