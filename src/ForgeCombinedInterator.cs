/*
 * Display-only tile for a craftable prop that shows its icon and quality colour, hides when empty,
 * and has its click handler cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForgeCombinedInterator : ItemInterator<PropConfig>
{
    public Image Quality;

    public override void OnValueChanged(PropConfig newdata)
    {
        if (newdata == null)
        {
            HideInterator();
            return;
        }

        onClick = null;
        icon.sprite = newdata.Icon;
        Quality.color = ColorMgr.GetPropQuality(newdata.quality);
    }
}
