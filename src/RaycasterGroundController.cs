/*
 * Enables pointer clicks on the battlefield: a physics raycaster on the main camera is limited to
 * the CanWalk, Player and Enemy layers, and every object tagged Ground gets an IClickGround
 * component.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class RaycasterGroundController:BattleController
{

    private PhysicsRaycaster raycaster;

    public override void Init()
    {
        base.Init();
         raycaster = Camera.main.gameObject.AddComponent<PhysicsRaycaster>();
        // Shift binds tighter than |, so the mask is the union of the three layer bits.
        raycaster.eventMask = 1 << LayerMask.NameToLayer("CanWalk")|1 << LayerMask.NameToLayer("Player")|1 << LayerMask.NameToLayer("Enemy");
        ((from x in GameObject.FindGameObjectsWithTag("Ground") select x).ToList<GameObject>()).ForEach(x =>
        {
            x.AddComponent<IClickGround>();
        });
    }
}
