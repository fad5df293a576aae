/*
 * A popup where the player picks a cake style and then drags that cake's items onto their slots.
 * SelectStyle moves the chosen cake onto the plate and collects its Item1 to Item5 children.
 * PlaySelectStyleAnim hides the style choices, lines the items up and only then enables dragging.
 * Each successful hover runs PlayFruitSuccessAnim, which snaps the item into place and counts it.
 * At five items the popup closes, sets STEP_2 and triggers the level check. ShowFlashTip and
 * HideFlashTip index m_CakeList by m_CurrentChooseStyle, so SelectStyle must run before any drag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class SelectFruitPopup : BasePopUp
{
	public RectTransform m_CakePlate;
	public List<RectTransform> m_SelectStyleRoot;
	public List<Transform> m_DragStartSlot;
	public List<Transform> m_DragEndSlot;
	public List<Image> m_CakeImage;
	public RectTransform m_DragBar;

	/// <summary>
	/// Filled at runtime by SelectStyle and not set in the Inspector.
	/// </summary>
	[HideInInspector]
	public List<RectTransform> m_CakeList;
	[HideInInspector]
	public List<RectTransform> m_DragItemList;

	public Image m_Bg;

	protected int m_RightChooseCount = 0;
	/// <summary>
	/// Stays -1 until a style is chosen.
	/// </summary>
	protected int m_CurrentChooseStyle = -1;

	void Awake()
	{
		m_RightChooseCount = 0;
		for(int i=0; i<m_CakeImage.Count; i++)
		{
			// Tints each cake image with the colour already chosen in the game controller.
			m_CakeImage [i].color = MakeCakeGameController.Instance.GetCurrentSelectCakeColor ();
		}
	}

	protected override void OnStart()
	{
		base.OnStart ();
		// Registers four voice clips under the key start_drag_fruit, which the drag-start handlers
		// play through PlayRandomSound.
		GamePageManager.gamePageInstance.SetSounds (new string[]{
			"Level_MakeCake/perfect",
			"Level_MakeCake/great",
			"Level_MakeCake/lovely",
			"Level_MakeCake/amazing"
		}, 3, "start_drag_fruit");

		// The sprite must already be in the base class's loadedSprite under this exact key.
		m_Bg.sprite = loadedSprite ["Level_MakeCake/SelectFruitBg.png"];
	}

	public void SelectStyle(int selectIndex)
	{
		for(int i=0; i<m_SelectStyleRoot.Count; i++)
		{
			Transform tmpChild = m_SelectStyleRoot [selectIndex].GetChild (0);
			if (tmpChild != null) {
				m_CakeList.Add (m_SelectStyleRoot [selectIndex].GetChild (0).GetComponent<RectTransform> ());
			}
		}

		m_CakeList [selectIndex].SetParent (m_CakePlate.transform);
		m_DragItemList.Clear ();
		m_CakePlate.gameObject.SetActive(true);
		for (int i = 1; i <= 5; i++) {
			// Items must be named Item1 to Item5, and missing names are skipped.
			Transform child = m_CakeList [selectIndex].transform.FindChild ("Item" + i);
			if (child != null) {
				m_DragItemList.Add (child.GetComponent<RectTransform>());
			}
		}
		m_CurrentChooseStyle = selectIndex;
		StartCoroutine(PlaySelectStyleAnim(selectIndex));
	}

	public IEnumerator PlaySelectStyleAnim(int selectIndex)
	{
		for (int i = 0; i < m_SelectStyleRoot.Count; i++) {
			// Every style button shrinks to zero over 0.2s and is then deactivated.
			m_SelectStyleRoot [i].DOScale (new Vector3 (0f, 0f, 0f), 0.2f);
		}
		yield return new WaitForSeconds (0.2f);
		for (int i = 0; i < m_SelectStyleRoot.Count; i++) {
			m_SelectStyleRoot [i].gameObject.SetActive (false);
		}

		m_DragBar.gameObject.SetActive (true);
		m_DragBar.DOAnchorPos (new Vector2 (0, -289f), 0.5f);

		m_CakeList [selectIndex].DOScale (new Vector3 (2f, 2f, 1f), 0.5f);
		m_CakeList [selectIndex].DOAnchorPos (new Vector2 (-7f, 91f), 0.5f);
		yield return m_CakePlate.GetComponent<Image> ().DOColor (new Color (1f, 1f, 1f, 1f), 0.5f).WaitForCompletion ();

		yield return new WaitForSeconds (0.5f);
		for (int i = 0; i < m_DragItemList.Count; i++) {
			// Items are spaced 49.5 apart starting at x -99, so i = 0 lands at -99 and i = 4 at
			// 99, a row centred at y -164.
			m_DragItemList [i].DOAnchorPos (new Vector2 (-99 + i * (49.5f), -164f), 0.8f);
		}
		AudioManager.Instance.PlaySoundEffect ("Common/GlassCrackCrunch1");
		yield return new WaitForSeconds (0.8f);
		for (int i = 0; i < m_DragItemList.Count; i++) {
			// Dragging is enabled only after the 0.8s layout tween ends, so items cannot be
			// grabbed mid-flight.
			m_DragItemList [i].GetComponent<UGUIDrag> ().enabled = true;
			m_DragItemList [i].GetComponent<CollisionTriggerTool> ().enabled = true;
		}
	}

	public void OnDragFruitStart()
	{
		GamePageManager.gamePageInstance.PlayRandomSound ("start_drag_fruit");
		ShowFlashTip ();
	}

	public void OnFruitHover(CollisionTriggerTool tool)
	{
		tool.SetDragEnable (false);
		tool.enabled = false;
		StartCoroutine (PlayFruitSuccessAnim (tool));
	}

	public IEnumerator PlayFruitSuccessAnim(CollisionTriggerTool tool)
	{
		Transform col = tool.currentCollider.transform;

		// The item spins two full turns over 1.5s, but the coroutine waits only for the 0.4s move
		// onto the slot.
		tool.drager.dragTarget.DOLocalRotate(col.localEulerAngles + new Vector3(0, 0, 720f), 1.5f, RotateMode.FastBeyond360);
		yield return tool.drager.dragTarget.DOMove (col.position, 0.4f).WaitForCompletion ();

		yield return new WaitForSeconds (1f);

		tool.drager.dragTarget.DOScale (Vector3.one, 0.2f);

		MakeCakePageManager.Instance.togetherParticle.transform.position = col.position;
		MakeCakePageManager.Instance.togetherParticle.Play ();
		AudioManager.Instance.PlaySoundEffect ("UI/shiny");

		HideFlashTip ();

		yield return new WaitForSeconds (0.5f);

		// Reaching 5 requires five items to have been found by SelectStyle.
		m_RightChooseCount++;
		if (m_RightChooseCount >= 5) {
			Close ();
			StartCoroutine (MakeCakeGameController.Instance.PlayCakeCakeInfoEffect (1, m_CurrentChooseStyle));
			if (!MakeCakePageManager.Instance.STEP_2) {
				MakeCakePageManager.Instance.STEP_2 = true;
			}
			MakeCakePageManager.Instance.quanpingParticle.Play ();
			MakeCakePageManager.Instance.CheckLevelComplete (true);
			AudioManager.Instance.PlaySoundEffect ("UI/magic");
			AudioManager.Instance.PlaySoundEffect ("Level_MakeCake/delicious");
			// Unblocks input once the step is finished.
			BlockLayer.Remove ();
		}
	}

	public void ShowFlashTip()
	{
		Transform tip = m_CakeList [m_CurrentChooseStyle].FindChild ("FlashTip");
		tip.gameObject.SetActive (true);
		// DOKill cancels a pending delayed fade-out, so a new drag during HideFlashTip's 0.4s
		// delay keeps the tip visible.
		tip.GetComponent<Image> ().DOKill ();
		tip.GetComponent<Image> ().DOFade (1f, 0.2f);
	}

	public void HideFlashTip()
	{
		Transform tip = m_CakeList [m_CurrentChooseStyle].FindChild ("FlashTip");
		tip.GetComponent<Image> ().DOKill ();
		tip.GetComponent<Image> ().DOFade (0f, 0.2f).SetDelay (0.4f);
	}

	public void ClosePopup()
	{
		// KillAll stops every tween in the game, not just this popup's, before the coroutines stop
		// and the popup closes.
		DOTween.KillAll ();
		StopAllCoroutines ();
		Close ();
	}

	protected override void OnUnlockContents ()
	{
		base.OnUnlockContents ();
		for(int i=0; i<m_SelectStyleRoot.Count; i++)
		{
			// Style roots without a ToolIconButton are skipped.
			ToolIconButton button = m_SelectStyleRoot [i].GetComponent<ToolIconButton> ();
			if (button != null) {
				button.Unlock (false);
			}
		}
	}
}

/// <summary>
/// Serializable so Unity can show and save pairs of an image name and an Image in the Inspector.
/// </summary>
[System.Serializable]
public class Chip
{
	public string m_ImageName;
	public Image m_Chilp;
}
