/*
 * Unlocks one achievement according to levelSelect: the first below 2, the second at 2 and the
 * third at 3. Values above 3 unlock nothing.
 */
using HutongGames.PlayMaker;
public class CompareOverGameAchievement : FsmStateAction
{
    public override void OnEnter()
    {
        base.OnEnter();
        if (FacadeMgr.gameData.levelSelect < 2)
        {
            FacadeMgr.UnLockAchievements("OVER_G_1");
        }
        else if (FacadeMgr.gameData.levelSelect == 2)
        {
            FacadeMgr.UnLockAchievements("OVER_G_2");
        }
        else if (FacadeMgr.gameData.levelSelect == 3)
        {
            FacadeMgr.UnLockAchievements("OVER_G_3");
        }
    }
}
