/*
 * Adds nothing to TargetObjCtrl, so PhotonFlag finds it when looking up TargetObjCtrl.
 */
using UnityEngine;

public class PhotonTrigger : TargetObjCtrl
{
    
}
