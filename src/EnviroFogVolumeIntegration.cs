using UnityEngine;

/// <summary>
/// Simple class to Integrate Fog Volumes into Enviro - Sky and Weather.
/// </summary>
public class EnviroFogVolumeIntegration : MonoBehaviour
{

}
