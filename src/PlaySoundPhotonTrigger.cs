/*
 * When an object with a PhotonFlag enters this trigger, it destroys that object, spawns
 * appearEffect under this transform for 3 seconds, and broadcasts PhotonSound with this trigger's
 * clip as the message argument.
 */
using UnityEngine;

public class PlaySoundPhotonTrigger : MonoBehaviour
{
    public AudioClip sound;
    public GameObject appearEffect;

    private void OnTriggerEnter(Collider other)
    {
        var pf = other.GetComponent<PhotonFlag>();
        if (pf)
        {
            Debug.Log("光子接触");
            Destroy(pf.gameObject);
            GameObject.Destroy(ResourceMgr.CreateObj(appearEffect, transform), 3f);
            FacadeMgr.BoardMessage(Commands.PhotonSound, this, sound);
        }
    }
}
