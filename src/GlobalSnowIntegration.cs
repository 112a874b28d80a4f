/*
 * Appears in the Add Component menu but defines no fields or behaviour.
 */
using UnityEngine;

[AddComponentMenu("Enviro/Integration/Global Snow")]
public class GlobalSnowIntegration : MonoBehaviour
{

}
