/*
 * Builds the rune combination panel once, in OnAwake, with one RuneCombineItems row per configured
 * skill of type RuneCombineSkill, kept in combines. The panel closes from its Close child button
 * or when Commands.OnTeamSettingRefresh is received.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RuneSystem : MUIBase
{
    List<RuneCombineItems> combines = new List<RuneCombineItems>();
    List<SkillConfig> runes = new List<SkillConfig>();
    public Transform runeLayout;
    public GameObject runitems;
    public override void OnAwake()
    {
        base.OnAwake();
        Utility.FindChild<Button>(this.transform, "Close").onClick.AddListener(() =>
        {
            Close();
        });
        command.AddMessage(Commands.OnTeamSettingRefresh, this,Close);
        // The rows are made here and not in Open, so reopening the panel shows the same rows.
        runes = ConfigInfo.Instance.Skills.Values.Where(x => x.type == SkillType.RuneCombineSkill).ToList();
        foreach (var rune in runes)
        {
            GameObject runItem = ResourceMgr.CreateUIPrefab(runitems, runeLayout, false);
            var combineCom= runItem.GetComponent<RuneCombineItems>();
            combineCom.SetRunesSkills(rune);
            runItem.gameObject.SetActive(true);
            combines.Add(combineCom);
        }
        
    }

   

}
