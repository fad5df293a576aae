/*
 * On start, paints each bottle's water, cap and body from the make-cake controller. On a pick, the
 * popup closes at once, while a coroutine on the controller keeps running after it closes. That
 * coroutine zooms in on the selected cake, plays the pour effect and colours layer 0. It then
 * updates tool 1, marks step 1 and checks for completion before zooming out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorPaletterPopup : BasePopUp
{
    public List<Transform> m_Bottles;

    protected override void OnStart()
    {
        base.OnStart();
        MakeCakeGameController game = MakeCakeGameController.Instance;
        for (int i = 0; i < m_Bottles.Count; i++)
        {
            // Each bottle needs children named Water, Cap and Body; a missing one makes FindChild
            // return null, and GetComponent then throws.
            m_Bottles[i].FindChild("Water").GetComponent<Image>().sprite = game.GetBottleWaterImage(i);
            m_Bottles[i].FindChild("Cap").GetComponent<Image>().sprite = game.GetCapImage(i);
            m_Bottles[i].FindChild("Body").GetComponent<Image>().sprite = game.GetBodyImage(i);
        }
    }

    // Bottle i pours juice i + 1: colour 0 is the plain cake.
    public void OnSelectBottle(int bottleIndex)
    {
        MakeCakeGameController game = MakeCakeGameController.Instance;
        game.StartCoroutine(PourJuice(game, bottleIndex + 1));
        Close();
    }

    static IEnumerator PourJuice(MakeCakeGameController game, int colorIndex)
    {
        game.m_CurrentWaterColor = game.GetCakeColorByIndex(colorIndex);
        game.ZoomInCake(MakeCakeGameController.s_CurrentSelectCakeIndex);
        yield return game.PlayMagicWaterEffect(game.m_CurrentWaterColor, game.m_BottleDumpWaterStartPos.position, game.m_BottleDumpWaterEndPos.position);
        game.CakeChangeColor(0, colorIndex);
        MakeCakeUIController.Instance.ChangTool1Juice(colorIndex);
        MakeCakePageManager.Instance.STEP_1 = true;
        MakeCakePageManager.Instance.quanpingParticle.Play();
        MakeCakePageManager.Instance.CheckLevelComplete();
        game.ZoomOut();
    }
}
