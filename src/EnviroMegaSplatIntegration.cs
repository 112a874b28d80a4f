using UnityEngine;

/// <summary>
///  Simple class to integrate MegaSplat into Enviro - Sky and Weather.
/// </summary>
public class EnviroMegaSplatIntegration : MonoBehaviour
{

}
