/*
 * PlayMaker action that skips the prologue by giving the single-fight character a starting state.
 * That state includes job-based equipment and a skill, experience, consumables, fixed items, an
 * equipped god weapon, unlocked feature events and a main quest state. It then sets the current
 * map root and loads the Main scene in place of the loaded ones.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine.SceneManagement;
using System.Linq;
public class SkipPrologue : FsmStateAction
{
    public override void OnEnter()
    {
        // 给与补偿
        var character = FacadeMgr.gameData.GetSingleFight();
        // The equipment drop group is chosen by the character's job name; each drop is added and
        // equipped using its own prop function value.
        var dg = DropConfig.GetDropGroupBySubName("迷失领域装备补给箱", character.battleInfo.job.ToString());
        for (int i = 0; i < dg.dropList.Count; i++)
        {
            var config = ConfigInfo.GetProp(dg.dropList[i].dropPropId);
            FacadeMgr.gameData.AddPropDataAndEquip(character, (int)config.propfuc, config.Id);
        }
        character.battleInfo.ChangeExp(200);
        var dgskill = DropConfig.GetDropGroupBySubName("迷失领域初始技能", character.battleInfo.job.ToString());
        // Only the first drop of the job's skill group is granted.
        var skillconfig = ConfigInfo.GetProp(dgskill.dropList.First().dropPropId);
        FacadeMgr.gameData.AddPropDataAndEquip(character, (int)GameTypes.PropFuc.道具, skillconfig.Id);
        // Each consumable in this group is added at its max count.
        var dguse = DropConfig.GetDropGroupBySubName("迷失领域药品补助", "迷失之地");
        for (int i = 0; i < dguse.dropList.Count; i++)
        {
            FacadeMgr.gameData.AddEquipByConfig(dguse.dropList[i].dropPropId, dguse.dropList[i].max);
        }
        FacadeMgr.gameData.AddEquipByConfig("696", 5);
        FacadeMgr.gameData.AddPropDataAndEquip(character, 1206, "1437");
        FacadeMgr.gameData.AddPropDataAndEquip(character, 1207, "641");
        // Equips as god weapon the first prop with id 1437, which was added just above.
        foreach (var kv in FacadeMgr.gameData.props)
        {
            if (kv.Value.propId.Equals("1437"))
            {
                FacadeMgr.gameData.godBattleData.equipGodWeapon = kv.Value;
                break;
            }
        }
        FacadeMgr.gameData.AddEquipByConfig("1403");
        FacadeMgr.gameData.AddEquipByConfig("679");
        FacadeMgr.gameData.AddEquipByConfig("676");
        FacadeMgr.gameData.AddEquipByConfig("681");
        FacadeMgr.gameData.AddEquipByConfig("711", 20);
        FacadeMgr.gameData.AddEquipByConfig("698", 361);
        FacadeMgr.gameData.AddEquipByConfig("672", 5);
        FacadeMgr.gameData.AddEquipByConfig("1387", 2);

        #region 开启特殊功能
        // Each added event unlocks a feature that other code checks for, such as the god weapon
        // ring in the battle pause menu.
        FacadeMgr.gameData.AddEvent("OpenRing");
        FacadeMgr.gameData.AddEvent(MessageEnum.宝具技能.ToString());
        FacadeMgr.gameData.AddEvent(MessageEnum.女神之刻激活.ToString());
        FacadeMgr.gameData.AddEvent(MessageEnum.女神之力.ToString());
        FacadeMgr.gameData.AddEvent(MessageEnum.辉光卷轴.ToString());
        FacadeMgr.gameData.AddEvent(MessageEnum.躲避引导.ToString());
        #endregion
        FacadeMgr.gameData.AddOrChangeQuestStatus("主要任务", 3);
        FacadeMgr.gameData.currentMapRootName.Value = "梅特拉蒂";
        // Single mode unloads the current scenes, so all grants must happen before this call.
        FacadeMgr.sceneMgr.LoadSceneAsync("Main", LoadSceneMode.Single);
    }
}
