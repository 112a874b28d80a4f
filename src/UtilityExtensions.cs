/*
 * The extension forms of Utility's helpers that callers write on transforms, colliders, lists,
 * dictionaries, strings, layers and qualities (Utility is a component, so it cannot hold them).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class UtilityExtensions
{
    public static T FindChild<T>(this Transform parent, string name) where T : Component
    {
        return Utility.FindChild<T>(parent, name);
    }

    public static void CreateSelectArrowing(this Transform parent, string prefab = "SelectArrow")
    {
        Utility.CreateSelectArrowing(parent, prefab);
    }

    // Hands the buttons of the layout's children, in order, to action.
    public static void AddActionToGroupBtn(this Transform layout, Action<List<Button>> action)
    {
        var buttons = new List<Button>();
        foreach (Transform child in layout)
        {
            var button = child.GetComponent<Button>();
            if (button != null)
            {
                buttons.Add(button);
            }
        }
        action(buttons);
    }

    public static CharacterBattleCtrl GetCBC(this Collider collider)
    {
        return collider == null ? null : Utility.GetCBC(collider.gameObject);
    }

    public static void ResetCache(this List<GameObject> list)
    {
        Utility.ResetCache(list);
    }

    public static void ResetCacheDir<K>(this Dictionary<K, GameObject> objects)
    {
        if (objects == null)
        {
            return;
        }
        foreach (var go in objects.Values)
        {
            Utility.DestroyObjectOf(go);
        }
        objects.Clear();
    }

    public static bool IsLayerInLayerMask(this int layer, LayerMask mask)
    {
        return Utility.IsLayerInLayerMask(layer, mask);
    }

    public static int CTInt(this string text)
    {
        return Utility.CTInt(text);
    }

    public static string GetQualityLocalization(this GameTypes.QualityType quality)
    {
        return GameTypes.GetQualityLocalization(quality);
    }
}
