/*
 * Listed in the Add Component menu, yet it declares no members at all.
 */
using UnityEngine;

[AddComponentMenu("Enviro/Integration/VS Pro Integration")]
public class EnviroVegetationStudioPro : MonoBehaviour
{
  
}
