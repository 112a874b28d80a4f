/*
 * Binds a language Dropdown to the saved language: Start shows the saved choice, and each later
 * pick saves it, reloads the text table and clears CharacterData's name lists.
 */
using System;
using Mgr;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = System.Object;

public class LocalizationLanague : MonoBehaviour
{
    public Dropdown Dropdown;

    private bool first;
    void Start()
    {
        Dropdown = GetComponent<Dropdown>();
        Dropdown.onValueChanged.AddListener((x =>
        {
            // Outside the Login scene, the change fired when Start sets Dropdown.value to a
            // different index is swallowed.
            if (!SceneManager.GetActiveScene().name.Equals("Login") && !first)
            {
                first = true;
                return;
            }

            // Saved before LoadConfigs because CurrentLanguage rereads ES3, so the reload picks
            // the new file.
            ES3.Save<int>("currentLanguage", x);
            LocalizationJsons.Instance.LoadConfigs();
            LocalizationJsons.Instance.CurrentLanguage =(Language)x;
            CharacterData.names = null;
            CharacterData.femalex = null;
            CharacterData.malex = null;
        }));


        Dropdown.value = (int) LocalizationJsons.Instance.CurrentLanguage;
        first = true;
        Dropdown.RefreshShownValue();
    }
}
