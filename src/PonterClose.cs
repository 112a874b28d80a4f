/*
 * Deactivates its object whenever the component is disabled.
 */
using UnityEngine;

public class PonterClose : MonoBehaviour
{
    private void OnDisable()
    {
        gameObject.SetActive(false);
    }
}
