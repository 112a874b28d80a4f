/*
 * Empty class: it holds no data and defines no behaviour.
 */
using UnityEngine;

public class CombineConfig
{

}
