/*
 * Shows an equipment item's icon with an extract button that broadcasts OnUngradePropClick for the
 * item currently held. Null data hides the item instead. The clicked property is created once, on
 * first data, and its value drives whether removeObject is shown. Each new value resets clicked to
 * false.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class BramstInterator : ItemInterator<EquipData>, IShowGodTip, IMarkTip, IShowEnchantTip, IShowLevelTip, IShowFaceTip, IShowQualityTip
{
	public override void OnValueChanged(EquipData value)
	{
		if (value == null)
		{
			base.HideInterator();
			return;
		}
		if (this.clicked == null)
		{
			this.clicked = new ReactiveProperty<bool>(false).AddTo(this);
			this.clicked.Subscribe(delegate(bool x)
			{
				this.removeObject.SetActive(x);
			}).AddTo(this);
		}
		if (this.removeCheck == null)
		{
			this.removeCheck = this.removeObject.GetComponent<Image>();
		}
		this.pc = value.GetProp();
		this.icon.sprite = this.pc.Icon;
		this.extract.gameObject.SetActive(true);
		// Old listeners are removed first, so rebinding never stacks handlers. The handler reads
		// data.Value when clicked, not the value that was passed in here.
		this.extract.onClick.RemoveAllListeners();
		this.extract.onClick.AddListener(delegate()
		{
			FacadeMgr.BoardMessage(Commands.OnUngradePropClick, this, new object[]
			{
				this.data.Value
			});
		});
		this.clicked.Value = false;
		base.ShowInterator();
	}

	private PropConfig pc;

	public Button extract;

	public ReactiveProperty<bool> clicked;

	public GameObject removeObject;

	private Image removeCheck;

	public BramstInterator.ExtractMode mode;

	public enum ExtractMode
	{
		None,
		WantUpgrade,
		Sell,
		UpgrateToSkill
	}
}
