/*
 * RejectPhoton destroys any TrapPhoton touching it, and PhotonFlag ignores targets that carry it.
 * RejectPhotonTranstion, reached by a second photon hit, sends the given object to pos through
 * Utility.DoWrap.
 */
using UnityEngine;

class RejectPhoton : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<TrapPhoton>())
        {
            Destroy(other.gameObject);
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.collider.GetComponent<TrapPhoton>())
        {
            Destroy(other.gameObject);
        }
    }
}

internal class RejectPhotonTranstion : MonoBehaviour
{
    public Transform pos;
    public Mode mode = Mode.Wrap;

    public enum Mode
    {
        Wrap, //传送
    }

    public void Do(GameObject target)
    {
        // Wrap is the only mode, so every call ends in DoWrap.
        switch (mode)
        {
            case Mode.Wrap:
                DoWrap(target);
                break;
        }
    }

    private void DoWrap(GameObject target)
    {
        Utility.DoWrap(target, this.pos);
    }
}
