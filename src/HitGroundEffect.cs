/*
 * Spawns the effect prefab at this object's position on every trigger entry and destroys it after
 * delayDestroy seconds.
 */
using UnityEngine;

public class HitGroundEffect : MonoBehaviour
{
	public GameObject effect;
	public float delayDestroy=2;
	void OnTriggerEnter(Collider other)
	{
		Destroy(ResourceMgr.CreateObj(effect, transform.position), delayDestroy);
	}
}
