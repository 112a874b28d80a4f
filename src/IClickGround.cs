/*
 * Pointer handlers for walkable ground. Hovering restores the normal cursor. Right-click orders
 * the controlled player to the clicked world point, spawns a click effect removed after 1.5
 * seconds, and broadcasts DoNavMove.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IClickGround : IClickObject
{
    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        Cursor.SetCursor(Utility.Instance.Normal, Vector2.zero, CursorMode.Auto);
    }

    public override void OnRightClick(PointerEventData eventData)
    {
        base.OnRightClick(eventData);
        var player = SimBattle.Instance.CurCtrlPlayer.Value;
        if (player.isDead)
        {
            return;
        }
        // MButton.cantmove blocks ground moves; it is checked after the death check.
        if (MButton.cantmove)
        {
            return;
        }
        player.behaviourType = PlayerBehaviourType.MoveToPoint;
        player.lastPressPoint = eventData.pointerCurrentRaycast.worldPosition;
        Object.Destroy(ResourceMgr.CreateObj("Effects/" + MessageEnum.鼠标点击, player.lastPressPoint),
            1.5f);
        FacadeMgr.BoardMessage(Commands.DoNavMove, this, eventData.pointerCurrentRaycast.worldPosition);
    }
}
