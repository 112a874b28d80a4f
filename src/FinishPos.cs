/*
 * Trigger that, when the controlled character enters, removes itself and broadcasts OnTrapFinished
 * with this component as the sender.
 */
using PigeonLib;
using UnityEngine;

public class FinishPos : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        var cbc = other.GetComponent<CharacterBattleCtrl>();
        if (cbc != null)
        {
            if (cbc.isCtrl.Value == true)
            {
                GameObject.Destroy(this);
                FacadeMgr.BoardMessage(Commands.OnTrapFinished, this);
            }
        }

    }
}
