/*
 * Empty MonoBehaviour with no members of its own.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public class CoroutineObj : MonoBehaviour
{
}
