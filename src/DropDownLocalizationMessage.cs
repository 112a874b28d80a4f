/*
 * Relabels each option of the Dropdown on this object with the localized text for the message id
 * at the same index. It runs on Start and again on every language change, with the subscription
 * released when this object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
public class DropDownLocalizationMessage : MonoBehaviour
{
    public List<int> messageId;
    public Dropdown Dropdown;
    void Start()
    {
        Dropdown = GetComponent<Dropdown>();
        Refresh();
        MonoSingleton<LocalizationJsons>.Instance.OnLanguageChange.Subscribe((lang) =>
        {
            Refresh();
        }).AddTo(this);
    }
    void Refresh()
    {
        var options = GetComponent<Dropdown>().options;
        for (int i = 0; i < options.Count; i++)
        {
            // messageId needs at least as many entries as the dropdown has options, or the index
            // throws; any extra ids are ignored.
            options[i].text = Localization.Get(messageId[i]);
        }
        
        Dropdown.RefreshShownValue();
    }
}
