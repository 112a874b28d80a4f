/*
 * Moon variant of the hallow panel. It writes a localized header plus the prop's description,
 * shows a pop message, and records Moon as the current pick type.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class MoonHallowSystem : HallowSystemBase
{
    protected override void OnShowInfo(string HallowId)
    {
        base.OnShowInfo(HallowId);
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(Localization.Get(90166));
        if (!string.IsNullOrEmpty(HallowId))
        {
            HallowConfig hc = HallowConfig.GetConfig(HallowId);
            PropConfig pc = ConfigInfo.GetProp(hc.propId);
            sb.AppendLine(pc.des);
            desc.text = sb.ToString();
            FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90167), pc.des));

            // Checking for one copy first means reopening the panel does not record the find or
            // grant the prop a second time.
            if (!FacadeMgr.gameData.ContainProp(pc.Id, 1))
            {
                FacadeMgr.gameData.FirstFindHallow(HallowId);
                FacadeMgr.gameData.AddEquipByConfig(pc.Id, 1, false, true, false);
            }
        }
        else
        {
            desc.text = Localization.Get(90168);
        }

        FacadeMgr.gameData.currentPickHallowType = CardEventType.Moon;
    }
}
