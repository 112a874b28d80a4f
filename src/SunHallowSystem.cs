/*
 * Sun variant of the hallow panel. It writes a localized header plus the prop's description, shows
 * a pop message, and records Sun as the current pick type.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class SunHallowSystem : HallowSystemBase
{
    protected override void OnShowInfo(string info)
    {
        base.OnShowInfo(info);
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(Localization.Get(90061));
        if (!string.IsNullOrEmpty(info))
        {
            HallowConfig hc = HallowConfig.GetConfig(info);
            PropConfig pc = ConfigInfo.GetProp(hc.propId);


            sb.AppendLine(pc.des);
            desc.text = sb.ToString();
            FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90062), pc.des));

            // Only when one copy is not yet held is the find recorded and one copy granted, so
            // reopening the panel grants nothing more.
            if (!FacadeMgr.gameData.ContainProp(pc.Id, 1))
            {
                FacadeMgr.gameData.FirstFindHallow(info);
                FacadeMgr.gameData.AddEquipByConfig(pc.Id, 1, false, true, false);
            }
        }
        else
        {
            desc.text = Localization.Get(90063);
        }

        FacadeMgr.gameData.currentPickHallowType = CardEventType.Sun;
    }
}
