/*
 * Runs a ring-repair puzzle popup. On show, each part under topParts flies to the same-named slot
 * under bottomPartsPoints and then becomes draggable. When OnPartHover is called with a part's
 * trigger tool, the part snaps onto its target and is reparented under topParts, and Sort keeps
 * the placed parts' draw order by name. Once every slot is filled, Complete and CompleteClose play
 * effects, set isComplete and close the container, while topParts stays on screen for ShowOnElla.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class RingPopupController : BasePopUp
{
	[Space]
	public Transform topPartsPoints;
	public Transform topParts;
	public Transform bottomPartsPoints;
	public ProgressBar proBar;
	public Image bg;
	public Image ring;
	public Image part1;
	public Image part2;
	public Image part3;
	public Image part4;
	public Image part5;
	public Image wire;

	/// <summary>
	/// Number of parts snapped into place; completion is reached when it equals
	/// bottomPartsPoints.childCount.
	/// </summary>
	int m_Count;
	/// <summary>
	/// Every part moved in Init, kept so Sort can order them after they are reparented.
	/// </summary>
	List<Transform> m_Childs = new List<Transform>();
	bool m_isCompleted;

	public bool isComplete{get{ return m_isCompleted; }}

	public RectTransform handTip;

	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static RingPopupController Instance;
	void Awake(){
		Instance = this;
	}

	protected override void OnStart()
	{
		base.OnStart();

		part1.sprite = loadedSprite["Level_Makeup/ringpopup/r-1.png"];
		part2.sprite = loadedSprite["Level_Makeup/ringpopup/r-2.png"];
		part3.sprite = loadedSprite["Level_Makeup/ringpopup/r-3.png"];
		part4.sprite = loadedSprite["Level_Makeup/ringpopup/r-4.png"];
		part5.sprite = loadedSprite["Level_Makeup/ringpopup/r-5.png"];
		ring.sprite = loadedSprite["Level_Makeup/ringpopup/Ring.png"];
		bg.sprite = loadedSprite["Level_Makeup/ringpopup/Bg.png"];
		wire.sprite = loadedSprite["Level_Makeup/ringpopup/wire.png"];
	}

	/// <summary>
	/// DOKill first stops any running fade, so a pending delayed HideLight fade is cancelled
	/// instead of overriding this one.
	/// </summary>
	public void ShowLight(){
		wire.DOKill();
		wire.DOFade(1, 0.2f);
	}

	public void HideLight(){
		wire.DOKill();
		wire.DOFade(0, 0.2f).SetDelay(0.4f);
	}

	protected override void OnShow()
	{
		base.OnShow();

		StartCoroutine( Init() );
	}

	/// <summary>
	/// Each child of topParts needs a same-named child under bottomPartsPoints. The part tweens to
	/// that point's local position, scale and rotation over 2 seconds with dragging off, and
	/// dragging is turned back on after the same 2 seconds.
	/// </summary>
	IEnumerator Init(){
		yield return new WaitForSeconds(0.3f);
		AudioManager.Instance.PlaySoundEffect("Common/GlassCrackCrunch1",1);
		for( int i = 0;i < topParts.childCount;i ++){
			Transform child = topParts.GetChild(i);
			Transform pos = bottomPartsPoints.FindChild(child.name);
			child.DOLocalMove( pos.localPosition, 2 ).SetEase(Ease.InOutQuart);
			child.DOScale(pos.localScale,2);
			child.DOLocalRotate(pos.localEulerAngles,2, RotateMode.FastBeyond360);
			child.GetComponent<UGUIDrag>().enabled = false;
			m_Childs.Add(child);
		}

		yield return new WaitForSeconds(2);
		for( int i = 0;i < topParts.childCount;i ++){
			Transform child = topParts.GetChild(i);
			child.GetComponent<UGUIDrag>().enabled = true;
		}

		if (handTip) {
			handTip.gameObject.SetActive (true);

			// The hand hint restarts at (-84,-233) and slides to (-36,140) every 1.6 seconds,
			// looping without end (-1).
			handTip.anchoredPosition = new Vector2 (-84, -233);
			handTip.DOAnchorPos(new Vector2(-36,140), 1.6f, false).SetLoops(-1);
		}
	}

	/// <summary>
	/// Timeline: the part moves onto the target in 0.5 s and grows to 1.2x from 0.5 s to 1 s. From
	/// 1 s it shrinks back to 1x and spins to the target rotation plus 720 degrees (two extra
	/// turns), ending at 2.5 s.
	/// </summary>
	public void OnPartHover( CollisionTriggerTool tool ){
		Transform part = tool.transform;
		Transform dest = tool.currentCollider.transform;
		part.DOMove( dest.position ,0.5f);
		part.DOScale( Vector3.one * 1.2f ,0.5f).SetDelay(0.5f);

		AudioManager.Instance.PlaySoundEffect("UI/Click",1);
		part.DOScale(Vector3.one ,1.5f).SetDelay(1).SetEase(Ease.InBack);
		part.DOLocalRotate(dest.localEulerAngles + new Vector3(0,0,720) ,1.5f,RotateMode.FastBeyond360).SetEase(Ease.InOutQuart).SetDelay(1).OnComplete(delegate() {
			part.SetParent(topParts);
			Sort();
			MakeupPageManager.Instance.togetherParticle.transform.position = dest.position;
			MakeupPageManager.Instance.togetherParticle.Play();
			AudioManager.Instance.PlaySoundEffect("UI/shiny",1);
			m_Count ++;
			// The float cast avoids integer division; for example, with 5 slots the third placed
			// part sets progress to 3/5 = 0.6.
			proBar.progress = m_Count / (float)bottomPartsPoints.childCount;

			if(m_Count == bottomPartsPoints.childCount ){
				BlockLayer.Show("BlockLayer2");
				GameObject.Destroy(ring.gameObject);
				StartCoroutine( Complete() );
			}
		});
		// Only the collider component, the drag component and the tool are destroyed, not the
		// target object. This keeps dest usable in the completion callback and stops the part from
		// being dropped again.
		GameObject.Destroy(tool.currentCollider);
		GameObject.Destroy(tool.drager);
		GameObject.Destroy(tool);
	}

	/// <summary>
	/// Names compare as strings, so "Part10" sorts before "Part2". Each part still under topParts
	/// gets its index in the sorted list as its sibling index, which sets the draw order.
	/// </summary>
	void Sort(){
		m_Childs.Sort( delegate(Transform x, Transform y) {
			return string.Compare(x.name, y.name);
		});
		for( int i =0;i < m_Childs.Count;i ++){
			if( m_Childs[i].parent == topParts )
				m_Childs[i].SetSiblingIndex(i);
		}
	}

	/// <summary>
	/// Plays the finishing effects and waits 2.4 s before isComplete turns true and the close
	/// sequence starts.
	/// </summary>
	IEnumerator Complete(){
		AudioManager.Instance.PlaySoundEffect("Level_Makeup/shiningmagic",1);
		AudioManager.Instance.PlaySoundEffect("Level_Makeup/lv1_2",1);
		topParts.DOScale(1.2f,1);
		topParts.DOLocalMoveY (topParts.position.y - 100, 1);
		MakeupPageManager.Instance.ringParticle.Play ();
		AudioManager.Instance.PlaySoundEffect("UI/Star_Dust_SFX",1);

		yield return new WaitForSeconds(2.4f);

		m_isCompleted = true;

		StartCoroutine (CompleteClose ());
	}

	IEnumerator CompleteClose(){
		foreach( Graphic g in animDisables ){
			if( g != null )
				g.raycastTarget = false;
		}

		yield return new WaitForSeconds(0.5f);

		AudioManager.Instance.PlaySoundEffect("UI/pop_up_close",1);

		// SetParent keeps the world position by default, so taking topParts out of the container
		// leaves the assembled ring in place while the container scales or slides away.
		topParts.SetParent(transform);

		// Scale mode shrinks the container toward scaleCenter when that is set; otherwise the
		// container slides to anchored y 1200.
		if (animType == AnimType.Scale) {
			if (scaleCenter)
				container.DOMove (scaleCenter.position, 0.6f).SetEase (Ease.OutQuart);
			yield return container.DOScale (0, 0.6f).SetEase (Ease.OutQuart).WaitForCompletion ();
		} else {
			yield return container.DOAnchorPosY (1200, 0.6f).SetEase (Ease.InBack).WaitForCompletion ();
		} 

		OnClose();
		mask.raycastTarget = false;
		yield return mask.DOFade(0 ,0.35f).WaitForCompletion();
		// Removes the block layer shown on completion, after the mask has faded.
		BlockLayer.Remove(0);
	}

	/// <summary>
	/// After 0.2 s, topParts shrinks to nothing while moving to world point (0.9,-1.5,0). Then the
	/// whole popup is destroyed, including topParts, which CompleteClose moved under the popup
	/// root.
	/// </summary>
	public void ShowOnElla(){
		topParts.DOScale (0, 1).SetEase (Ease.InBack).SetDelay (0.2f);
		topParts.DOMove (new Vector3(0.9f,-1.5f,0),1).SetDelay(0.2f).OnComplete(delegate() {
			GameObject.Destroy(gameObject);
		});
	}
}
