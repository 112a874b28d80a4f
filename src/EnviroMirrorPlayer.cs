/*
 * Declares a MonoBehaviour with no fields, so attaching it changes nothing.
 */
using UnityEngine;

public class EnviroMirrorPlayer : MonoBehaviour
{

}
