/*
 * Base component of a controllable character in the older area/throw hit code (AreaHit, ThrowHit):
 * only its object and layer are read.
 */
using UnityEngine;

public class CharacterCtrlBase : MonoBehaviour
{
}
