/*
 * Tag added by a photon hit. It shows an effect as a child of the tagged object and removes itself
 * after ten seconds; if the object has PhotonFrezzen, its NavMeshAgent is halted until the tag
 * goes.
 */
using BattleCore.MPCore;
using UnityEngine;
using UnityEngine.AI;

public class TrapIsPhotonFreezen : MonoBehaviour
{
    private GameObject effect;

    private void Start()
    {
        effect = ResourceMgr.CreateObj("Effects/光子冻结", transform);

        Destroy(this, 10f);
        if (GetComponent<PhotonFrezzen>() != null)
        {
            NavMeshAgent nma = GetComponent<NavMeshAgent>();
            if (nma != null)
            {
                nma.isStopped = true;
            }
        }
    }

    /// <summary>
    /// Also runs when PhotonFlag removes the tag early.
    /// </summary>
    void OnDestroy()
    {
        Destroy(effect.gameObject);
        if (GetComponent<PhotonFrezzen>() != null)
        {
            NavMeshAgent nma = GetComponent<NavMeshAgent>();
            if (nma != null)
            {
                nma.isStopped = false;
            }
        }
    }
}
