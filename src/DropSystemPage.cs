/*
 * A system page that holds an item prefab and a layout; its Start and Refresh do no work.
 */
using Boo.Proto;
using UnityEngine;
using UnityEngine.UI;

public class DropSystemPage : SystemPage
{
    public GameObject itemPre;
    public Transform layout;
    // Use this for initialization
    void Start()
    {
    }

    public override void Refresh()
    {

    }
}
