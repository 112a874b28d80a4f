/*
 * Base component for trigger reactions. Start calls the OnStart hook, and any entering collider
 * that has a PhotonFlag is passed to OnPhotoEnter. Both hooks are empty here and are meant to be
 * overridden.
 */
using UnityEngine;
using DG.Tweening;

public class PhotonCtrlBase : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {

        PhotonFlag photon = other.GetComponent<PhotonFlag>();
        if (photon)
        {
            OnPhotoEnter(photon);
        }
    }
    public void Start()
    {
        OnStart();
    }

    public virtual void OnStart()
    {
    }

    public virtual void OnPhotoEnter(PhotonFlag photo)
    {
    }
}
