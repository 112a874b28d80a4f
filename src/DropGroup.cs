/*
 * A named sub-group of drop entries, with a weight used to choose among sub-groups and a mode for
 * how its entries drop.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropGroup
{
    public string groupName;
    public List<OneDropConfig> dropList;
    public float rate;
    public DropType pickMode;
    public bool editorshow;
    public DropGroup()
    {
        dropList = new List<OneDropConfig>();
    }
    public enum DropType
    {
        DropAll,
        DropOne,
    }
}
