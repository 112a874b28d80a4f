/*
 * Each frame it places this UI element at the screen point, seen by the main camera, three units
 * above its target; with no target it stays where it is.
 */
using UnityEngine;
using DG.Tweening;

public class UIFollow : MonoBehaviour
{
    public Transform target;

    public void SetTarget(Transform target)
    {
        this.target = target;
    }
    void Update()
    {
        //将3D坐标转成屏幕坐标，注意：不是World而是Canvas的   
        if (target != null)
        {
            transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main, target.position + Vector3.up * 3);
        }
    }
}
