/*
 * Keeps this object at the inspector-assigned target's position plus a fixed world-space offset.
 */
using UnityEngine;

public class FollowTargetCam : MonoBehaviour {

	public Transform target;
	public Vector3 offset;

	void LateUpdate ()
	{

		if (target != null)
		{
			transform.position = target.transform.position + offset;
		}
		
	}
}
