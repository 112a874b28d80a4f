/*
 * On awake, builds one button per player in SimBattle's players under the GridLayoutGroup child,
 * then closes the panel. Each button is bound through UniRx to the character's Hp, AP and isCtrl.
 * A poll every 10 FixedUpdate frames refreshes the debuff marker and state icon. Every
 * subscription is disposed with the button it was added to. Clicking a button sets the currently
 * controlled player's target to that character, and its selectBtn switches control to that
 * character.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class HpGrid : MUIBase
{
    /// <summary>
    /// Keyed by charData.Cid. If two players share a Cid, both buttons are shown, but only the
    /// first is stored.
    /// </summary>
    Dictionary<long, GridViewButton> btns = new();

    Transform grid;

    CharacterBattleCtrl cbc;

    public override void OnAwake()
    {
        base.OnAwake();
        command.AddMessage(Commands.CharacterDead, this, OnDead);
        // grid must be resolved before CreatePlayerBtn, which parents every button to it.
        grid = GetComponentInChildren<GridLayoutGroup>().transform;
        CreatePlayerBtn();

        Close();
    }

    private void OnDead(params object[] parms)
    {
        CharacterBattleCtrl cbc = (CharacterBattleCtrl)parms[0];
    }



    void CreatePlayerBtn()
    {
        foreach (var v in MonoSingleton<SimBattle>.Instance.players)
        {
            CharacterBattleCtrl cbc = v;
            GridViewButton btn = ResourceMgr.CreateUIPrefab("HpGrid/playerButton", grid).GetComponent<GridViewButton>();

            Image img = btn.GetComponent<Image>();

            GameObject isDebuf = btn.transform.Find("isDebuff").gameObject;

            Button selectbtn = btn.transform.Find("selectBtn").GetComponent<Button>();

            Image stateIcon = btn.transform.Find("StateBg/States").GetComponent<Image>();

            GameObject isdeead = btn.transform.Find("isdead").gameObject;

            Image d = btn.transform.Find("job").GetComponent<Image>();

            Image mp = btn.transform.Find("MP").GetComponent<Image>();

            cbc.Hp.Subscribe(x =>
            {
                // The emitted Hp value is not used; fill comes from DeathRate. For example, a
                // DeathRate of 0.15 gives a fill of 0.15 and turns the isdead marker on, because
                // 0.15 is below 0.2.
                img.fillAmount = (float)cbc.DeathRate;
                isdeead.SetActive((float)cbc.DeathRate < 0.2f);
                isDebuf.SetActive(cbc.hasDeBuff);

            }).AddTo(btn);
            cbc.AP.Subscribe(x =>
            {
                // The fill is the current AP divided by MAXAP, recomputed on each AP change.
                mp.fillAmount = (float)(cbc.AP.Value / cbc.MAXAP);

            }).AddTo(btn);


            btn.GetComponentInChildren<UnityEngine.UI.Text>().text = cbc.charData.Name;

            btn.GetComponent<UnityEngine.UI.Image>().color = ColorMgr.GetJobType(cbc.info.job);

            btn.onClick.AddListener(() =>
            {
                MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value.SetTarget(cbc.gameObject);
                Utility.CreateSelecting(btn.transform, "selecting");
            });

            selectbtn.onClick.AddListener(() =>
            {
                MonoSingleton<SimBattle>.Instance.ChangePlayer(cbc);
            });

            cbc.isCtrl.Subscribe(x =>
            {
                selectbtn.GetComponent<Image>().color = x ? Color.green : Color.red;

            }).AddTo(selectbtn);

            // hasDeBuff and the state icon have no observable here, so they are polled every 10
            // fixed frames for as long as the button lives.
            Observable.IntervalFrame(10, FrameCountType.FixedUpdate).Subscribe(x =>
            {
                isDebuf.SetActive(cbc.hasDeBuff);
                UpdateStateIcon(cbc, stateIcon);
            }).AddTo(btn);

            if (!btns.ContainsKey(cbc.charData.Cid))
            {
                btns.Add(cbc.charData.Cid, btn);
            }
            d.sprite = v.charData.GetJobIcon();
        }
    }

    /// <summary>
    /// Picks an icon in priority order: dead, then controlled, then MoveToPoint (shown as idle),
    /// and otherwise battle.
    /// </summary>
    static void UpdateStateIcon(CharacterBattleCtrl cbc, Image stateIcon)
    {
        if (cbc.isDead)
        {
            stateIcon.sprite = ResourceMgr.LoadSprite("Sprites/Props/States/dead");
        }
        else if(cbc.isCtrl.Value)
        {
            stateIcon.sprite = ResourceMgr.LoadSprite("Sprites/Props/States/isctrl");
        }
        else if(cbc.behaviourType == PlayerBehaviourType.MoveToPoint) 
        {
            stateIcon.sprite = ResourceMgr.LoadSprite("Sprites/Props/States/idle");

        }
        else
        {
            stateIcon.sprite = ResourceMgr.LoadSprite("Sprites/Props/States/battle");

        }
    }
}
