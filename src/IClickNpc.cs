/*
 * Pointer handlers for NPC characters, matching the enemy handler with a yellow outline and no
 * shared hover field. Hovering shows the attack cursor, broadcasts melodesId text when it is
 * nonzero and, after 1.2 unscaled seconds, sends one tooltip. Right-click orders the controlled
 * player to approach this character with WantAttack set and sends no navigation broadcast.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IClickNPC : IClickObject
{
    protected override void OnStart()
    {
        useOutLine = true;
        base.OnStart();
    }

    public override void OnOutlineShow()
    {
        _outlinable.OutlineParameters.Color = Color.yellow;
        _outlinable.OutlineParameters.Enabled = false;
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        Cursor.SetCursor(Utility.Instance.Attack, Vector2.zero, CursorMode.Auto);
        wantShow = true;
        hoverTime = 0;
        var s = GetComponent<CharacterBattleCtrl>().charData.melodesId;
        if (s != 0)
        {
            var str = Localization.Get(s);

            FacadeMgr.BoardMessage(Commands.OnMeloMessage, this, str);
        }
    }
    
    bool wantShow;
    float hoverTime;
    bool isshowed;
    void Update()
    {
        if (wantShow)
        {
            hoverTime += Time.unscaledDeltaTime;
            // The tip fires once per hover, because isshowed stays true until exit clears it.
            if (hoverTime >= 1.2f && !isshowed)
            {
                FacadeMgr.BoardMessage(Commands.TipObjEnter, this, GetComponent<CharacterBattleCtrl>(), RectTransformUtility.WorldToScreenPoint(Camera.main, this.transform.position));
                isshowed = true;
            }
        }
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        Cursor.SetCursor(Utility.Instance.Normal, Vector2.zero, CursorMode.Auto);
        // Resetting all three hover fields on exit lets the next hover restart the 1.2 second
        // count.
        wantShow = false;
        hoverTime = 0;
        isshowed = false;
        FacadeMgr.BoardMessage(Commands.TipObjExit, this, this);
        FacadeMgr.BoardMessage(Commands.OnExitMeloMessage, this);
    }

    public override void OnRightClick(PointerEventData eventData)
    {
        base.OnRightClick(eventData);
        var ctrl = MonoSingleton<SimBattle>.Instance.CurCtrlPlayer.Value;
        if (ctrl.isDead)
        {
            return;
        }
        ctrl.SetTarget(gameObject);
        // MoveToPlayer with WantAttack true is the same order that CharacterAttack gives when an
        // ally is clicked.
        ctrl.behaviourType = PlayerBehaviourType.MoveToPlayer;
        ctrl.lastPressPoint = ctrl.targetPos;
        ctrl.WantAttack = true;
        Object.Destroy(ResourceMgr.CreateObj("Effects/" + MessageEnum.鼠标点击, ctrl.lastPressPoint),
                                   1.5f);
    }
}
