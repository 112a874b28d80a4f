/*
 * Formats the count from GetCurrentCardNpcSepicalCardLeft into localized string 561 and shows it
 * once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LimitCardLeft : MonoBehaviour
{
    public Text value;

    public void Start()
    {
        int a = FacadeMgr.gameData.GetCurrentCardNpcSepicalCardLeft();
        string text = string.Format(Localization.Get(561), a);
        value.text = text;
    }
}
