/*
 * Keeps a rigidbody afloat. Until a surface is known, it looks straight down up to 10 units for a
 * Water-layer collider and keeps that collider's transform. After that, each physics step pushes
 * the body upward in proportion to its depth below the surface.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class FloatBait : MonoBehaviour
{
    public float floatForce = 10f;
    public Transform waterSurface;
 
    private Rigidbody rb;
 
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        if (waterSurface == null)
        {
            if (Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit,10) &&
                hit.collider.gameObject.layer == LayerMask.NameToLayer("Water"))
            {
                waterSurface = hit.collider.transform;
            }
        }
        else
        {
            float difference = waterSurface.position.y - transform.position.y;
            // For example, floatForce 10 at 0.3 units below the surface gives a force of 3. Above
            // the surface the force is 0, and it caps at 10 from one unit down.
            float force = Mathf.Clamp(floatForce * difference,0,floatForce);
            Vector3 floatForceVec = new Vector3(0f, force, 0f);
            rb.AddForce(floatForceVec);
        }
    }
}
