/*
 * Star variant of the hallow panel. It writes a localized header plus the prop's description and
 * pops that description inside a color tag. Unlike the Sun and Moon variants, it grants no prop
 * and sets no pick type.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class StarHallowSystem : HallowSystemBase
{
    protected override void OnShowInfo(string info)
    {
        base.OnShowInfo(info);
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(Localization.Get(90483));
        if (!string.IsNullOrEmpty(info))
        {
            HallowConfig hc = HallowConfig.GetConfig(info);
            PropConfig pc = ConfigInfo.GetProp(hc.propId);


            sb.AppendLine(pc.des);
            desc.text = sb.ToString();
            FacadeMgr.uiMgr.ShowPopMessage(string.Format("<color=#00ff00>{0}</color>", pc.des));
        }
        else
        {
            desc.text = Localization.Get(90484);
        }
    }
}
