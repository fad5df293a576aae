/*
 * A popup that only sets its background from the preloaded sprites on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnderBedPopupController : BasePopUp {

	public Image bg;
	protected override void OnStart ()
	{
		base.OnStart ();

		bg.sprite = loadedSprite["Level_Makeup/underBedPic.png"];
	}
}
