/*
 * Shows a localized text whose id is the first Open argument, with the title taken from the static
 * propConfig, which has to be set before Open. Opening plays the scale tween forward. Closing
 * plays it in reverse and only calls the base Close once the reverse finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BookSystem : MUIBase
{
	public override void OnAwake()
	{
		base.OnAwake();
		Utility.FindChild<Button>(base.transform, "Close").onClick.AddListener(delegate()
		{
			this.Close(Array.Empty<object>());
		});
	}

	public override void Open(params object[] parms)
	{
		// Clearing the callbacks stops a pending close from an earlier Close firing after the
		// panel reopens.
		this.Scaler.onFinished.Clear();
		base.Open(parms);
		this.Scaler.PlayForward();
		int tid = Utility.CTInt(parms[0]);
		this.content.text = Localization.Get(tid);
		this.title.text = BookSystem.propConfig.ShowName;
	}

	public override void Close(params object[] parms)
	{
		this.Scaler.onFinished.Clear();
		this.Scaler.AddOnFinished(delegate()
		{
			base.Close(Array.Empty<object>());
		});
		this.Scaler.PlayReverse();
	}

	public Text title;

	public Text content;

	public TweenScaler Scaler;

	public static PropConfig propConfig;
}
