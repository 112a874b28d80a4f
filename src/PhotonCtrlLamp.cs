/*
 * Puts a mesh on its original material at start. When a PhotonFlag object enters the trigger, it
 * swaps in the lit material and activates the lamp object; nothing shown switches it back.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// 碰撞光效变化
/// </summary>
public class PhotonCtrlLamp : PhotonCtrlBase
{
    public Material orignalMat;

    public Material lightMat;

    public MeshRenderer render;

    //被激活的灯管
    public GameObject lamp;


    public override void OnStart()
    {
        base.OnStart();
        render.material = orignalMat;
    }

    public override void OnPhotoEnter(PhotonFlag photo)
    {
        render.material = lightMat;
        base.OnPhotoEnter(photo);
        lamp.SetActive(true);
    }
}
