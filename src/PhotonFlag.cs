/*
 * Handles a photon projectile striking something. The first hit on a valid target tags it with
 * TrapIsPhotonFreezen. A valid target is not a player, not on layer 27 and has no RejectPhoton. A
 * second hit while the tag remains either hands info.from to a RejectPhotonTranstion, or removes
 * the tag and swaps info.from's position with the target. Unless noDestroy is set, the projectile
 * then destroys itself. The collision path also fires guide and photon trap triggers; the trigger
 * path only tags and swaps.
 */
using BattleCore.MPCore;
using UnityEngine;
using UnityEngine.AI;

public class PhotonFlag : MonoBehaviour
{
    public GameObject photoHit;
    public bool noDestroy = false;

    private void OnCollisionEnter(Collision other)
    {
        // The impact effect spawns before any filtering, so rejected hits show it too; it is
        // removed after two seconds.
        if (other.contacts.Length > 0)
        {
            var hit = ResourceMgr.CreateObj(photoHit, other.contacts[0].point);
            Destroy(hit, 2f);
        }

        var ctrl = other.gameObject.GetComponent<TargetObjCtrl>();

        if (ctrl != null)
        {
            if (ctrl is CharacterBattleCtrl && (ctrl as CharacterBattleCtrl).isPlayer.Value)
            {
                // These early returns also skip the TrapPhotonCtrlBase trigger at the end of the
                // method.
                return;
            }

            if (ctrl.gameObject.layer == 27)
            {
                return;
            }

            if (ctrl.gameObject.GetComponent<RejectPhoton>())
            {
                return;
            }

            var phaseCtrl = other.gameObject.GetComponent<TrapIsPhotonFreezen>();
            // The tag removes itself after ten seconds, so the swap needs a second hit inside that
            // window.
            if (phaseCtrl == null)
            {
                other.gameObject.AddComponent<TrapIsPhotonFreezen>();
            }
            else
            {
                var reject = other.gameObject.GetComponent<RejectPhotonTranstion>();
                if (reject)
                {
                    var info = gameObject.GetComponent<BattleInfo>();

                    // Here info.from is handed to the transition instead of being swapped, and the
                    // tag stays in place.
                    reject.Do(info.from);
                }
                else
                {
                    var info = gameObject.GetComponent<BattleInfo>();
                    
                    Destroy(phaseCtrl);

                    var ChaBattleCtrl = info.from.GetComponent<CharacterBattleCtrl>();
                    // Either or both of the character controller and SearchMan on info.from move
                    // to the target's place.
                    if (ChaBattleCtrl != null)
                        ChaBattleCtrl.SwapCharacterPos(other.transform);

                    var searchMan = info.from.GetComponent<SearchMan>();
                    if (searchMan != null)
                        searchMan.SwapCharacterPos(other.transform);
                }
            }

            var photonTriggerGuide = other.gameObject.GetComponent<TrapCtrlGuideTrigger>();

            if (photonTriggerGuide)
            {
                photonTriggerGuide.Trigger();
            }

            if (!noDestroy)
            {
                Destroy(gameObject);
            }
        }

        // Runs for any object carrying a photon trap, even one without TargetObjCtrl.
        var trapCtrl = other.gameObject.GetComponent<TrapPhotonCtrlBase>();
        if (trapCtrl)
        {
            trapCtrl.Trigger();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Same filtering, tagging and swapping as the collision handler, without the impact
        // effect, transition check, guide trigger or trap trigger.
        var ctrl = other.gameObject.GetComponent<TargetObjCtrl>();

        if (ctrl != null)
        {
            if (ctrl is CharacterBattleCtrl && (ctrl as CharacterBattleCtrl).isPlayer.Value)
            {
                return;
            }

            if (ctrl.gameObject.layer == 27)
            {
                return;
            }

            if (ctrl.gameObject.GetComponent<RejectPhoton>())
            {
                return;
            }

            var phaseCtrl = other.gameObject.GetComponent<TrapIsPhotonFreezen>();
            if (phaseCtrl == null)
            {
                other.gameObject.AddComponent<TrapIsPhotonFreezen>();
            }
            else
            {
                var info = gameObject.GetComponent<BattleInfo>();

                Destroy(phaseCtrl);

                var ChaBattleCtrl = info.from.GetComponent<CharacterBattleCtrl>();
                if (ChaBattleCtrl != null)
                    ChaBattleCtrl.SwapCharacterPos(other.transform);

                var searchMan = info.from.GetComponent<SearchMan>();
                if (searchMan != null)
                    searchMan.SwapCharacterPos(other.transform);
            }

            if (!noDestroy)
            {
                Destroy(gameObject);
            }
        }
    }
}
