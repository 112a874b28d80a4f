/*
 * Changes a currency by a percent of its current amount, adding or subtracting according to the
 * add flag.
 */
using HutongGames.PlayMaker;
using UnityEngine;
using static GameTypes;


public class Event_ChangeCurrencyByPercent : FsmStateAction
{
    public CurrencyType currentType;
    public float percent;
    public bool add;
    public override void OnEnter()
    {
        base.OnEnter();

        // Holds the amount that is added when add is true and subtracted (negated) when add is
        // false.
        long costValue;
        if (add)
        {
            costValue = 0;
            if (currentType == CurrencyType.Gold)
            {
                // percent is a fraction: 0.1 on 250 gold gives 25. The cast to long truncates
                // toward zero, so 0.1 on 255 also gives 25.
                costValue = (long)(FacadeMgr.gameData.money.Value * percent);
            }
            else if (currentType == CurrencyType.SkillPoint)
            {
                costValue = (long)(FacadeMgr.gameData.skillPoint.Value * percent);
            }
            else if (currentType == CurrencyType.StarCoin)
            {
                // Any other currency type leaves the amount at 0, so ChangeCurrency is still
                // called, with 0.
                costValue = (long)(FacadeMgr.gameData.stars.Value * percent);
            }
            FacadeMgr.gameData.ChangeCurrency(currentType, costValue, true);
        }
        else
        {
            costValue = 0;

            if (currentType == CurrencyType.Gold)
            {
                costValue = (long)(FacadeMgr.gameData.money.Value * percent);
            }
            else if (currentType == CurrencyType.SkillPoint)
            {
                costValue = (long)(FacadeMgr.gameData.skillPoint.Value * percent);
            }
            else if (currentType == CurrencyType.StarCoin)
            {
                costValue = (long)(FacadeMgr.gameData.stars.Value * percent);
            }

            // Subtraction uses the same amount negated; for example, 25 becomes -25.
            FacadeMgr.gameData.ChangeCurrency(currentType, -costValue, true);
        }
    }
}
