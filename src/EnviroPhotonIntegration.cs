using UnityEngine;

/// <summary>
/// Simple class to Integrate Enviro - SKy and Weather for PUN2
/// </summary>
public class EnviroPhotonIntegration : MonoBehaviour
{

}
