/*
 * Checks a number typed into the input field against PhotonFirerMgr.PickColorNum. A match triggers
 * every trap in the array. Either way a localized pop message is shown and the panel hides itself.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ColorNumberPicker : MonoBehaviour
{
	public InputField InputField;

	public TrapCtrlBase[] traps;

	public Button cacelBtn;

	public Button okBtn;

	public void Submit()
	{
		int num = 0;
		try
		{
			// Text that fails to convert is swallowed and leaves num at 0, and 0 is then compared
			// like any typed value.
			num = Convert.ToInt32(this.InputField.text);
		}
		catch (Exception)
		{
		}
		if (num == PhotonFirerMgr.PickColorNum)
		{
			if (this.traps != null)
			{
				for (int i = 0; i < this.traps.Length; i++)
				{
					this.traps[i].Trigger();
				}
			}
			FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(1000091));
			this.Close();
		}
		else
		{
			FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(1000090));
			this.Close();
		}
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
	}
}
