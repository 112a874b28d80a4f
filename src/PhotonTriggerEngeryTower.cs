/*
 * When a photon hits it, PhotonFlag calls Trigger, which runs the base logic and then triggers
 * every listed TrapCtrlBase in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhotonTriggerEngeryTower : TrapPhotonCtrlBase
{
    public List<TrapCtrlBase> trapctrls = new List<TrapCtrlBase>();

    public override void Trigger()
    {
        base.Trigger();

        foreach (var trapctrl in trapctrls)
        {
            trapctrl.Trigger();
        }
    }
}
