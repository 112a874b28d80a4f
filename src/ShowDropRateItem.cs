/*
 * A row showing one drop: its prop icon, a fixed amount or a min~max range, and its drop rate
 * coloured by rate band.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowDropRateItem : ItemInterator<PropConfig>, IShowQualityTip, IMarkTip
{
    public Text shownum;

    public Text showrate;

    public CharacterDrop dropconfig;


    public override void OnValueChanged(PropConfig value)
    {
        icon.sprite = value.Icon;
    }

    public void SetDropData(CharacterDrop drop)
    {
        dropconfig = drop;

        shownum.text = (dropconfig.max == dropconfig.min ? dropconfig.max.ToString() :
            string.Format("<color=#00ff00>{0}</color>~<color=#ff0000>{1}</color>", dropconfig.min, dropconfig.max));

        // The rate is cut to an integer and divided by 20 to get the quality colour; for example,
        // a 45 percent rate gives quality 2.
        var qlevel = (int)(dropconfig.rate) / 20;
        showrate.text = string.Format("<color={0}>{1}%</color>", ColorMgr.GetPropQuality((GameTypes.QualityType)qlevel), (int)dropconfig.rate);

        SetView(ConfigInfo.GetProp(drop.dropId));
    }

}
