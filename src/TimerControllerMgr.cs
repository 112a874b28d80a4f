/*
 * A battle controller that counts down the monster config's leftTime when that config enables
 * useTimerFinish. Init creates the timer view and a hidden warning view and shows the start time.
 * OnStartBattle ticks once a second, updating the text, showing the warning in the last ten
 * seconds and ending the game at zero, and OnFinishBattle hides the timer. Active, set only by
 * Init, gates both.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;


public class TimerControllerMgr : BattleController
{
    GameObject timer;
    bool Active;
    Text timerText;

    private MonsterConfig _monsterConfig = null;

    //最后10s的警告物体
    private GameObject timeLeftWarning = null;

    // 直接使用MonsterConfig.leftTime从配置表中读取倒计时
    public override void Init()
    {
        base.Init();
        // With no current monster config, a config kept from an earlier Init is reused without
        // checking useTimerFinish again; with neither, the timer stays inactive.
        if (SimBattle.Instance.monsterConfig != null)
        {
            _monsterConfig = SimBattle.Instance.monsterConfig;
            if (!SimBattle.Instance.monsterConfig.useTimerFinish)
                return;
        }
        else if (_monsterConfig == null)
        {
            return;
        }
        Active = true;
        //记时面板
        timer = ResourceMgr.CreateUIPrefab("TimeLeftView", FacadeMgr.uiMgr.Canvas, false);
        //最后10s的警告物体
        timeLeftWarning = ResourceMgr.CreateUIPrefab("LeftTimeWarning", FacadeMgr.uiMgr.Canvas, false);
        //最开场隐藏显示
        timeLeftWarning.gameObject.SetActive(false);

        timerText = timer.GetComponentInChildren<Text>();

        //从配置表中读取数据，然后让进度条进行显示
        timerText.text = Utility.FormatTime(_monsterConfig.leftTime, 3);
    }

    /// <summary>
    /// 进入战斗时开始倒计时
    /// </summary>
    /// <param name="parms"></param>
    protected override void OnStartBattle(object[] parms)
    {
        base.OnStartBattle(parms);
        if (!Active)
        {
            return;
        }

        // AddTo ties the ticking to SimBattle.Instance, so it is disposed when that object is
        // destroyed.
        Utility.FrequenceDo(1f, _monsterConfig.leftTime, timerText, (second) =>
        {
            //右上角的倒计时进度条显示
            var left = _monsterConfig.leftTime - ((int)second + 1);
            timerText.text =Utility.FormatTime(left, 3);

            //最后10s显示警告
            if (left<=10)
            {
                timeLeftWarning.gameObject.SetActive(true);
            }
            if (left <= 0)
            {
                //倒计时结束结束游戏
                if (!SimBattle.Instance.gameIsFinish)
                {
                    SimBattle.Instance.EndGame();
                }

                //倒计时结束时隐藏警告
                timeLeftWarning.gameObject.SetActive(false);
            }
        }, true).AddTo(SimBattle.Instance);
    }

    /// <summary>
    /// 退出游戏时(退出地图)时隐藏进度条等
    /// </summary>
    /// <param name="parms"></param>
    /// 
    protected override void OnFinishBattle(object[] parms)
    {
        base.OnFinishBattle(parms);
        if (!Active)
        {
            return;
        }
        // Only the timer view is hidden; the warning view keeps its current active state.
        timer.SetActive(false);
    }
}
