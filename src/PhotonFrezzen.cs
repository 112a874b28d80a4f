/*
 * Marker with no members; TrapIsPhotonFreezen halts a NavMeshAgent only on objects that carry it.
 */
using UnityEngine;

public class PhotonFrezzen : MonoBehaviour
{
    
}
