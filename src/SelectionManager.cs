/*
 * Handles party selection in battle once the battle-start message switches it on. Each frame it
 * draws a drag box on the UI, and on release it selects living members whose screen positions fall
 * inside the box; it also checks skill and team hotkeys. Every selection path clears the old
 * selection, sets isSelected, fills currentSelectPlayers, then calls UpdateSelection, which may
 * change the controlled character and broadcasts the list. Move and attack messages act on that
 * list: moves spread members into a formation around the clicked point, and attacks give every
 * member the same target. Handlers registered in Initialize are removed again in Dispose.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 角色选择管理器
/// </summary>
public class SelectionManager : MonoSingleton<SelectionManager>
{

    //选择框
    public RectTransform selectionBox;
    //需要可以选择的图层 
    public LayerMask selectableLayer;
    //点击框的区域
    public RectTransform selectionArea;
    //屏幕点击的位置
    Vector2 startPosition;
    //当前选择玩家列表
    public List<CharacterBattleCtrl> currentSelectPlayers = new List<CharacterBattleCtrl>();

    Vector2 canvasScale;
    RectTransform canvasRect;
    public Canvas canvas;
    //选择框的起始屏幕位置
    public Vector2 startScreenPos;
    //选择框的结束屏幕位置
    public Vector2 currentScreenPos;
    //选择角色准星
    public GameObject SelectCam;
    //开始世界坐标位置
    public Vector3 startWP;
    //结束世界坐标位置
    public Vector3 endWP;
    public Vector3 centerWP;
    //角色间的空隙
    public float characteroffset;
    //是否可以选中角色
    public bool canSelection = false;
    //实例化初始化
    protected override void Initialize()
    {
        // Each registration here has a matching RemoveMessage in Dispose, so a new handler needs
        // both lines. Box selection stays off until OnStartBattle arrives.
        FacadeMgr.AddMessage(Commands.OnStartBattle, this, CanSelection);
        FacadeMgr.AddMessage(Commands.DoNavMove, this, DoNavMove);
        FacadeMgr.AddMessage(Commands.StopCommand, this, StopCommand);
        FacadeMgr.AddMessage(Commands.CancelSelection, this, CancelSelection);
        FacadeMgr.AddMessage(Commands.OnEnterPause, this, OnPause);
        FacadeMgr.AddMessage(Commands.OnExitPause, this, OnExitPause);
        FacadeMgr.AddMessage(Commands.DoNavAttack, this, DoNavAttack);
        FacadeMgr.AddMessage(Commands.SelectExceptT, this, OnSelectPlayersExceptT);
        FacadeMgr.AddMessage(Commands.SelectAllPlayers, this, OnSelectAllPlayers);


        canvasRect = FacadeMgr.uiMgr.Canvas.GetComponent<RectTransform>();
        // The selection camera is parented to the main camera, so it follows it. Its field of view
        // is copied only here, so later changes to the main camera's field of view are not
        // mirrored. It starts hidden and is shown only while paused.
        SelectCam = ResourceMgr.CreateObj("Prefabs/SelectionCamera", Camera.main.transform);
        SelectCam.GetComponent<Camera>().fieldOfView = Camera.main.fieldOfView;
        SelectCam.SetActive(false);
    }
    //选择全部角色
    private void OnSelectAllPlayers(params object[] parms)
    {
        // Cancelling first clears the old isSelected flags and keeps the list free of duplicates.
        // Dead members are included here, unlike in box selection.
        this.CancelSelection(parms);
        foreach (CharacterBattleCtrl player in SimBattle.Instance.players)
        {
            player.isSelected = true;
            currentSelectPlayers.Add(player);
        }
        UpdateSelection();
    }
    //选择除仇恨最高的角色以外的全部角色
    private void OnSelectPlayersExceptT(params object[] parms)
    {

        this.CancelSelection(parms);
        foreach (CharacterBattleCtrl player in SimBattle.Instance.players)
        {
            // Everyone except the character this call returns is selected, dead members included.
            // The call is made again on every pass of the loop.
            if (player != SimBattle.GetMaxHartedCharacter())
            {
                player.isSelected = true;
                currentSelectPlayers.Add(player);
            }
        }
        UpdateSelection();

    }
    //向选中的角色发出攻击指令
    void DoNavAttack(params object[] parms)
    {
        // parms[0] must be a GameObject that carries TargetObjCtrl. Orders against a dead target
        // are ignored, but dead selected members still receive the order.
        GameObject target = parms[0] as GameObject;
        if (target.GetComponent<TargetObjCtrl>().isDead)
        {
            return;
        }
        for (int i = 0; i < currentSelectPlayers.Count; i++)
        {
            currentSelectPlayers[i].SetTarget(target);
            currentSelectPlayers[i].behaviourType = PlayerBehaviourType.MoveToEnemy;
            // This runs after SetTarget, so lastPressPoint picks up whatever targetPos holds once
            // SetTarget has run.
            currentSelectPlayers[i].lastPressPoint = currentSelectPlayers[i].targetPos;
            currentSelectPlayers[i].WantAttack = true;
        }
    }
    void OnExitPause(params object[] parms)
    {
        SelectCam.SetActive(false);
    }
    void OnPause(params object[] parms)
    {
        SelectCam.SetActive(true);
    }
    /// <summary>
    /// Flags are cleared before the list is emptied. Because of params, this can be called with no
    /// arguments, which the hotkey and box paths do.
    /// </summary>
    void CancelSelection(params object[] parms)
    {
        foreach (CharacterBattleCtrl ctr in currentSelectPlayers)
        {
            ctr.isSelected = false;
        }
        currentSelectPlayers.Clear();
    }
    //向选中的角色发出停止响应
    void StopCommand(params object[] parms)
    {
        // Dead members are skipped. Clearing WantAttack drops any attack order given by
        // DoNavAttack.
        foreach (CharacterBattleCtrl ctr in currentSelectPlayers)
        {
            if (!ctr.isDead)
            {
                ctr.behaviourType = PlayerBehaviourType.StopDoDefend;
                ctr.DoStop();
                ctr.WantAttack = false;
            }
        }
    }

    /// <summary>
    /// 析构
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        FacadeMgr.RemoveMessage(Commands.OnStartBattle, this);
        FacadeMgr.RemoveMessage(Commands.DoNavMove, this);
        FacadeMgr.RemoveMessage(Commands.StopCommand, this);
        FacadeMgr.RemoveMessage(Commands.CancelSelection, this);
        FacadeMgr.RemoveMessage(Commands.OnEnterPause, this);
        FacadeMgr.RemoveMessage(Commands.OnExitPause, this);
        FacadeMgr.RemoveMessage(Commands.DoNavAttack, this);
        FacadeMgr.RemoveMessage(Commands.SelectExceptT, this);
        FacadeMgr.RemoveMessage(Commands.SelectAllPlayers, this);
    }

    /// <summary>
    /// The centre of the last formation. Zero means no move has happened yet. It carries over
    /// between selections, so a new group's facing depends on the previous move target; a target
    /// exactly at the world origin also brings back the first-member fallback on the next move.
    /// </summary>
    Vector3 frontPos;

    /// <summary>
    /// 获得玩家人物群体移动后的坐标集合
    /// </summary>
    /// <param name="targetPos"></param>
    /// <returns></returns>
    List<Vector3> GetTargetPos(Vector3 targetPos)
    {
        List<Vector3> posList = new List<Vector3>();


        if (currentSelectPlayers.Count == 0)
        {
            return posList;
        }

        // moveDir points from the previous target (or the first member) to the new one. otherDir
        // is that direction turned 90° about Y, e.g. (0,0,1) becomes (1,0,0). If targetPos equals
        // frontPos, both are zero and every slot collapses onto targetPos.
        Vector3 moveDir = Vector3.zero;
        Vector3 otherDir = Vector3.zero;

        if (frontPos != Vector3.zero)
        {
            moveDir = (targetPos - frontPos).normalized;
        }
        else
        {
            moveDir = (targetPos - currentSelectPlayers[0].transform.position).normalized;
        }

        otherDir = Quaternion.Euler(0, 90, 0) * moveDir;
        // Slot i is meant for currentSelectPlayers[i]. Only counts from one to five add positions;
        // any other count returns an empty list.
        switch (currentSelectPlayers.Count)
        {
            case 1:
                posList.Add(targetPos);
                break;
            case 2:
                // Two members stand side by side, characteroffset apart; with offset 2, they sit
                // at ±1 along otherDir.
                posList.Add(targetPos + otherDir * characteroffset / 2);
                posList.Add(targetPos - otherDir * characteroffset / 2);
                break;
            case 3:
                // Three members form a line across the move direction: one at the centre and one a
                // full offset to each side.
                posList.Add(targetPos);

                posList.Add(targetPos + otherDir * characteroffset);
                posList.Add(targetPos - otherDir * characteroffset);
                break;
            case 4:
                // Four members form a square with side characteroffset: front-left, front-right,
                // back-right, back-left. With offset 2 and moveDir (0,0,1), the slots sit at
                // (-1,0,1), (1,0,1), (1,0,-1) and (-1,0,-1) from the target.
                posList.Add(targetPos + moveDir * characteroffset / 2 - otherDir * characteroffset / 2);
                posList.Add(targetPos + moveDir * characteroffset / 2 + otherDir * characteroffset / 2);
                posList.Add(targetPos - moveDir * characteroffset / 2 + otherDir * characteroffset / 2);
                posList.Add(targetPos - moveDir * characteroffset / 2 - otherDir * characteroffset / 2);
                break;
            case 5:
                // Five members: one at the front centre, two front flanks and two rear flanks a
                // full offset out. With offset 2, the slots are (0,0,1), (-2,0,1), (2,0,1),
                // (-2,0,-1) and (2,0,-1).
                posList.Add(targetPos + moveDir * characteroffset / 2);
                posList.Add(targetPos + moveDir * characteroffset / 2 - otherDir * characteroffset);
                posList.Add(targetPos + moveDir * characteroffset / 2 + otherDir * characteroffset);
                posList.Add(targetPos - moveDir * characteroffset / 2 - otherDir * characteroffset);
                posList.Add(targetPos - moveDir * characteroffset / 2 + otherDir * characteroffset);
                break;
        }

        // Stored after the slots are computed, so the next move's direction is measured from this
        // target.
        frontPos = targetPos;
        return posList;
    }

    /// <summary>
    /// 玩家角色移动到某个坐标点
    /// </summary>
    /// <param name="parms"></param>
    void DoNavMove(params object[] parms)
    {
        // parms[0] must be a boxed Vector3. This only sets each member's destination and behaviour
        // type; the movement itself happens elsewhere. Dead members are included.
        Vector3 targetPos = (Vector3)parms[0];
        List<Vector3> targetPosList = GetTargetPos(targetPos);
        for (int i = 0; i < currentSelectPlayers.Count; i++)
        {
            currentSelectPlayers[i].lastPressPoint = targetPosList[i];
            currentSelectPlayers[i].behaviourType = PlayerBehaviourType.MoveToPoint;
        }
    }

    /// <summary>
    /// 能否选取角色
    /// </summary>
    void CanSelection(params object[] parms)
    {
        // No code shown here ever sets it back to false.
        canSelection = true;
    }

    void Update()
    {
        if (canSelection == false)
        {
            return;
        }


        Vector2 referenceResolution = FacadeMgr.uiMgr.Canvas.GetComponent<CanvasScaler>().referenceResolution;
        // e.g. a reference resolution of 1920×1080 on a 3840×2160 screen gives (0.5, 0.5).
        canvasScale = new Vector2(referenceResolution.x / Screen.currentResolution.width, referenceResolution.y / Screen.currentResolution.height);


        if (Input.GetMouseButtonDown(0))
        {
            // The start point is kept both in UI space, for drawing the box, and in screen space.
            startPosition = UITools.ScreenPosToUIPos(selectionArea, null, (Vector2)Input.mousePosition);
            selectionBox.localPosition = startPosition;
            selectionBox.gameObject.SetActive(true);

            this.startScreenPos = Input.mousePosition;

        }

        if (Input.GetMouseButton(0))
        {
            Vector2 boxSize = UITools.ScreenPosToUIPos(selectionArea, null, (Vector2)Input.mousePosition) - startPosition;
            // The size is kept positive, and the drag direction is carried by flipping the scale
            // instead: dragging left and up gives boxSize.x < 0 and boxSize.y > 0, so the scale
            // becomes (-1,-1,1).
            selectionBox.sizeDelta = new Vector2(Mathf.Abs(boxSize.x), Mathf.Abs(boxSize.y));


            Vector3 scaleSigns = new Vector3(1, 1, 1);
            if (boxSize.y > 0)
            {
                scaleSigns.y = -1;
            }
            if (boxSize.x < 0)
            {
                scaleSigns.x = -1;
            }
            selectionBox.localScale = scaleSigns;


            currentScreenPos = Input.mousePosition;
        }


        if (Input.GetMouseButtonUp(0))
        {
            // The hit test in SelectCharactersInBox uses selectionBox's own rectangle, which keeps
            // its last size after it is hidden.
            selectionBox.gameObject.SetActive(false);
            SelectCharactersInBox(startScreenPos, currentScreenPos);
        }


        // For each of the six skill keys pressed this frame, every living selected member other
        // than the controlled one gets DoTargetAttack(0); two keys pressed together issue the
        // order twice.
        for (int i = 0; i < 6; i++)
        {
            if (InputManager.GetKeyDown(FacadeMgr.inputMgr.skills[i]))
            {
                foreach (CharacterBattleCtrl c in currentSelectPlayers)
                {
                    if (!c.Equals(MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value) && !c.isDead)
                        c.DoTargetAttack(0);
                }
            }
        }
        BindTeamKey();
    }


    void BindTeamKey()
    {
        for (int i = 0; i < FacadeMgr.inputMgr.teams.Length; i++)
        {
            int copyI = i;
            if (InputManager.GetKeyDown(FacadeMgr.inputMgr.teams[i]))
            {
                SelectGroupByKey(copyI);
            }
        }
    }

    void SelectGroupByKey(int teamId)
    {
        // Each flag matches the member at the same index in SimBattle's players; flags beyond the
        // player count are ignored.
        bool[] infos = FacadeMgr.gameData.GetBindTeamData(teamId);
        bool needUnSelection = true;
        List<CharacterBattleCtrl> newSelectPlayers = new List<CharacterBattleCtrl>();
        for (int i = 0; i < infos.Length; i++)
        {
            bool info = infos[i];
            int copyI = i;
            if (info && copyI >= 0 && (copyI) < MonoSingleton<SimBattle>.Instance.players.Count)
            {
                // The old selection is cleared only once a flagged slot exists, so a team key with
                // no valid members leaves the current selection as it is.
                if (needUnSelection)
                {
                    CancelSelection();
                    needUnSelection = false;
                }
                CharacterBattleCtrl newCharacter = MonoSingleton<SimBattle>.Instance.players[copyI];
                newCharacter.isSelected = !newCharacter.isDead;
                newSelectPlayers.Add(newCharacter);
            }
        }
        // Only living members join currentSelectPlayers. UpdateSelection runs even when none of
        // them is alive, and then broadcasts an empty list.
        if (!needUnSelection)
        {
            bool hasAlive = false;
            foreach (CharacterBattleCtrl c in newSelectPlayers)
            {
                if (!c.isDead)
                {
                    hasAlive = true;
                    currentSelectPlayers.Add(c);
                }
            }
			if (hasAlive)
			{
                if(newSelectPlayers.Count!=0)
                {
                    if (newSelectPlayers.First() != null && !newSelectPlayers.First().isDead && !currentSelectPlayers.Contains(newSelectPlayers.First()))
                    {
                        currentSelectPlayers.Add(newSelectPlayers.First());
                    }
                }
                else
                {
                    return;
                }
			}
            UpdateSelection();
        }
    }

    void SelectCharactersInBox(Vector2 startPos, Vector2 endPos)
    {
        // Releasing over an empty area still clears the previous selection.
        CancelSelection();
        foreach (CharacterBattleCtrl player in SimBattle.Instance.players)
        {
            if (!player.isDead)
            {
                // Each member's world position is projected with the main camera and tested
                // against the box in screen space.
                Vector3 screenPos = UnityEngine.Camera.main.WorldToScreenPoint(player.transform.position);

                if (RectTransformUtility.RectangleContainsScreenPoint(selectionBox, screenPos))
                {
                    Debug.Log("选中了：" + player.name);
                    player.isSelected = true;
                    currentSelectPlayers.Add(player);

                }
            }
        }
        UpdateSelection();
    }

    void UpdateSelection()
    {
        // With one selected member, that member becomes the controlled character. With several,
        // control stays where it is if the current character is among them, and otherwise moves to
        // the first. With none, control is unchanged.
        CharacterBattleCtrl playerCtrl = MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value;
        int count = currentSelectPlayers.Count;
        if (count == 1)
        {
            if (playerCtrl != currentSelectPlayers[0])
            {
                MonoSingleton<SimBattle>.Instance.ChangePlayer(currentSelectPlayers[0]);
            }
        }
        else if (count > 1)
        {
            if (!currentSelectPlayers.Contains(playerCtrl))
            {
                MonoSingleton<SimBattle>.Instance.ChangePlayer(currentSelectPlayers[0]);
            }
        }

        // The list object itself is passed, so listeners that keep it will see later changes.
        FacadeMgr.BoardMessage(Commands.OnPlayerSelected, this, currentSelectPlayers);
    }
}
