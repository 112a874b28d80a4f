/*
 * An empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using UniRx;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OnSingleFightSlot : MonoBehaviour
{

}
