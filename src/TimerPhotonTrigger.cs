/*
 * Acts as a light sensor: touching a PhotonFlag destroys that object, spawns appearEffect for 3
 * seconds and holds isTrigger true for Timer seconds.
 */
using UnityEngine;
using UniRx;
using System;
using UnityEngine.Playables;

public class TimerPhotonTrigger : MonoBehaviour {
    public AudioClip sound;
    public GameObject appearEffect;
    public bool isTrigger = false;
    public float Timer=0.3f;
    IDisposable timer;
    private void OnTriggerEnter(Collider other)
    {
        PhotonFlag t = other.GetComponent<PhotonFlag>(); 
        if (t)
        {
            Debug.Log("光子接触");
            Destroy(t.gameObject);
            Destroy(ResourceMgr.CreateObj(appearEffect, transform, false), 3);
            // A new hit cancels the pending timer so the window restarts from this hit; AddTo ties
            // the timer's disposal to this component.
            if (timer != null)
            {
                timer.Dispose();
                isTrigger = false;
            }
            isTrigger = true;
            timer= Utility.Instance.WaitForSecond(Timer, () => {
                isTrigger = false;
            }).AddTo(this);
        }
    }
}
