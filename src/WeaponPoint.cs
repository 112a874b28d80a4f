/*
 * On Awake, finds the Hand_R child and parents a new Prefabs/WeaponPoint instance under it,
 * keeping the prefab's local offsets.
 */
using UnityEngine;

public class WeaponPoint : MonoBehaviour
{
    public Transform point;
   
    void Awake()
    {
        point = Utility.FindChild<Transform>(transform, "Hand_R");
        ResourceMgr.CreateObj("Prefabs/WeaponPoint").transform.SetParent(point, false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
