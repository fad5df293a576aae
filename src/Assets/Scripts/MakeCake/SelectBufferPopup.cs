/*
 * Reuses the fruit popup's style selection and drag setup for the buffer step. Only its completion
 * differs: at five placed items it sets STEP_3 and passes 2 to PlayCakeCakeInfoEffect. Unlike the
 * fruit version, it does not call BlockLayer.Remove when done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class SelectBufferPopup : SelectFruitPopup
{
	public void OnDragBufferStart()
	{
		GamePageManager.gamePageInstance.PlayRandomSound ("start_drag_fruit");
		ShowFlashTip ();
	}

	public void OnBufferHover(CollisionTriggerTool tool)
	{
		// Dragging and the trigger are both disabled first, so the same item cannot be counted
		// twice while the coroutine runs.
		tool.SetDragEnable (false);
		tool.enabled = false;
		StartCoroutine (PlayBufferSuccessAnim (tool));
	}

	public IEnumerator PlayBufferSuccessAnim(CollisionTriggerTool tool)
	{
		Transform col = tool.currentCollider.transform;

		tool.drager.dragTarget.DOLocalRotate(col.localEulerAngles + new Vector3(0, 0, 720f), 1.5f, RotateMode.FastBeyond360);
		yield return tool.drager.dragTarget.DOMove (col.position, 0.4f).WaitForCompletion ();

		yield return new WaitForSeconds (1f);

		tool.drager.dragTarget.DOScale (Vector3.one, 0.2f);
			
		MakeCakePageManager.Instance.togetherParticle.transform.position = col.position;
		MakeCakePageManager.Instance.togetherParticle.Play ();
		AudioManager.Instance.PlaySoundEffect ("UI/shiny");

		HideFlashTip ();

		yield return new WaitForSeconds (0.5f);

		// The counter is inherited from SelectFruitPopup and starts at 0 in its Awake.
		m_RightChooseCount++;
		if (m_RightChooseCount >= 5) {
			Close ();
			StartCoroutine (MakeCakeGameController.Instance.PlayCakeCakeInfoEffect (2, m_CurrentChooseStyle));
			if (!MakeCakePageManager.Instance.STEP_3) {
				MakeCakePageManager.Instance.STEP_3 = true;
			}
			MakeCakePageManager.Instance.quanpingParticle.Play ();
			MakeCakePageManager.Instance.CheckLevelComplete (true);
			AudioManager.Instance.PlaySoundEffect ("UI/magic");
			AudioManager.Instance.PlaySoundEffect ("Level_MakeCake/perfectjob");
		}
	}
}
