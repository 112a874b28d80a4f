/*
 * Shows god-battle charging as animated text and as a fill bar whose color blends from red to
 * green with the fill ratio. The bar updates whenever currentCharging changes and is recomputed on
 * OnGodWheelRefresh.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class MyGodValue : ValueState
{
    public Image fillImg;
    protected override void BindingValue()
    {
        FacadeMgr.gameData.godBattleData.currentCharging.Subscribe(value =>
        {
            DoTextAnimation(value);
            // The cast makes the division floating point. For example, a charge of 30 against a
            // maximum of 120 gives a fill of 0.25 and a color a quarter of the way from red to
            // green.
            fillImg.fillAmount = value / (float)FacadeMgr.gameData.godBattleData.GetMaxCharing();
            fillImg.color = Color.Lerp(Color.red, Color.green, fillImg.fillAmount);
        }).AddTo(this);
        FacadeMgr.AddMessage(Commands.OnGodWheelRefresh,this,OnRrefresh);
    }

    private void OnRrefresh(params object[] parms)
    {
        fillImg.fillAmount = FacadeMgr.gameData.godBattleData.GetCurrentCharging()  / (float)FacadeMgr.gameData.godBattleData.GetMaxCharing();
        fillImg.color = Color.Lerp(Color.red, Color.green, fillImg.fillAmount);
    }

    private void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.OnGodWheelRefresh,this);
    }
}
