/*
 * Radial menu of system commands: on open it fills the base picker's entries with the system
 * configs that pass CanShow and are flagged issystem, then builds the wheel. Each frame it turns
 * the pointer images toward the mouse, and closing waits for the wheel's shrink animation before
 * the base close runs.
 */
using CatDarkGame.GpUI;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;

public class SystemWheelPicker : WheelPicker
{
    /// <summary>
    /// Static switch checked on every Open; while it is true the picker closes at once instead of
    /// building the wheel.
    /// </summary>
    public static bool noshow = false;

    protected override void InitButtons()
    {
        base.InitButtons();
    }

    public override void Open(params object[] parms)
    {
        if(noshow)
        {
            base.Close();
            return;
        }

        var configs = ConfigInfo.SystemConfigInfo.Values;

        buttonText = configs.Where(x => x.CanShow() && x.issystem).ToList();

        base.Open(parms);
        // ShowPicker lays out one button per entry of buttonText, so the list must be filled
        // before this call.
        ShowPicker();
    }

    public override void Close(params object[] parms)
    {
        // ClosePicker runs this callback after its 0.3 s timer, so the base close comes after the
        // 0.2 s shrink tweens.
        ClosePicker(() => { base.Close(parms); });

    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        Vector2 localmPosition = Input.mousePosition;
        Vector2 localPoint;
        bool isRect = RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, localmPosition, null, out localPoint);
        // Outside the rect, dir keeps its last value, so the images hold their previous direction.
        if (isRect)
        {
            Vector2 _localCenter = _rectTransform.rect.center;
            dir = localPoint - _localCenter;
            dir.Normalize();
            currentAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        }
        coreImage.transform.up = dir;
        upImage.transform.up = dir;
    }

}
