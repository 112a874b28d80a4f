/*
 * Destroys its own GameObject delay seconds after Start runs.
 */
using UnityEngine;

public class DestorySelf : MonoBehaviour
{
    public float delay;
    private void Start()
    {
        GameObject.Destroy(gameObject, delay);
    }
}
