/*
 * Trap control base that adds an optional guide trigger for subclasses.
 */
using DG.Tweening;
using UnityEngine;

public class TrapRayCtrlBase : TrapCtrlBase
{
    public GuideTriggerBase guide;
}
