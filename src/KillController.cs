/*
 * Turns each enemy kill into rewards. On the kill message it shares experience among all players,
 * then spawns money and soul drops scaled by the level gap between the kill and the party, counts
 * the kill and rolls the enemy's drop tables. Rewards are skipped in Memory and MemoryDefend
 * battles, but the drops still spawn there and the kill is still counted. The three flags and
 * totaladdfactor are shared state that tilt the formulas: ExpBigAdd and MoneyBigAdd each boost one
 * reward and switch the other off. Money and soul amounts are also broadcast so that listeners can
 * keep totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KillController:BattleController
{ 
    /// <summary>
    /// When set, every player's experience factor gets +1 and AddMoney awards nothing.
    /// </summary>
    public bool ExpBigAdd;
    /// <summary>
    /// When set, the money multiplier gets +2 and AddExp awards nothing, so setting both big flags
    /// gives neither reward.
    /// </summary>
    public bool MoneyBigAdd;
    /// <summary>
    /// When set, adds 0.3 to the soul multiplier in AddSoul.
    /// </summary>
    public bool MoneySmallAdd;

    public override void Init()
    {
        base.Init();
        // Subscribing in Init and unsubscribing in Dispose with the same command means a disposed
        // controller stops receiving kills.
        FacadeMgr.AddMessage(Commands.KillEnemy, this, OnKillMonster);
    }

    public override void Dispose()
    {
        base.Dispose();
        FacadeMgr.RemoveMessage(Commands.KillEnemy, this);
    }

    private void OnKillMonster(object[] parms)
    {
        // parms[0] is the killed character; the as cast yields null for any other type, and AddExp
        // and AddMoney return early on null.
        CharacterBattleCtrl cbc= parms[0] as CharacterBattleCtrl;
        if (FacadeMgr.gameData!=null)
        {
            // Memory and MemoryDefend battles give no experience, money or soul, but the kill is
            // still counted below.
            if (MonoSingleton<SimBattle>.Instance.BattleSceneType != BattleSceneType.MemoryDefend&&MonoSingleton<SimBattle>.Instance.BattleSceneType!=BattleSceneType.Memory)
            {
                AddExp(cbc);
                AddMoney(cbc);
                AddSoul(cbc);
            }
            FacadeMgr.gameData.KillNum++;
        }
        
        // Drops are created even when there is no game data.
        CreateDrops(cbc);
    }

    /// <summary>
    /// Rolls each drop group of the killed monster on its own chance, gathers the items of every
    /// winning group into one list and spawns them in a single call, then adds the per-monster drop
    /// looked up by tempId.
    /// </summary>
    private static void CreateDrops(CharacterBattleCtrl beKilled)
    {
        //这是怪物相关的掉落
        if (beKilled.MonsterGroupDropConfigs != null)
        {
           
            List<DropConfig.DropPropConfig> unPackDrops=new List<DropConfig.DropPropConfig>();
            foreach (MonsterGroupDropConfig monsterGroupDrops in beKilled.MonsterGroupDropConfigs)
            {
                // Each group is rolled independently against its dropRate, so several groups or
                // none can pay out.
                if (Utility.Roll100(monsterGroupDrops.dropRate))
                {
                    DropConfig.GetDropPropBySubName(monsterGroupDrops.dropId,monsterGroupDrops.dropSubName).ForEach(x =>
                    {
                        unPackDrops.Add(x);
                    });
                }
            }
            
            MonoSingleton<SimBattle>.Instance.CreateDrops(unPackDrops, beKilled);
            // Time scale goes back to 1 after 0.6 s, restoring normal speed whatever slowed it.
            Utility.Instance.WaitForSecond(0.6f, () =>
            {
                Time.timeScale = 1;
            });
        }
        // Runs even when the killed character has no group drop configs.
        MonoSingleton<SimBattle>.Instance.CreateDropByMonster(beKilled.charData.tempId, beKilled);
        
    }

    /// <summary>
    /// Money is a random base × (MoneyPercent + bonus) × a level-gap factor; it is then spawned as
    /// a drop, shown as an effect and broadcast.
    /// </summary>
    private void AddMoney(CharacterBattleCtrl cbc)
    {
        if (cbc==null)
        {
            return;
        }

        if (ExpBigAdd)
        {
            return;
        }
        
        // A zero maximum means the monster gives no money.
        if (cbc.charData.AwardMoneyMax==0)
        {
            return;
        }
        // Unity's integer Random.Range excludes the maximum, so the base lies in [min, max - 1].
        var awardMoney = UnityEngine.Random.Range(cbc.charData.AwardMoneyMin, cbc.charData.AwardMoneyMax);
        List<DropConfig.DropPropConfig> unPackDrops=new List<DropConfig.DropPropConfig>();
        float f = 0;
        if (MoneyBigAdd)
        {
            f += 2;
        }
        
        // Unlike soul, there is no implicit 1 here: with MoneyPercent 1 and MoneyBigAdd the
        // multiplier is 3, and with MoneyPercent 0 it is 0.
        awardMoney = (int)(awardMoney * (FacadeMgr.gameData.MoneyPercent+f));

        //并干掉怪物等级比平均玩家等级差
        var killeelevel = cbc.currentLevel;
        int totyallevel = 0;
        int avglevel = 0;
        float dleta;
        float extenale;
        for (int i = 0; i < MonoSingleton<SimBattle>.Instance.players.Count; i++)
        {
            totyallevel += MonoSingleton<SimBattle>.Instance.players[i].currentLevel;
        }

        // Integer average of all player levels, truncated: levels 3 and 4 give 3.
        avglevel = totyallevel / MonoSingleton<SimBattle>.Instance.players.Count;
        // A kill level below 1 counts as 1.
        if (killeelevel <= 1)
        {
            killeelevel = 1;
        }
        dleta = killeelevel - avglevel;
        // Each level above the party average adds 20% and each level below removes 20%. Kill level
        // 5 against average 3 gives 1.4, so a base of 10 becomes 14; the clamp keeps the factor
        // between 0.05 and 2.
        extenale = 1 + dleta * 0.2f;
        extenale = Mathf.Clamp(extenale, 0.05f, 2f);
        awardMoney = (int) (awardMoney * extenale);
        
        unPackDrops.Add(new DropConfig.DropPropConfig("672", awardMoney));
        MonoSingleton<SimBattle>.Instance.CreateDrops(unPackDrops, cbc);
        MonoSingleton<SimBattle>.Instance.CreateAwardEffect(awardMoney, 100, "672", cbc, 5);
        // The final money amount is broadcast; ResetController sums these.
        FacadeMgr.BoardMessage(Commands.OnMoneyChanged, this,awardMoney);
    }
    
    /// <summary>
    /// Experience is a random base plus a catch-up bonus when the party average is above the
    /// monster's ShowLevel. This is scaled by EXPPercent and split evenly, then each player's own
    /// factor and level gap apply.
    /// </summary>
    private void AddExp(CharacterBattleCtrl cbc)
    {
        if (cbc==null)
        {
            return;
        }

        if (MoneyBigAdd)
        {
            return;
        }
        
        double awardExp =  UnityEngine.Random.Range(cbc.charData.AwardExpMin, cbc.charData.AwardExpMax);
        //多减怪相差的经验
        double DoaLvExp = ((double) cbc.charData.AwardExpMax / (cbc.charData.ShowLevel==0?1:cbc.charData.ShowLevel));
        int DetaLv = MonoSingleton<SimBattle>.Instance.avageLevel - cbc.charData.ShowLevel;
        // Only a party average above the monster counts: 13 against 10 gives 3 levels, so extraExp
        // is 30.
        int DoLv = DetaLv <= 0 ? 0 : DetaLv;
        double extraExp = DoaLvExp * DoLv;
        // Truncated share per player: (80 + 30) × EXPPercent 1 / 2 players = 55.
        double avageExp = (int)((awardExp + extraExp)*FacadeMgr.gameData.EXPPercent/MonoSingleton<SimBattle>.Instance.players.Count);

        //这个关卡相关的增幅
        double levevalAdd = 0;
        if (ExpBigAdd)
        {
            levevalAdd += 1;
        }
        
        
        for (int i = 0; i < MonoSingleton<SimBattle>.Instance.players.Count; i++)
        {
            var player = MonoSingleton<SimBattle>.Instance.players[i];
            // Truncation happens before totaladdfactor multiplies, so the multiplier scales a
            // whole number.
            var playerExp = (int) (avageExp * (player.charData.AwardExpFactor + levevalAdd))*totaladdfactor;
            
            //并干掉怪物等级比平均玩家等级差
            var killeelevel = cbc.currentLevel;
            var playerlevel = player.currentLevel;
            float dleta;
            float extenale;
            if (killeelevel <= 1)
            {
                killeelevel = 1;
            }
        
            dleta = killeelevel - playerlevel;
            extenale = 1 + dleta * 0.2f;
            // Level gap as in AddMoney, but against this player's own level and capped at 5 rather
            // than 2: kill level 10 against player 12 gives 0.6, so 55 becomes 33.
            extenale = Mathf.Clamp(extenale, 0.05f, 5f);
            playerExp = (int) (playerExp * extenale);
            ChangeExp(player, playerExp);
            if (player.ContainBehaviour(ActionBehaviourType.ExpPlusSkillAction))
            {
                // Equipment upgrades get the raw random base, not the shared or scaled amount.
                player.UpgrateEquipSkills((long)awardExp,cbc.charData);
            }
            player.UpGrateEquipWeapon((long)awardExp,cbc.charData);
            
        }
    }

    /// <summary>
    /// Applies the same experience change to the live battle info and, when the character is found
    /// in game data by Cid, to the stored copy.
    /// </summary>
    private static void ChangeExp(CharacterBattleCtrl playercbc,int exp)
    {
        CharacterData gameDataChar = FacadeMgr.gameData.GetCharacterData(playercbc.charData.Cid);
        playercbc.info.ChangeExp(exp);//改变动态的playerInfo
        if (gameDataChar!=null)//改变gameData中的playerInfo
        {
            gameDataChar.battleInfo.ChangeExp(exp);
        }
    }

    /// <summary>
    /// Soul is ceil(random base × (1 + AddSoulFactor + bonus)) × a level-gap factor; it is spawned,
    /// shown and broadcast like money.
    /// </summary>
    private void AddSoul(CharacterBattleCtrl cbc)
    {
            if (cbc.charData.AwardSoulMax==0)
            {
                return;
            }
            
            float f = 0;
            if (MoneySmallAdd)
            {
                f += 0.3f;
            }
        
            int awardSoul =  UnityEngine.Random.Range( cbc.charData.AwardSoulMin,  cbc.charData.AwardSoulMax);
            // A base of 10 with AddSoulFactor 0.5 and MoneySmallAdd set gives ceil(10 × 1.8) = 18.
            awardSoul =Mathf.CeilToInt(awardSoul *( 1 + FacadeMgr.gameData.AddSoulFactor +f));
            
            
            //并干掉怪物等级比平均玩家等级差
            var killeelevel = cbc.currentLevel;
            int totyallevel = 0;
            int avglevel = 0;
            float dleta;
            float extenale;
            for (int i = 0; i < MonoSingleton<SimBattle>.Instance.players.Count; i++)
            {
                totyallevel += MonoSingleton<SimBattle>.Instance.players[i].currentLevel;
            }

            avglevel = totyallevel / MonoSingleton<SimBattle>.Instance.players.Count;
            if (killeelevel <= 1)
            {
                killeelevel = 1;
            }
            dleta = killeelevel - avglevel;
            extenale = 1 + dleta * 0.2f;
            extenale = Mathf.Clamp(extenale, 0.05f, 2f);
            // Uses the same party-average gap factor and 0.05 to 2 clamp as AddMoney; the result
            // is truncated.
            awardSoul = (int) (awardSoul * extenale);
            
            List<DropConfig.DropPropConfig> unPackDrops=new List<DropConfig.DropPropConfig>();
            unPackDrops.Add(new DropConfig.DropPropConfig("698", awardSoul));
            MonoSingleton<SimBattle>.Instance.CreateDrops(unPackDrops, cbc);
            MonoSingleton<SimBattle>.Instance.CreateAwardEffect(awardSoul, 8, "698", cbc, 5);
            // ResetController adds this amount to the soul total it takes back after a loss.
            FacadeMgr.BoardMessage(Commands.OnSoulChanged, this,awardSoul);
    }

    /// <summary>
    /// Integer multiplier applied to every player's experience in AddExp; 1 leaves it unchanged.
    /// </summary>
    public int totaladdfactor=1;
}
