/*
 * Keeps one aim-arrow object for battle. It is created from a prefab on first access and parked
 * far away at init. When battle starts it moves to its parent's origin, and it is reparented under
 * whichever character becomes the current player.
 */
using UnityEngine;

public class AimTargetController : BattleController
{
    private GameObject aimTarget;
    public GameObject AimTarget
    {
        get
        {
            if (aimTarget == null)
            {
                aimTarget = ResourceMgr.CreateObj("Prefabs/AimArrow");
            }
            return aimTarget;
        }
    }

    public override void Init()
    {
        base.Init();
        AimTarget.transform.position = Vector3.one * 1000;
    }

    protected override void OnStartBattle(object[] parms)
    {
        base.OnStartBattle(parms);
        AimTarget.transform.localPosition = Vector3.zero;
    }

    protected override void OnCurrentPlayerChanged(CharacterBattleCtrl cbc)
    {
        if (cbc == null) return;
        AimTarget.transform.SetParent(cbc.transform);
        AimTarget.transform.localPosition = Vector3.zero;
    }
}
