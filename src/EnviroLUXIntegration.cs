using UnityEngine;

/// <summary>
/// Simple class to Integrate Lux Water into Enviro - Sky and Weather
/// </summary>
public class EnviroLUXIntegration : MonoBehaviour
{

}
