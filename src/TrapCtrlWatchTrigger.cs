/*
 * An object with TrapCtrlWatch that enters this trigger moves to triggerLayer along with its
 * children, and goes back to its recorded layer when it leaves.
 */
using UnityEngine;

public class TrapCtrlWatchTrigger : TrapCtrlBase
{
    public int triggerLayer;
    private void OnTriggerEnter(Collider other)
    {
        TrapCtrlWatch trap = other.gameObject.GetComponent<TrapCtrlWatch>();
        if (trap != null)
        {
            trap.ChangeLayer(triggerLayer);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        TrapCtrlWatch trap = other.gameObject.GetComponent<TrapCtrlWatch>();
        if (trap != null)
        {
            trap.ReverseLayer();
        }
    }
}
