/*
 * Moves a PlayMaker FSM to triggerState when a collider on Mask enters, but only after timeTrigger
 * seconds have passed since the last firing.
 */
using UnityEngine;
using UniRx;

public class GuideTriggerBase : MonoBehaviour
{
    public LayerMask Mask = 1 << 31;
    public PlayMakerFSM Fsm;
    public string triggerState;
    public bool EnterDestroy;

    public float timeTrigger = 5;
    public float acc = 0;
    void OnTriggerEnter(Collider other)
    {
        // acc grows every frame in Update and is reset on firing, so with the default of 5,
        // re-entries within 5 seconds are ignored.
        if (Utility.IsLayerInLayerMask(other.gameObject.layer, Mask) && acc >= timeTrigger)
        {
            Trigger();
            acc = 0;
        }
    }

    void Update()
    {
        acc += Time.deltaTime;
    }
    public virtual void Trigger()
    {
        Fsm.SetState(triggerState);
        if (EnterDestroy)
        {
            Destroy(this.gameObject);
        }
    }

}
