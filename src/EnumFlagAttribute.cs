/*
 * Inspector property attribute holding an optional enumName, which the parameterless constructor
 * leaves null.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute
{
    public string enumName;

    public EnumFlagAttribute() { }
    public EnumFlagAttribute(string name)
    {
        enumName = name;
    }
}
