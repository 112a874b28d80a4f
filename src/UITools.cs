/*
 * Helpers for placing UI near the pointer and for converting screen points into canvas-local
 * points. ReLimitPos rebuilds the target's layout, then one frame later moves it down from the
 * pointer by its own height, clamped so it stays on screen.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UITools
{
    public static void ReLimitPos(Transform target, Transform root, Vector2 pointerPos, Canvas canvas)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(target as RectTransform);
        // Waiting one frame lets the rebuilt size settle before sizeDelta is read.
        Observable.TimerFrame(1).Subscribe(x =>
        { 
            RefreshPos(target, root, pointerPos, canvas);
        });
    }

    static IDisposable _disposable;

    /// <summary>
    /// 屏幕位置转换为UI上的位置
    /// 参照位置中心点为Canvas的位置中心点
    /// </summary>
    /// <param name="canvasRect"></param>
    /// <param name="camera"></param>
    /// <returns></returns>
    public static Vector2 ScreenPosToUIPos(RectTransform canvasRect, Camera camera, Vector2 screenPos)
    {
        Vector2 pos = screenPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect,
               screenPos, camera, out pos);

        return pos;
    }

    static void RefreshPos(Transform target, Transform root, Vector2 pointerPos, Canvas canvas)
    {
        var rect = target as RectTransform;
        var posX = pointerPos.x / canvas.scaleFactor;
        // Pixel coordinates are divided by scaleFactor to get canvas units. With scale 2, a
        // 1920x1080 screen, pointer (1800, 300) and a 200x150 rect, posX 900 clamps to 760, and
        // posY comes to 0 and stays 0.
        var posY = (pointerPos.y / canvas.scaleFactor) + (-rect.sizeDelta.y);

        var boundX = Mathf.Clamp(posX, 0, Screen.width / canvas.scaleFactor - rect.sizeDelta.x);
        var boundY = Mathf.Clamp(posY, 0, Screen.height / canvas.scaleFactor - rect.sizeDelta.y);

        rect.anchoredPosition = new Vector2(boundX, boundY);
        var pos = rect.position;
        pos = new Vector3(pos.x, pos.y, 0);
        rect.position = pos;
    }
}
