/*
 * Base for parts that other traps fire through Trigger; by default it does nothing.
 */
using UnityEngine;

public class TrapCtrlBase : MonoBehaviour
{
    public virtual void Trigger()
    {
    }
}
