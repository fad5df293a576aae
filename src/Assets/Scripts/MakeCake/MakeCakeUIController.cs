/*
 * Drives the cake-making screen's animated tool bars and corner buttons. Awake caches the static
 * Instance, finds the second bar's scroll content and hides both bars, so ShowUI must run before
 * the first bar is seen. ShowUI slides the first bar in, then its items, then the corner buttons.
 * ShowSecondBar swaps the first bar out for the second bar holding one panel from
 * m_BarContentList, and HideSecondBar swaps them back. During each transition BlockLayer is shown,
 * and the OnComplete of the last tween removes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class MakeCakeUIController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so the most recently awakened controller is the one other scripts reach.
	/// </summary>
	public static MakeCakeUIController Instance;

	public RectTransform m_BtnHome;
	public RectTransform m_BtnStore;
	public RectTransform m_BtnMoregame;
	public RectTransform m_BtnProgress;

	public RectTransform m_FirstBar;
	public RectTransform m_SecondBar;
	RectTransform m_SecondContent;

	public RectTransform m_BtnLevelComplete;

	public List<RectTransform> m_BarContentList; 

	void Awake()
	{
		Instance = this;

		// Panels handed to ShowSecondBar are reparented under this node, so this child path must
		// exist under m_SecondBar.
		m_SecondContent = m_SecondBar.FindChild ("ScrollBar/Viewport/Content") as RectTransform;

		m_FirstBar.gameObject.SetActive (false);
		m_SecondBar.gameObject.SetActive (false);
	}

	public void Init()
	{
		
	}

	public void HideHandTip()
	{
	}

	public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during)
	{
	}

	public IEnumerator ShowUI()
	{
		BlockLayer.Show ("BlockLayer2");
		m_FirstBar.gameObject.SetActive (true);
		// Only children 1 to 6 are moved, and child 0 stays put. Each is pushed 200 left so the
		// second loop can slide it back to where it was placed.
		for(int i=1; i<m_FirstBar.childCount && i<7; i++)
		{
			RectTransform child = m_FirstBar.GetChild (i) as RectTransform;
			Vector2 anchor = child.anchoredPosition;
			anchor.x -= 200f;
			child.anchoredPosition = anchor;
		}
		yield return new WaitForSeconds(0.4f);
		AudioManager.Instance.PlaySoundEffect ("UI/RopeSwing");

		// Waits for the bar to land at x 85 before its items come in.
		yield return m_FirstBar.DOAnchorPosX (85f, 0.4f).SetEase (Ease.OutBack).WaitForCompletion ();
		yield return new WaitForSeconds(0.05f);
		// The items slide +200 back to their places over 0.25s each, started 0.1s apart, so six
		// items start across about 0.5s.
		for(int i=1; i<m_FirstBar.childCount && i<7; i++)
		{
			RectTransform child = m_FirstBar.GetChild (i) as RectTransform;
			child.DOAnchorPosX (child.anchoredPosition.x+200f, 0.25f).SetEase (Ease.OutBack);
			AudioManager.Instance.PlaySoundEffect ("UI/button_common");
			yield return new WaitForSeconds(0.1f);
		}
		// Input is unblocked once every item has started moving, before the corner buttons arrive.
		BlockLayer.Remove ();
		yield return new WaitForSeconds(0.25f);
		AudioManager.Instance.PlaySoundEffect ("UI/RopeSwing");
		// The corner buttons start 0, 0.1, 0.2 and 0.5s apart, and the last argument of each later
		// sound call matches one of those delays.
		m_BtnStore.DOAnchorPosY (-55f, 0.2f).SetEase (Ease.OutBack);
		m_BtnHome.DOAnchorPosY (-55f, 0.2f).SetDelay (0.1f).SetEase (Ease.OutBack);
		m_BtnMoregame.DOAnchorPosY (-155f, 0.2f).SetDelay (0.2f).SetEase (Ease.OutBack);
		AudioManager.Instance.PlaySoundEffect ("UI/RopeSwing", 1f, 0.2f);
		m_BtnProgress.DOAnchorPosX (-88f, 0.2f).SetDelay (0.5f).SetEase (Ease.OutBack);
		AudioManager.Instance.PlaySoundEffect ("UI/RopeSwing",1,0.5f);
	}

	public void HideFirstBar()
	{
		// Stops any running slide on the bar so the slide-out is not fought by an unfinished
		// slide-in.
		m_FirstBar.DOKill ();
		AudioManager.Instance.PlaySoundEffect ("UI/RopeSwing");
		m_FirstBar.DOAnchorPosX (-90f, 0.4f).SetEase (Ease.InBack);
	}

	public void ShowSecondBar(int barIndex)
	{
		// A null list or an out-of-range index returns before BlockLayer is shown, so input is
		// never left blocked.
		if(m_BarContentList == null || barIndex < 0 || barIndex >= m_BarContentList.Count)
		{
			return;
		}
		RectTransform child = m_BarContentList [barIndex];

		// Removed only when the second bar finishes arriving, about 1.4s later (1s delay plus
		// 0.4s).
		BlockLayer.Show ("BlockLayer2");
		ClearSecondBarContent ();

		m_FirstBar.DOKill ();
		AudioManager.Instance.PlaySoundEffect ("UI/RopeSwing", 1f, 0.4f);

		// The first bar starts leaving at 0.4s and is deactivated only once its slide ends.
		m_FirstBar.DOAnchorPosX (-90f, 0.4f).SetDelay (0.4f).SetEase (Ease.InBack).OnComplete (()=> {
			m_FirstBar.gameObject.SetActive(false);
		});

		m_SecondBar.gameObject.SetActive (true);
		child.gameObject.SetActive (true);
		child.SetParent (m_SecondContent);
		child.localScale = Vector3.one;
		// Starts the panel half its height above rest. For example, a 400-high panel sits at y 200
		// and eases to 0 at 1.4s, just as the bar lands.
		child.anchoredPosition = new Vector2 (0f, child.sizeDelta.y * 0.5f);
		// The content height equals the panel height, so the scroll area spans exactly that panel.
		m_SecondContent.sizeDelta = new Vector2(m_SecondContent.sizeDelta.x, child.sizeDelta.y);
		m_SecondContent.anchoredPosition = Vector2.zero;
		m_SecondBar.DOKill ();
		AudioManager.Instance.PlaySoundEffect ("UI/RopeSwing", 1f, 1f);
		m_SecondBar.DOAnchorPosX (85f, 0.4f).SetDelay (1f).SetEase (Ease.OutBack).OnComplete (()=> {
			BlockLayer.Remove();
		});
		
		child.DOKill ();
		child.DOAnchorPosY (0f, 0.75f).SetDelay (1.4f).SetEase (Ease.InOutSine);
	}

	public void HideSecondBar()
	{
		BlockLayer.Show ("BlockLayer2");
		m_SecondBar.DOKill ();
		AudioManager.Instance.PlaySoundEffect ("UI/RopeSwing", 1f, 0.4f);

		// The reverse order: the second bar leaves at 0.4s, and the first bar, reactivated at
		// once, arrives at 0.9s, so input returns at about 1.3s.
		m_SecondBar.DOAnchorPosX (-120f, 0.4f).SetDelay (0.4f).SetEase (Ease.InBack).OnComplete (()=> {
			m_SecondBar.gameObject.SetActive(false);
		});

		m_FirstBar.gameObject.SetActive (true);

		m_FirstBar.DOKill ();
		AudioManager.Instance.PlaySoundEffect ("UI/RopeSwing", 1f, 0.9f);
		m_FirstBar.DOAnchorPosX (85f, 0.4f).SetDelay (0.9f).SetEase (Ease.OutBack).OnComplete (()=> {
			BlockLayer.Remove();
		});
	}

	public void ShowLevelCompleteBtn()
	{
		// The progress button leaves x -88, the spot ShowUI gave it, and the level-complete button
		// takes that spot.
		m_BtnProgress.DOAnchorPosX (88f, 0.2f).SetDelay (0.5f).SetEase (Ease.OutBack);
		m_BtnProgress.transform.GetComponent<UITouchScale> ().enabled = false;
		m_BtnLevelComplete.DOAnchorPosX (-88f, 0.2f).SetDelay (0.5f).SetEase (Ease.OutBack);
		AudioManager.Instance.PlaySoundEffect ("UI/MagicWand");
	}

	public void HideLevelCompleteBtn()
	{
		// The Animator is turned off before the slide starts.
		m_BtnLevelComplete.GetComponent<Animator> ().enabled = false;
		m_BtnLevelComplete.DOAnchorPosX (120f, 0.2f).SetDelay (0.5f).SetEase (Ease.OutBack);
		AudioManager.Instance.PlaySoundEffect ("UI/MagicWand");
	}

	void ClearSecondBarContent()
	{
	}

	public void ShowProgressPopup(Transform btn)
	{
		BasePopUp.Show<CheckListPopup> ("MakeCakeChecklistPopup", btn);
	}

	public void ChangTool1Juice(int index)
	{
		// index is 1-based: for index 2, i = 1 matches and only Juice2 stays active. An index of 0
		// or one past the count hides every juice. Children must be named Juice1 to JuiceN.
		Transform juiceFolder = m_FirstBar.FindChild ("Tool1/Result/Juices");
		for (int i = 0; i < juiceFolder.childCount; i++) {
			if (i == index - 1) {
				m_FirstBar.FindChild ("Tool1/Result/Juices/Juice" + (i + 1)).gameObject.SetActive (true);
			} else {
				m_FirstBar.FindChild ("Tool1/Result/Juices/Juice" + (i + 1)).gameObject.SetActive (false);
			}
		}
	}

	public void ShowProgressChangeAnim()
	{
		m_BtnProgress.DOKill ();
		// FastBeyond360 makes a full visible turn to 360 instead of treating it as equal to 0. On
		// completion the rotation is reset so the next call starts from zero.
		m_BtnProgress.DOLocalRotate (new Vector3 (0f, 0f, 360f), 1f, RotateMode.FastBeyond360).SetEase (Ease.InOutQuart).OnComplete(()=>{
			m_BtnProgress.localRotation = Quaternion.identity;
		});
	}

	public void UnlockToolsAndDecoras()
	{
		// Unlike ShowSecondBar, this loop does not check m_BarContentList for null.
		foreach(RectTransform bar in m_BarContentList)
		{
			UnlockToolIcons (bar);
		}
	}

	void UnlockToolIcons(Transform icons)
	{
		if (icons != null)
		{
			// Passing true also reaches inactive icons, so panels not on screen are unlocked too.
			foreach(ToolIconButton icon in icons.GetComponentsInChildren<ToolIconButton>(true))
			{
				icon.Unlock(false);
			}
		}
	}

	public void UnlockLevels()
	{
		// Only tools whose iapShopType is Full_Level are unlocked, inactive ones included.
		foreach(BaseTool tool in m_FirstBar.GetComponentsInChildren<BaseTool>(true))
		{
			if(tool.iapShopType == IapPopUp.IapShopType.Full_Level)
			{
				tool.Unlock ();
			}
		}
	}
}
