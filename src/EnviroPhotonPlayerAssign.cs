/*
 * Defines no fields or methods, so as a component it adds no behaviour.
 */
using UnityEngine;

public class EnviroPhotonPlayerAssign : MonoBehaviour
{

}
