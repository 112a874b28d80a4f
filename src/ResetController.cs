/*
 * Totals the money, skill coins and soul handed out during a battle from the broadcast messages.
 * When the battle is restarted or lost, it takes these back and returns the props in
 * leaveRemoveProps. The cost flag makes OnRestart and OnFinishBattle share a single run, so the
 * rollback happens at most once per controller.
 */
using System.Collections.Generic;

public class ResetController:BattleController
{
   
    /// <summary>
    /// Props given back through AddEquipByRemoveList on rollback, keyed by id.
    /// </summary>
    public Dictionary<long,UsePropInBattle> leaveRemoveProps = new Dictionary<long, UsePropInBattle>();
    public long leaveMoneyCount;
    public long leaveCointCount;
    public long leavesoul;//一开始是钱还有金币

    public override void Init()
    {
        base.Init();
        FacadeMgr.AddMessage(Commands.OnSkillCoinChange,this,OnSkillCoinChange);
        FacadeMgr.AddMessage(Commands.OnMoneyChanged, this, OnMoneyChanged);
        FacadeMgr.AddMessage(Commands.OnSoulChanged, this, OnSoulChanged);
    }

    private void OnSoulChanged(object[] parms)
    {
        // Each broadcast adds to the total; Convert.ToInt64 accepts the int amounts that
        // KillController sends.
        leavesoul += System.Convert.ToInt64(parms[0]);
    }

    private void OnMoneyChanged(object[] parms)
    {
        leaveMoneyCount += System.Convert.ToInt64(parms[0]);
    }

    public override void Dispose()
    {
        base.Dispose();
        FacadeMgr.RemoveMessage(Commands.OnSkillCoinChange,this);
        FacadeMgr.RemoveMessage(Commands.OnMoneyChanged,this);
        FacadeMgr.RemoveMessage(Commands.OnSoulChanged,this);
    }


    private void OnSkillCoinChange(object[] parms)
    {
        leaveCointCount += System.Convert.ToInt64(parms[0]);
    }

    public override void OnRestart(object[] parms)
    {
        // Once either handler has run, later restart or finish messages do nothing.
        if (cost)
        {
            return;
        }
        
        cost = true;
        base.OnRestart(parms);
        // OnRestart only gets here when no finish has run, so battleresult is still false and the
        // currency is always taken back.
        ResetFuc();
        ResetCurrency();
    }

    private void ResetFuc()
    {
        foreach (KeyValuePair<long, UsePropInBattle> propInBattle in leaveRemoveProps)
        {
            FacadeMgr.gameData.AddEquipByRemoveList(propInBattle.Value);
        }
    }

    private void ResetCurrency()
    {
        if (battleresult==false)
        {
            // Subtracts the totals gathered during the battle: money, coin for the 战士 job, and
            // soul as skill points.
            FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.Money, -leaveMoneyCount);
            FacadeMgr.gameData.ChangeCoin(GameTypes.JobType.战士,-leaveCointCount);
            FacadeMgr.gameData.ChangeCurrency(GameTypes.CurrencyType.SkillPoint,-leavesoul);
        }
    }


    private bool cost;
    protected override void OnFinishBattle(object[] parms)
    {
        if (cost)
        {
            return;
        }
        cost = true;
        base.OnFinishBattle(parms);
        // parms[0] is the win flag; true keeps everything that was gained.
        battleresult = System.Convert.ToBoolean(parms[0]);
        if (battleresult==false)
        {
            ResetFuc();
            ResetCurrency();
        }
    }
    private  bool battleresult;

  
    
    /// <summary>
    /// Plain record of one prop: its id, its prop id string and its count.
    /// </summary>
    public  class UsePropInBattle
    {
        public UsePropInBattle(long id,string propId,int num)
        {
            this.id = id;
            this.propId = propId;
            this.num = num;
        }
        public long id;
        public string propId;
        public int num;
    }
}
