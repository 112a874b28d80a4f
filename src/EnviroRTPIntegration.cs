using UnityEngine;

/// <summary>
/// Simple class to Integrate Relief Terrain into Enviro - Sky and Weather
/// </summary>
public class EnviroRTPIntegration : MonoBehaviour
{

}
