/*
 * Base for traps that react to players. Collision and trigger callbacks look for a
 * CharacterBattleCtrl on the "Player" layer in the other object's children. They record it in
 * CurrentTarget and call the enter or exit hook; any TargetObjCtrl found also gets the
 * other-object hooks. While a player is inside, Update calls OnTrapTriggerArea every frame before
 * OnUpdate, and subclasses override OnStart, OnUpdate and the hooks.
 */
using BattleCore.MPCore;
using UniRx;
using UnityEngine;

public abstract class TrapBase : MonoBehaviour
{
    /// <summary>
    /// A single flag, so the exit of any player clears it even if another player is still inside.
    /// </summary>
    private bool isPlayerEnter;

    private ReactiveProperty<CharacterBattleCtrl> currentTarget;

    /// <summary>
    /// Created on first read and disposed with this component, so reading it never gives null.
    /// </summary>
    public ReactiveProperty<CharacterBattleCtrl> CurrentTarget
    {
        get
        {
            if (currentTarget == null)
            {
                currentTarget = new ReactiveProperty<CharacterBattleCtrl>().AddTo(this);
            }

            return currentTarget;
        }
    }

    private void Start()
    {
        OnStart();
    }

    /// <summary>
    /// Clearing on enable and disable drops a target recorded before the object was switched off.
    /// </summary>
    protected virtual void OnEnable()
    {
        if (CurrentTarget != null)
            CurrentTarget.Value = null;
    }

    protected virtual void OnDisable()
    {
        if (CurrentTarget != null)
            CurrentTarget.Value = null;
    }

    public virtual void OnStart()
    {
    }


    public void PlaySound(string soundPath)
    {
        if (string.IsNullOrEmpty(soundPath) == false)
        {
            // A null or empty path plays nothing.
            SoundManager.CreateSound(soundPath, 1.0f, 1.0f, 1.0f, false, false, GameSoundType.SE);
        }
    }

    protected void OnCollisionEnter(Collision other)
    {
        var cbc = other.gameObject.GetComponentInChildren<CharacterBattleCtrl>();
        // The layer is checked on the object holding the CharacterBattleCtrl, which may be a child
        // of the colliding object.
        if (cbc != null && cbc.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            isPlayerEnter = true;
            CurrentTarget.Value = cbc;
            OnTrapTriggerEnter(cbc);
        }

        // Runs for every TargetObjCtrl, whether or not the player branch above ran.
        var toc = other.gameObject.GetComponentInChildren<TargetObjCtrl>();
        if (toc != null)
        {
            OnTrapOtherEnter(toc);
        }
    }

    protected void OnCollisionExit(Collision other)
    {
        var cbc = other.gameObject.GetComponentInChildren<CharacterBattleCtrl>();
        if (cbc != null && cbc.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            isPlayerEnter = false;
            CurrentTarget.Value = null;
            OnTrapTriggerExit(cbc);
        }

        var toc = other.gameObject.GetComponentInChildren<TargetObjCtrl>();
        if (toc != null)
        {
            OnTrapOtherExit(toc);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        var cbc = other.gameObject.GetComponentInChildren<CharacterBattleCtrl>();
        if (cbc != null && cbc.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            isPlayerEnter = true;
            CurrentTarget.Value = cbc;
            OnTrapTriggerEnter(cbc);
        }

        var toc = other.gameObject.GetComponentInChildren<TargetObjCtrl>();
        if (toc != null)
        {
            OnTrapOtherEnter(toc);
        }
    }


    private void OnTriggerExit(Collider other)
    {
        var cbc = other.gameObject.GetComponentInChildren<CharacterBattleCtrl>();
        if (cbc != null && cbc.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            isPlayerEnter = false;
            CurrentTarget.Value = null;
            OnTrapTriggerExit(cbc);
        }

        var toc = other.gameObject.GetComponentInChildren<TargetObjCtrl>();
        if (toc != null)
        {
            OnTrapOtherExit(toc);
        }
    }

    private void Update()
    {
        if (isPlayerEnter)
        {
            OnTrapTriggerArea(CurrentTarget.Value);
        }

        OnUpdate();
    }

    public virtual void OnUpdate()
    {
    }

    protected virtual void OnTrapOtherEnter(TargetObjCtrl cbc)
    {
    }

    protected virtual void OnTrapOtherExit(TargetObjCtrl cbc)
    {
    }

    public virtual void OnTrapTriggerArea(CharacterBattleCtrl target)
    {
    }

    public virtual void OnTrapTriggerEnter(CharacterBattleCtrl target)
    {
    }

    public virtual void OnTrapTriggerExit(CharacterBattleCtrl target)
    {
    }
}
