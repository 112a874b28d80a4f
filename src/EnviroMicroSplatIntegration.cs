using UnityEngine;

/// <summary>
/// Simple class to Integrate MicroSplat into Enviro - Sky and Weather
/// </summary>
[ExecuteInEditMode]
public class EnviroMicroSplatIntegration : MonoBehaviour
{

}
