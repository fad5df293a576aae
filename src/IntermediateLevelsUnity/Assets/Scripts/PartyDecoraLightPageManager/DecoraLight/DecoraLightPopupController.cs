/*
 * Lets the player pick one of four decoration-light styles, then loads that style's part, bottom
 * and top sprites and turns them into a drag-to-reassemble puzzle. OnSelectSytle fills the shared
 * fields m_Parts, m_Bottom, m_Top and m_BottomPosints. LoadCallback counts the loads down and
 * starts Init, which moves the parts to their same-named slots. OnPartHover counts placed parts;
 * when all are placed, Complete shows the top image and closes, passing the chosen style index on
 * close.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;

public class DecoraLightPopupController : BasePopUp {

	[Space]
	public Transform styles;
	public Transform bgKuang;

	Image m_Top;
	Image m_Bottom;
	Transform m_Parts;
	Transform m_BottomPosints;
	int m_Count;
	string m_StyleIndex;
	/// <summary>
	/// Number of sprite loads still outstanding; it reaches 0 after one LoadCallback call per
	/// requested file.
	/// </summary>
	int m_LoadCount;

	public RectTransform handTip;
	Transform m_SelectedStyleRoot;

	protected override void OnStart ()
	{
		base.OnStart ();
		styles.FindChild("Style1").GetComponent<Image>().sprite = loadedSprite["Level_Party/decoalight/select/1.png"];
		styles.FindChild("Style2").GetComponent<Image>().sprite = loadedSprite["Level_Party/decoalight/select/2.png"];
		styles.FindChild("Style3").GetComponent<Image>().sprite = loadedSprite["Level_Party/decoalight/select/3.png"];
		styles.FindChild("Style4").GetComponent<Image>().sprite = loadedSprite["Level_Party/decoalight/select/4.png"];

		GamePageManager.gamePageInstance.ResetSoundRandCount("default");
	}

	protected override void OnUnlockContents ()
	{
		base.OnUnlockContents ();
		foreach (ToolIconButton b in styles.GetComponentsInChildren<ToolIconButton>(true)) {
			b.Unlock (false);
		}
	}

	/// <summary>
	/// Waits 0.5 s, removes the style picker and shows the frame and the selected style's parts.
	/// After another 0.5 s, each part tweens to the same-named child of m_BottomPosints over 2 s
	/// with dragging off, and dragging returns after 2 s.
	/// </summary>
	IEnumerator Init(){
		yield return new WaitForSeconds(0.5f);
		if (styles) {
			Destroy (styles.gameObject);
		}
		bgKuang.gameObject.SetActive (true);
		m_Parts.parent.gameObject.SetActive (true);
		yield return new WaitForSeconds(0.5f);
		AudioManager.Instance.PlaySoundEffect("Common/GlassCrackCrunch1",1);
		for( int i = 0;i < m_Parts.childCount;i ++){
			Transform child = m_Parts.GetChild(i);
			Transform pos = m_BottomPosints.FindChild(child.name);
			child.DOLocalMove(pos.localPosition, 2).SetEase(Ease.InOutQuart);
			child.DOScale(pos.localScale,2);
			child.DOLocalRotate(pos.localEulerAngles,2,RotateMode.FastBeyond360);
			child.GetComponent<UGUIDrag>().enabled = false;
		}

		yield return new WaitForSeconds(2);
		for( int i = 0;i < m_Parts.childCount;i ++){
			Transform child = m_Parts.GetChild(i);
			child.GetComponent<UGUIDrag>().enabled = true;
		}

		handTip.gameObject.SetActive(true);
		// The hand hint slides from its current position to (40,137) over 2 s, restarting without
		// end.
		handTip.DOAnchorPos(new Vector2(40,137),2).SetLoops(-1);

	}

	public void OnSelectSytle(string index){
		GamePageManager.gamePageInstance.SetSounds ("Common/nice", "Common/perfect", "Common/sparkling", "Common/stunning");
		GamePageManager.gamePageInstance.PlayRandomSound ("default");
		m_StyleIndex = index;
		// The block stays up until LoadCallback removes it after the last load.
		BlockLayer.Show("BlockLayer2");
		var root = container.FindChild("Select" + index);
		m_SelectedStyleRoot = root;
		m_Top = root.FindChild("Top").GetComponent<Image>();
		m_Bottom = root.FindChild("Bottom").GetComponent<Image>();
		m_Parts = root.FindChild("Parts");
		m_BottomPosints = root.FindChild("BottomPart");
		// Style "2" has five parts and the others have four; the two extra files are the bottom
		// and top images. For example, index "3" gives length 4 and m_LoadCount 6: Debris_5_3_1 to
		// 4 go to Part1 to Part4, _5 to Bottom and _6 to Top.
		int length = index == "2" ? 5 : 4;
		m_LoadCount = (length + 2);
		for( int i = 1;i <= m_LoadCount ; i ++){
			string url = "Level_Party/decoalight/part/Debris_5_" + index + "_" + i + ".png";

			if( i <= length ){
				StartCoroutine( LoadSpriteAndReplace(url, m_Parts.FindChild("Part" + i).GetComponent<Image>(),LoadCallback));
			}else if(i == length + 1 ){
				StartCoroutine( LoadSpriteAndReplace(url, m_Bottom, LoadCallback));
            }
            else if (i == length + 2)
            {
				StartCoroutine( LoadSpriteAndReplace(url, m_Top, LoadCallback));
            }
		}
	}

	void LoadCallback(Texture2D t){
		m_LoadCount --;
		if( m_LoadCount == 0 ){
			BlockLayer.Remove();
			StartCoroutine( Init() );
		}
	}

	/// <summary>
	/// Snaps the part onto its target over 0.5 s and pops it to 1.2x. It then shrinks back and
	/// spins two extra turns onto the target rotation, finishing 2.5 s after the call.
	/// </summary>
	public void OnPartHover( CollisionTriggerTool tool ){
		Transform part = tool.transform;
		Transform dest = tool.currentCollider.transform;
		part.DOMove( dest.position ,0.5f);
		part.DOScale( Vector3.one * 1.2f ,0.5f).SetDelay(0.5f);
		HideFlashTips ();
		AudioManager.Instance.PlaySoundEffect("UI/Click",1);
		part.DOScale(Vector3.one ,1.5f).SetDelay(1).SetEase(Ease.InBack);
		part.DOLocalRotate(dest.localEulerAngles + new Vector3(0,0,720) ,1.5f,RotateMode.FastBeyond360).SetEase(Ease.InOutQuart).SetDelay(1).OnComplete(
			delegate() {
				// Returns the dragged object to the parent it had before the drag.
				tool.drager.dragTarget.SetParent(tool.drager.prevParent);
				PartyDecoaManager.Instance.togetherParticle.transform.position = dest.position;
				PartyDecoaManager.Instance.togetherParticle.Play();
				AudioManager.Instance.PlaySoundEffect("UI/shiny",1);
				m_Count ++;
				// After the last part, the loose parts and the bottom image are removed and the
				// whole top image is shown in their place.
				if(m_Count == m_BottomPosints.childCount ){
					Destroy(m_Parts.gameObject);
					Destroy(m_Bottom.gameObject);
					m_Top.gameObject.SetActive(true);
					BlockLayer.Show("BlockLayer2");
					StartCoroutine(Complete());
				}
		});
		// Only components are destroyed, so dest survives for the callback and the part cannot be
		// placed twice.
		Destroy(tool.currentCollider);
		Destroy(tool.drager);
		Destroy(tool);
	}

	IEnumerator Complete(){

		yield return new WaitForSeconds (1);

		// Places the particle at world point (0,0.5,0).
		PartyDecoaManager.Instance.quanpingsmallParticle.transform.position = Vector3.up * 0.5f;
		PartyDecoaManager.Instance.quanpingsmallParticle.Play();
		AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash",1);

		yield return new WaitForSeconds (1.5f);
		BlockLayer.Remove();
		// The listener runs when the popup closes, so the view switches to the chosen style after
		// closing.
		onCloseEvent.AddListener(delegate() {
			PartyDecoaManager.Instance.viewController.ChangeDecoraLight(m_StyleIndex);
		});
		Close();
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		GamePageManager.gamePageInstance.ResetSoundRandCount("default");
		// m_Parts is null before a style is chosen and tests false once destroyed on completion.
		// So only the parts of an unfinished puzzle that Init displayed get their sprites and
		// textures freed; the Bottom and Top images are not under m_Parts.
		if (m_Parts && m_Parts.parent.gameObject.activeSelf) {
			foreach (Image image in m_Parts.GetComponentsInChildren<Image>()) {
				if (image.sprite) {
					DestroyImmediate (image.sprite.texture);
					DestroyImmediate (image.sprite);
				}
			}
		}
	}

	/// <summary>
	/// Needs m_SelectedStyleRoot, so this works only after OnSelectSytle; DOKill cancels a pending
	/// delayed hide.
	/// </summary>
	public void ShowFlashTips(){
		Image image = m_SelectedStyleRoot.FindChild ("FlashTips").GetComponent<Image> ();
		image.DOKill ();
		image.DOFade (1, 0.2f);

	}

	public void HideFlashTips(){
		Image image = m_SelectedStyleRoot.FindChild ("FlashTips").GetComponent<Image> ();
		image.DOKill ();
		image.DOFade (0, 0.2f).SetDelay (0.4f);
	}

	public void ClosePopup()
	{
		// KillAll stops every DOTween tween, including ones not started by this popup, before
		// closing.
		DOTween.KillAll ();
		StopAllCoroutines ();
		Close();
	}

}
