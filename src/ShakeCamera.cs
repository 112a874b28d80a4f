/*
 * Shakes the main camera's position with DOTween each time this component is enabled, using the
 * four public settings.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 震动摄像机
/// </summary>
internal class ShakeCamera : MonoBehaviour
{
    //摇晃时间
    public float shakeTime;

    //震幅
    public float shakePower;

    //震动次数
    public int shakenum;

    //随机性
    public float randomness;

    public void OnEnable()
    {
        Camera.main.DOShakePosition(shakeTime, shakePower, shakenum, randomness);
    }
}
