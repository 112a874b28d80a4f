/*
 * Stores a stamina cost and shows it as colored rich text.
 */
using UnityEngine;
using UnityEngine.UI;

public class StimaValue : MonoBehaviour
{
    public Text valueText;

    public int costStima;

    public void SetValue(int value)
    {
        costStima = value;
        // A positive value shows in red with a minus sign, so 5 becomes "-5". Zero shows in green
        // as "0".
        valueText.text = $"<color=#{(value > 0 ? "FF0000" : "00FF00")}>{(value > 0 ? "-" + value : value == 0 ? value.ToString() : "+" + value)}</color>";
    }
}
