/*
 * Shows a bonus-loot offer for a monster with a countdown. Open reads the MonsterConfig and builds
 * one item icon whose hover text lists every special drop. Battle start and end messages start and
 * stop a one-second timer. Each tick raises passtime, which drives both the fill of the timeleft
 * image and the remaining-time text. GetSpecailAwards returns the extra drops only while time
 * remains and the battle has a single player.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class AwardAddtive:MUIBase
{
    private MonsterConfig config;
    [SerializeField]
    private Transform awards;
    private MonsterSepcialDropConfig _monsterSepcialDropConfig; 
    [SerializeField]
    private Image timeleft;
    [SerializeField]
    private Text lefttimeText;
    /// <summary>
    /// Remaining fraction of the countdown, starting at 1 and falling with each tick. Its
    /// subscription copies every change into timeleft.fillAmount.
    /// </summary>
    ReactiveProperty<float> timeleftRate;
    /// <summary>
    /// Whole seconds elapsed, raised once per timer tick.
    /// </summary>
    private int passtime;
    private IDisposable timer;
    public override void OnAwake()
    {
        base.OnAwake();
        timeleftRate = new ReactiveProperty<float>(1f).AddTo(this);
        timeleftRate.Subscribe(x =>
        {
            timeleft.fillAmount = x;
        });
        // Battle start and end drive the countdown, so time only passes during a battle.
        command.AddMessage(Commands.OnStartBattle,this,OnStart);
        command.AddMessage(Commands.OnEndBattle,this,OnFinish);
    }

    private void OnFinish(object[] parms)
    {
        StopCountTime();
    }
    private void OnStart(object[] parms)
    {
        StartCountTime();
    }
    
    public override void Open(params object[] parms)
    {
        base.Open(parms);
        // parms[0] must be a MonsterConfig. Its first special-award entry supplies the icon,
        // quality, count and time limit.
        config =parms[0] as MonsterConfig;
        
          if(config.ContainSpecialAwards&&config.specailAwards!=null)
          {
              _monsterSepcialDropConfig= config.specailAwards[0];
          }
          // Without special awards the panel closes at once and nothing is built.
          if (!config.ContainSpecialAwards)
          {
              Close();
              return;
          }
            RefreshTimeText();
            GameObject go=ResourceMgr.CreateUIPrefab("AwardAddtive/propItem",awards,false);
           go.transform.GetComponent<Image>().sprite=ResourceMgr.LoadSprite(_monsterSepcialDropConfig.SpriteImg);
           Utility.FindChild<Image>(go.transform,("quality")).color = ColorMgr.GetPropQuality(_monsterSepcialDropConfig.quality); 
            // The number shows how many drop entries the first award has, not the sum of their num
            // values.
            Utility.FindChild<Text>(go.transform, "num").text = _monsterSepcialDropConfig.drops.Count.ToString();
            StringBuilder stringBuilder=new StringBuilder();
            stringBuilder.AppendLine(Localization.Get(90096));
            // Every dropId of every special award is listed on its own line, wrapped in a
            // rich-text color tag for that award's quality.
            foreach (var item in config.specailAwards)
            {
                foreach (var itemconfig in item.drops)
                {
                    stringBuilder.AppendLine("<color=#"+ColorMgr.GetPropQualityHex(item.quality)+">"+itemconfig.dropId+"</color>");
                }
            }
            FacadeMgr.uiMgr.AddEventLinsterByEnterAndExit(go,stringBuilder.ToString());
    }


    private void RefreshTimeText()
    {
        
        int lefttime = _monsterSepcialDropConfig.maxSecondTime - passtime;
        lefttimeText.text = GetLeftText(lefttime);
    }

    public void StartCountTime()
    {
        if (!config.ContainSpecialAwards)
        {
            return;
        }
        // Observable.Interval first fires one second after subscribing. For example, with
        // maxSecondTime 60, after 15 ticks the rate is 1 - 15/60 = 0.75 and the text shows 45
        // seconds left.
        timer = Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(X =>
        {
            passtime++;
            timeleftRate.Value = 1 - (float)passtime /_monsterSepcialDropConfig.maxSecondTime;

            RefreshTimeText();
            if (passtime >= _monsterSepcialDropConfig.maxSecondTime)
            {
                StopCountTime();
            }
        }).AddTo(this);
    }


    public void StopCountTime()
    {
        timer?.Dispose();
    }

    /// <summary>
    /// Shows hours and minutes when they are above zero, and seconds only when both are zero. So
    /// 3725 seconds shows 1 hour 2 minutes with the 5 seconds dropped, while 45 shows just the
    /// seconds.
    /// </summary>
    public string GetLeftText(int second)
    {
        TimeSpan leftTs = new TimeSpan(0, 0, Convert.ToInt32(second));
        string rightString = "";
        StringBuilder stringBuilder = new StringBuilder();
        if (leftTs.Hours > 0)
        {
            stringBuilder.Append(string.Format(Localization.Get(90097), leftTs.Hours));
          
        }

        if (leftTs.Minutes > 0)
        {
            stringBuilder.Append(string.Format(Localization.Get(90098), leftTs.Minutes));
            
        }

        rightString = stringBuilder.ToString();
        if (leftTs.Hours == 0 && leftTs.Minutes == 0)
        {
            rightString = leftTs.Seconds + Localization.Get(90099);
        }

        return rightString;
    }

    public List<DropConfig.DropPropConfig> GetSpecailAwards()
    {
        List<DropConfig.DropPropConfig> addProp=new List<DropConfig.DropPropConfig>();
        // Extra drops are granted only while timeleftRate is above zero and SimBattle has exactly
        // one player; otherwise the list comes back empty.
        if (_monsterSepcialDropConfig != null && timeleftRate.Value > 0&&MonoSingleton<SimBattle>.Instance.players.Count==1)
        {
            for (int i = 0; i < _monsterSepcialDropConfig.drops.Count; i++)
            {
                var item =  _monsterSepcialDropConfig.drops[i];
                // Each drop entry is expanded num times, and every expansion adds all props of its
                // group and sub name. For example, num 2 with a group of 3 props adds 6.
                for (int j = 0; j < item.num; j++)
                {
                    DropConfig.GetPropConfigByGroupId(item.dropId,item.dropSubName).ForEach(x =>
                    {
                        addProp.Add(x);
                    });
                }
            }
        }
        return addProp;
    }
}
