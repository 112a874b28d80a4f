/*
 * Spins a sword in place until enemy comes within attackRange. It then switches into attack mode,
 * where each frame it moves straight toward the enemy while also orbiting the player.
 */
using UnityEngine;

public class FlySword : MonoBehaviour
{
	public Transform player;
	public Transform enemy;
	public float rotationSpeed = 50f;
	public float trackingSpeed = 5f;
	public float attackRange = 5f;

	private bool isAttacking;

	void Update()
	{
		if (!isAttacking)
		{
			RotateRandomly();
			CheckForAttack();
		}
		else
		{
			Attack();
			RotateAroundPlayer();
		}
	}

	void RotateRandomly()
	{
		transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
	}

	void CheckForAttack()
	{
		if (enemy != null && Vector3.Distance(transform.position, enemy.position) < attackRange)
		{
			// Nothing in this class clears isAttacking, so the sword stays in attack mode even
			// after the enemy leaves range.
			isAttacking = true;
		}
	}

	void Attack()
	{
		if (enemy != null)
		{
			Vector3 direction = (enemy.position - transform.position).normalized;
			transform.Translate(direction * trackingSpeed * Time.deltaTime, Space.World);
			// Within 0.5 units the code only writes a log message.
			if (Vector3.Distance(transform.position, enemy.position) < 0.5f)
			{
				Debug.Log("Attack!");
			}
		}
	}

	void RotateAroundPlayer()
	{
		// Reads player.position every frame, so player must be assigned once attacking starts.
		transform.RotateAround(player.position, Vector3.up, rotationSpeed * Time.deltaTime);
	}
}
