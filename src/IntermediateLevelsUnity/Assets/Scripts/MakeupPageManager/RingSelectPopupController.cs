/*
 * Shows a two-choice popup and records which button closed it, readable through currentClickItem;
 * the value stays Close when neither choice was made. Taking the under-bed choice is stored on the
 * story view controller, so later instances start with that button disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RingSelectPopupController : BasePopUp {

	public enum ClickItem{
		Close,
		OnTable,
		UnderBed,
	}


	public Image bg;
	public Image  txt;
	public Button onTable;
	public Button underBed;
	ClickItem m_ClickItem;

	public ClickItem currentClickItem{get{return m_ClickItem; }}

	protected override void OnStart ()
	{
		base.OnStart ();
		bg.sprite = loadedSprite["comm/box/bg.png"];
		txt.sprite = loadedSprite["Level_Makeup/ringpopup/text.png"];
		onTable.GetComponent<Image>().sprite = loadedSprite["Level_Makeup/ringpopup/ontableBtn.png"];
		underBed.GetComponent<Image>().sprite = loadedSprite["Level_Makeup/ringpopup/underBed.png"];

		if (MakeupPageManager.Instance.storyViewController.clickedUnderBed) {
			underBed.interactable = false;
		}
	}

	protected override void OnShow ()
	{
		base.OnShow ();

	}



	/// <summary>
	/// The enabled check ignores clicks while the component is disabled.
	/// </summary>
	public void OnClickOnTable(){
		if (!enabled)
			return;
		m_ClickItem = ClickItem.OnTable;
		onTable.interactable = false;
		Close ();
	}

	public void OnClickUnderBed(){
		if (!enabled)
			return;
		m_ClickItem = ClickItem.UnderBed;
		MakeupPageManager.Instance.storyViewController.clickedUnderBed = true;
		underBed.interactable = false;
		Close ();
	}
}
