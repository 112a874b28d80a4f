/*
 * A MonoBehaviour with an empty body, which carries no data or logic.
 */
using UnityEngine;

public class EnviroUNetPlayer : MonoBehaviour
{

}
