/*
 * Draws one row of a threat list: a character's face, a fill bar, and a label with the raw value
 * and its share of the maximum.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Token: 629C49145951BBF3C2CFB60F4E2A1E706C450E91
public class HatredItem : MonoBehaviour
{
	public Text text;

	public Image face;

	public Image value;

	public double currentHs;

	public CharacterBattleCtrl cbc;

	// Token: E9598BAD5A573CC4E18248AE9266A7E869205294
	private void Awake()
	{
		text = Utility.FindChild<Text>(((Component)this).transform, "text");
		value = Utility.FindChild<Image>(((Component)this).transform, "hvalue");
		face = Utility.FindChild<Image>(((Component)this).transform, "face");
	}

	// Token: 59935FEB2348255E2E619EBE1212412C5F48D9C2
	public void SetView(CharacterBattleCtrl cbc, double max, double current)
	{
		this.cbc = cbc;
		face.sprite = cbc.charData.GetFaceIcon();
		// A non-positive max becomes 1 to avoid dividing by zero; a dead character's bar is forced
		// empty after RefreshView fills it.
		if (max <= 0.0)
		{
			max = 1.0;
		}
		float num = Mathf.Clamp01((float)current / (float)max);
		RefreshView(cbc, max, current);
		if (cbc.isDead)
		{
			value.fillAmount = 0f;
			return;
		}
		value.fillAmount = num;
	}

	// Token: 31E23F26C6E4BED724A40CD3FA163EF0FD9AC4B2
	public void RefreshView(CharacterBattleCtrl cbc, double max, double current)
	{
		this.cbc = cbc;
		long num = (long)current;
		StringBuilder stringBuilder = new StringBuilder();
		if (max <= 0.0)
		{
			max = 1.0;
		}
		float num2 = Mathf.Clamp01((float)(current / max));
		// Example: current 450 and max 600 give <b>450</b> 75%; the percent is truncated, not
		// rounded.
		stringBuilder.Append($"<b>{num}</b> {(long)(num2 * 100f)}%");
		text.text = stringBuilder.ToString();
		currentHs = current;
		value.fillAmount = num2;
	}

	// Token: BBE2446EF42090C87B2C6D0CEC2D25B71A2CBC13
	public void Dead()
	{
		// Only the label changes; the bar and face keep their last values.
		text.text = "Dead";
	}
}
