/*
 * Holds references to an icon image and the leftTime and leftCount text fields for view code to
 * fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnmeyTimerView : MonoBehaviour
{
    public Image icon;
    public Text leftTime;
    public Text leftCount;
}
