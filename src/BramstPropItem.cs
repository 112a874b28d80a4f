/*
 * Slot that shows an equipment icon, or defaultSprite with marks hidden when empty. Its upgrade
 * button broadcasts WantExtractProps. Clicking the slot runs the base click, clears its view and
 * broadcasts ResetBramstProps.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BramstPropItem : ItemInterator<EquipData>, IShowGodTip, IMarkTip, IShowEnchantTip, IShowLevelTip, IShowFaceTip, IShowQualityTip
{
	public Text Lv
	{
		get
		{
			return this.showLevelView.Lv;
		}
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		this.upgradeSkillBtn.onClick.AddListener(delegate()
		{
			FacadeMgr.BoardMessage(Commands.WantExtractProps, this, Array.Empty<object>());
		});
	}

	public override void OnValueChanged(EquipData value)
	{
		if (value == null)
		{
			this.icon.sprite = this.defaultSprite;
			this.HideMarks();
			return;
		}
		this.propConfig = value.GetProp();
		this.icon.sprite = this.propConfig.Icon;
		base.ShowInterator();
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		base.OnPointerClick(eventData);
		base.SetView(null);
		FacadeMgr.BoardMessage(Commands.ResetBramstProps, this, Array.Empty<object>());
	}

	private PropConfig propConfig;

	public Text exp;

	public Image expFill;

	public Sprite defaultSprite;

	public Button upgradeSkillBtn;
}
