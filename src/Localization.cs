/*
 * Looks up a localized string by numeric id in LocalizationJsons.
 */
using UnityEngine;

public class Localization : MonoBehaviour
{

    public static string Get(int id)
    {
        return LocalizationJsons.Instance.GetConfig(id);
    }
}
