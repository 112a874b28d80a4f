/*
 * Runs the pre-battle placement screen. CreateCharactersPickedItems builds one button per
 * character; a click, a bound key, or a model-click message makes that character the held pick.
 * While a character is held, Update moves it to the point under the mouse on walkable ground and
 * drops it when the left button is down. StartGame checks the team size against the enemy group's
 * battle type, then StartBattle hides the screen, optionally shows buffs, and broadcasts
 * OnStartBattle. AudioMapping scatters all players around the screen centre instead of placing
 * them by hand.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PickSystem : MUIBase
{
    public GameObject item; //item的格式
    public List<Transform> slots; //放角色插槽
    public List<GameObject> btn = new List<GameObject>(); //记录角色被选中的图， 
    GameObject currentPick; //当前拖动的的角色图
    CharacterBattleCtrl pickedcbs; //拖动对应的战斗逻辑脚本
    public GameObject pickTrigger;
    public Button startBattle;

    public Button autoMapping;
    public bool isstart;
    Coroutine createPlayers;

    public GameObject CurrentPick
    {
        get => currentPick;
        // The setter caches the held object's CharacterBattleCtrl, or null when the pick is
        // cleared, so Update can read its charData without another lookup.
        set
        {
            currentPick = value;
            pickedcbs = currentPick?.GetComponent<CharacterBattleCtrl>();
        }
    }

    public override void OnAwake()
    {
        base.OnAwake();
        command.AddMessage(Commands.OnCharacterModelClick, this, OnClickChanged);
    }

    //点击事件，，如果可有的身体点击选项为Null就赋值给CurrentPick
    void OnClickChanged(params object[] parms)
    {
        // A model click is taken only while nothing is held, so clicking another model cannot swap
        // out a character that is already being placed.
        if (CurrentPick == null)
        {
            CurrentPick = parms[0] as GameObject;
        }
    }

    //生成挑选列表
    public void CreateCharactersPickedItems()
    {
        Utility.ResetCache(btn);
        // The old listeners are removed so that calling this again does not stack a second
        // StartGame or AudioMapping handler on the same buttons.
        autoMapping.onClick.RemoveAllListeners();
        startBattle.onClick.RemoveAllListeners();
        CurrentPick = null;
        //根据角色数量创建
        for (int i = 0; i < MonoSingleton<SimBattle>.Instance.characterDatas.Count; i++)
        {
            // Each lambda captures its own copy of the index, so button i picks players[i]. The
            // players list must stay in the same order as characterDatas.
            int index = i;
            //按钮部分
            var cc = MonoSingleton<SimBattle>.Instance.characterDatas[i];
            // slots must hold at least as many entries as there are characterDatas, or this
            // indexing throws.
            var obj = ResourceMgr.CreateObj(item, slots[i]);
            obj.GetComponent<Image>().sprite = cc.GetFaceIcon();
            Utility.FindChild<Text>(obj.transform, "name").text = cc.Name;
            Utility.FindChild<Image>(obj.transform, "quality").color = ColorMgr.GetJobType(cc.battleInfo.job);
            Utility.FindChild<Image>(obj.transform, "jobicon").sprite =
                ResourceMgr.Load<Sprite>($"Sprites/Icons/jobs/{(int)cc.battleInfo.job}");
            //替代拖动功能
            obj.GetComponent<Button>().onClick.AddListener(() =>
            {
                CurrentPick = MonoSingleton<SimBattle>.Instance.players[index].gameObject;
            });
            btn.Add(obj);
        }

//开始游戏按钮
        startBattle.onClick.AddListener(StartGame);
//自动匹配按钮，替代拖动功能
        autoMapping.onClick.AddListener(AudioMapping);
    }

    void StartGame()
    {
        int alive = 0;
        foreach (var item in MonoSingleton<SimBattle>.Instance.players)
        {
            if (item != null)
            {
                alive++;
            }
        }

        if (MonoSingleton<SimBattle>.Instance.enemyGroup > 0)
        {
            var monsterConfig = MonsterConfig.GetGroup(MonoSingleton<SimBattle>.Instance.enemyGroup);
            // For a multi battle, every character must be placed. With 3 characterDatas and 2
            // non-null players, the method returns without a message.
            if (alive < MonoSingleton<SimBattle>.Instance.characterDatas.Count &&
                monsterConfig.battleControllerType == BattleControllerType.TeamBattle) //人数不满禁止开始
            {
                return;
            }

            // For a single battle, exactly one player must be present, otherwise a popup is shown.
            if (alive != 1 && monsterConfig.battleControllerType == BattleControllerType.SigleBattle)
            {
                FacadeMgr.uiMgr.ShowPopMessage(Localization.Get(90169));
                return;
            }
        }

        StartCoroutine(StartBattle());
    }

    IEnumerator StartBattle()
    {
        // isstart guards against a second click starting the sequence twice, and it also stops
        // AudioMapping after the battle begins.
        if (isstart)
        {
            yield break;
        }

        isstart = true;
        //开始游戏，删除采集触发器
        Destroy(pickTrigger);

        //黑幕渐变消失
        FacadeMgr.BoardMessage(Commands.OnStartButtonClick, this);
        //开始战斗
        MonoSingleton<SimBattle>.Instance.FindAllRuneSkills();
        // The screen is made invisible at once, but it is only closed after the optional buff
        // display.
        gameObject.AddComponent<CanvasGroup>().alpha = 0;
        if (MonoSingleton<SimBattle>.Instance.NeedShowBuff())
        {
            (FacadeMgr.uiMgr.OpenUI(SystemType.BuffEffectSystem) as BuffShowEffect).OnBuffShow(
                MonoSingleton<SimBattle>.Instance.playersBuff, MonoSingleton<SimBattle>.Instance.PlayerRunesBuff,
                MonoSingleton<SimBattle>.Instance.enemysBuff);
            // The wait uses real time, so the buff display lasts 2 seconds even if the time scale
            // is paused or changed.
            yield return new UnityEngine.WaitForSecondsRealtime(2);
            FacadeMgr.uiMgr.CloseUI(SystemType.BuffEffectSystem);
        }

        FacadeMgr.BoardMessage(Commands.OnStartBattle, this);
        Close();
    }

    //自动匹配按钮的效果
    void AudioMapping()
    {
        if (isstart)
        {
            return;
        }

        Vector3 playerPos = Utility.GetScreenCenterPointOnGround();
        foreach (var cbc in MonoSingleton<SimBattle>.Instance.players)
        {
            // Each player is given a random offset of up to 15 units on the ground plane, and then
            // GetPos adjusts the point for that character's Cid.
            Vector2 v2 = (Random.insideUnitCircle * 15f);
            Vector3 addpos = new Vector3(v2.x, 0, v2.y);
            var cd = cbc.charData;

            var p = playerPos + addpos;
            p = MonoSingleton<SimBattle>.Instance.GetPos(cd.Cid, p);
            cbc.transform.position = p;
        }
    }

    private void Update()
    {
        // 获取鼠标点击的屏幕坐标
        Vector3 mousePos = Input.mousePosition;

        // 将鼠标点击的屏幕坐标转换为射线
        Ray ray = Camera.main.ScreenPointToRay(mousePos);

        // 获取射线与地面的交点
        RaycastHit hit;
        // When the cursor is over an enemy, the whole frame is skipped, including placement and
        // the key selection in SelectByMouse.
        if (Physics.Raycast(ray, out hit, 1000, 1 << (LayerMask.NameToLayer("Enemy"))))
        {
            return;
        }

        if (MonoSingleton<SimBattle>.Instance.BattleSceneType == BattleSceneType.Trap ||
            MonoSingleton<SimBattle>.Instance.BattleSceneType == BattleSceneType.TrapDefend)
        {
            return;
        }

        if (Physics.Raycast(ray, out hit, 1000, 1 << (LayerMask.NameToLayer("CanWalk"))))
        {
            if (CurrentPick != null)
            {
                CurrentPick.transform.position = hit.point;
                // This checks whether the button is held, not just pressed. The character drops on
                // the first frame the left button is down while it is over walkable ground.
                if (InputManager.GetMouseButton(0))
                {
                    if (pickedcbs != null)
                    {
                        var cpos = MonoSingleton<SimBattle>.Instance.GetPos(pickedcbs.charData.Cid, hit.point);
                    }

                    var cbc = CurrentPick.GetComponent<CharacterBattleCtrl>();
                    // The character's cc is disabled right after the drop and re-enabled after one
                    // second, when isDraging is also cleared.
                    cbc.cc.enabled = false;
                    CurrentPick = null;
                    Utility.Instance.WaitForSecond(1f, () =>
                    {
                        cbc.cc.enabled = true;
                        cbc.isDraging = false;
                    });
                }
            }
        }

        SelectByMouse();
    }

    void SelectByMouse()
    {
        for (int i = 0; i < btn.Count; i++)
        {
            // Button i is clicked when the input manager's i-th player key is pressed, so
            // inputMgr.players needs at least btn.Count entries.
            if (InputManager.GetKeyDown(FacadeMgr.inputMgr.players[i]))
            {
                btn[i]?.GetComponent<Button>().onClick.Invoke();
            }
        }
    }
}
