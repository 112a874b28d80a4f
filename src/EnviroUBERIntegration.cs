using UnityEngine;

/// <summary>
/// Simple class to Integrate first person UBER Water into Enviro - Sky and Weather
/// </summary>
public class EnviroUBERIntegration : MonoBehaviour
{

}
