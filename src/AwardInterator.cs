/*
 * Award list item that shows a prop's icon, count and quality colour. OnValueChanged stores the
 * value in the reactive data, creating it on the first call, and finds the child image named
 * quality once. It then fills the view from the prop's config.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class AwardInterator : ItemInterator<AwardShowView.AwardShow>, IShowFaceTip, IMarkTip, IShowQualityTip
{
    Image quality;
    public override void OnValueChanged(AwardShowView.AwardShow value)
    {
        if (data == null)
            data = new ReactiveProperty<AwardShowView.AwardShow>(value);
        else
            data.Value = value;

        if (quality == null)
            quality = Utility.FindChild<Image>(transform, "quality");

        var prop = ConfigInfo.GetProp(value.propId);
        icon.sprite = prop.Icon;
        num.text = value.num.ToString();
        quality.color = prop.GetQualityColor();

    }

}
