/*
 * Pulls rigidbodies on the chosen layers toward this object while anything stays inside its
 * trigger, until duration seconds have passed. Update counts elapsed time and raises the stop
 * flag. OnTriggerStay fires once for each overlapping collider every physics step, so it is gated
 * to run the sphere scan in ApplyGravity at most once per fixed step.
 */
using UnityEngine;

public class BlackHoleBehaviour : MonoBehaviour
{
    public float gravityStrength = 10f;
    public LayerMask LayerMask;
    public SphereCollider sp;
    public float duration;
    private float acc;
    private bool stop;
    /// <summary>
    /// Starts at -1 so that the first physics step, whose fixedTime is 0 or more, never matches and
    /// is skipped.
    /// </summary>
    private float lastGravityTime = -1f;
    private void Update()
    {
        if (acc >= duration)
        {
            stop = true;
        }
        acc += Time.deltaTime;
    }
    void OnTriggerStay( Collider other)
    {
        if(stop)
        {
            return;
        }
        // 当有物体停留在黑洞触发区域时，调用该方法
        if (lastGravityTime == Time.fixedTime)
        {
            return;
        }
        lastGravityTime = Time.fixedTime;
        ApplyGravity(); // 应用引力
    }

    void ApplyGravity()
    {
        // 检查黑洞周围指定层级的碰撞体
        Collider[] colliders = Physics.OverlapSphere(transform.position, sp.radius, LayerMask);
        foreach (Collider collider in colliders)
        {
            Rigidbody rb = collider.GetComponent<Rigidbody>();
            if (rb != null)
            {
                
                Vector3 direction = transform.position - rb.transform.position;
                direction = direction.normalized;
                // The direction is normalised, so the pull has the same strength at any distance.
                // Acceleration mode ignores mass, so every body gains gravityStrength units/s²
                // toward the centre.
                rb.AddForce(direction * gravityStrength, ForceMode.Acceleration); // 施加力
            }
        }
    }
}
