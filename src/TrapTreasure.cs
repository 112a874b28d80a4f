/*
 * Diggable treasure: CreateDrop, when ExcavateRecord allows digging at index, spawns the named
 * drop group at the Player-tagged object, records the decremented ExcavateTime, plays the animator
 * trigger and fires every linked trap.
 */
using UnityEngine;

public class TrapTreasure : TrapBase
{
    public string DropGroupName;
    public string DropGroupSubName;
    private Animator ani;
    public string triggerName;
    public int index;
    public int ExcavateTime = 1;
    public TrapCtrlBase[] traps;

    public override void OnStart()
    {
        base.OnStart();
        if (ani == null)
        {
            ani = GetComponent<Animator>();
        }
        // Objects on the CantWatch layer get a TrapCtrlWatch added; the null check prevents adding
        // a second one.
        if (gameObject.layer == LayerMask.NameToLayer("CantWatch") && gameObject.GetComponent<TrapCtrlWatch>() == null)
        {
            gameObject.AddComponent<TrapCtrlWatch>();
        }
        FacadeMgr.BoardMessage(Commands.OnTreasureExcavateCollection,this,gameObject);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ExcavateRecord.CheckRecord(gameObject, index);
    }

    public void CreateDrop()
    {
        if (!ExcavateRecord.CanExcavate(index))
        {
            return;
        }
        MonoSingleton<PropDropCtrl>.Instance.CreateDrops(DropGroupName, DropGroupSubName, GameObject.FindWithTag("Player").transform);
        // The pre-decrement stores the remaining count, so the default of 1 records 0.
        ExcavateRecord.Record(index, --ExcavateTime);
        if (ani != null)
        {
            ani.SetTrigger(triggerName);
        }
        if (traps != null)
        {
            foreach (var item in traps)
            {
                item.Trigger();
            }
        }
    }
}
