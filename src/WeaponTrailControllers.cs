/*
 * Switches weapon trail effects under this object, by name or all at once. FindTrails, also on the
 * component's context menu, collects every XWeaponTrail below, inactive ones included. Awake
 * indexes the trails by GameObject name and, unless initOpen is set, deactivates them all.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeaponTrailControllers : MonoBehaviour
{

    [ContextMenu("FindTrails")]
    public void FindTrails()
    {
        trails = new List<XftWeapon.XWeaponTrail>();
        GetComponentsInChildren<XftWeapon.XWeaponTrail>(true).ToList().ForEach(x => {
            trails.Add(x);
        });
        if (!initOpen)
        {
            CloseAllTrails();
        }

    }

    public List<XftWeapon.XWeaponTrail> trails;
    public bool initOpen;
    Dictionary<string, XftWeapon.XWeaponTrail> weapons;
    
    private void Awake()
    {
        FindTrails();
        weapons = new Dictionary<string, XftWeapon.XWeaponTrail>();

        trails.ForEach(x =>
        {
            // On duplicate names the first trail found keeps the key; later ones are reachable
            // only through trails or the all-at-once methods.
            if (!weapons.ContainsKey(x.name))
            {
                weapons.Add(x.name, x);
            }
        });
        if (!initOpen)
        {
            CloseAllTrails();
        }
    }
    /// <summary>
    /// An unknown name throws KeyNotFoundException. The lookup is built only in Awake, so trails
    /// found by a later FindTrails call are not in it.
    /// </summary>
    public XftWeapon.XWeaponTrail GetTrailByName(string name)
    {
        return weapons[name];
    }
    public void CloseTrail(string name)
    {
        GetTrailByName(name).Deactivate();
    }
    public void OpenTrail(string name)
    {
        GetTrailByName(name).Activate();
    }
    public void CloseAllTrails()
    {
        foreach (var item in trails)
        {
            item.Deactivate();
        }
    }
    public void OpenAllTrails()
    {
        foreach (var item in trails)
        {
            item.Activate();
        }
    }
}
