/*
 * Exposes a serialized list of materials, assigned in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class InitMaterials : MonoBehaviour
{
    public List<Material> materials;

}
