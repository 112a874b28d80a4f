/*
 * Sets the Text on this object to the localized message for messageId on Start and after every
 * language change, unsubscribing when the object is destroyed.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationMessage:MonoBehaviour
{
    public int messageId;
    void Start()
    {    
        MonoSingleton<LocalizationJsons>.Instance.OnLanguageChange.Subscribe((lang) =>
        {
            Refresh();
        }).AddTo(this);
        Refresh();
    }

    void Refresh()
    {
        GetComponent<Text>().text = Localization.Get(messageId);
    }
}
