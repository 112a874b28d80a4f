/*
 * A MonoBehaviour whose Start method has an empty body.
 */
using UnityEngine;

public class InitSteam : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }


}
