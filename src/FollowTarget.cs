/*
 * Copies a target's position onto this object every LateUpdate and leaves rotation alone. The
 * target is set through SetTarget, and with no target the object stays where it is.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FollowTarget : MonoBehaviour {



    Transform target;

    public void SetTarget(Transform target) { this.target = target; }

    public void LateUpdate()
    {
		if (target == null)
		{
			return;
		}
        transform.position = target.position;
	}


}
