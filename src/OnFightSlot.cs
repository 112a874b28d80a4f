/*
 * Holds a public Image reference named icon and has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OnFightSlot : MonoBehaviour {

    public Image icon;

}
