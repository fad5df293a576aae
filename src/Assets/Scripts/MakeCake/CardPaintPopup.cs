/*
 * Lets the player draw black strokes on a blank card by dragging across the paper image, pick the
 * card's colour, and hand the finished drawing to the cake game. OnStart must run before any drag,
 * because OnDrag and ToPixel use the texture it builds at the controller's card size and shows as
 * the paper's sprite. OnBeginDrag fixes the stroke's first pixel and each OnDrag paints from there
 * to the pointer; OnDone passes the raw pixels and texture on, marks step 5 and closes.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardPaintPopup : BasePopUp, IBeginDragHandler, IDragHandler
{
    public RectTransform m_Paper;

    Texture2D m_CardTexture;
    Vector2 m_LastPixel;

    protected override void OnStart()
    {
        base.OnStart();
        m_CardTexture = new Texture2D(MakeCakeGameController.s_CakeCardWidth, MakeCakeGameController.s_CakeCardHeight);
        m_CardTexture.name = "PlayerPaintCard";
        m_Paper.GetComponent<Image>().sprite = Sprite.Create(m_CardTexture, new Rect(0, 0, m_CardTexture.width, m_CardTexture.height), new Vector2(0.5f, 0.5f));
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_LastPixel = ToPixel(eventData.position);
    }

    // A stroke paints a line five pixels wide from the last point to this one, within the paper.
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 pixel = ToPixel(eventData.position);
        // Stamps are at most one pixel apart along the longer axis, so the stroke has no gaps:
        // from (10,10) to (14,12), steps is 4+1=5 and i runs 0 to 5, giving six stamps.
        int steps = (int)Math.Max(Math.Abs(pixel.x - m_LastPixel.x), Math.Abs(pixel.y - m_LastPixel.y)) + 1;
        for (int i = 0; i <= steps; i++)
        {
            Vector3 p = Vector3.LerpUnclamped(m_LastPixel, pixel, i / (float)steps);
            for (int dx = -2; dx <= 2; dx++)
            {
                for (int dy = -2; dy <= 2; dy++)
                {
                    int x = (int)p.x + dx, y = (int)p.y + dy;
                    if (x >= 0 && y >= 0 && x < m_CardTexture.width && y < m_CardTexture.height)
                        m_CardTexture.SetPixel(x, y, Color.black);
                }
            }
        }
        m_CardTexture.Apply();
        m_LastPixel = pixel;
    }

    Vector2 ToPixel(Vector2 position)
    {
        Vector3 offset = (Vector3)position - m_Paper.position;
        // Dividing by lossyScale turns world units into texture pixels, and adding half the size
        // moves the origin from the paper's centre to the texture's bottom-left corner.
        return new Vector2(offset.x / m_Paper.lossyScale.x + m_CardTexture.width / 2f, offset.y / m_Paper.lossyScale.y + m_CardTexture.height / 2f);
    }

    public void OnSelectCardColor(int index)
    {
        m_Paper.GetComponent<Image>().color = Cake.s_CakeCardColorList[index];
        MakeCakeGameController.Instance.CakeChangeColor(3, index);
    }

    public void OnDone()
    {
        MakeCakeGameController game = MakeCakeGameController.Instance;
        game.SetCakeCardData(m_CardTexture.GetRawTextureData());
        game.ShowPlayerPaintCard(Cake.s_CakeCardColorList[game.m_Cake.m_CardColorIndex], m_CardTexture);
        MakeCakePageManager.Instance.STEP_5 = true;
        MakeCakePageManager.Instance.quanpingParticle.Play();
        MakeCakePageManager.Instance.CheckLevelComplete();
        GamePageManager.gamePageInstance.PlayRandomSound("select_card_editor");
        Close();
    }
}
