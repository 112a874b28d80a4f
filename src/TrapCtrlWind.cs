/*
 * On every physics step, pushes each object with CharacterBattleCtrl staying in the trigger along
 * direction, turned into world space and scaled by windpower.
 */
using UnityEngine;

public class TrapCtrlWind : TrapTrigger
{
    public Vector3 direction;
    public float windpower = 10;

    void OnTriggerStay(Collider other)
    {
        CharacterBattleCtrl cr = other.gameObject.GetComponent<CharacterBattleCtrl>();
        if (cr != null)
        {
            cr.AddForce(transform.TransformDirection(direction) * windpower, ForceMode.Force);
        }

    }
}
