/*
 * Moves this object and its children to another layer, and back to the layer recorded at Start.
 */
using UnityEngine;

public class TrapCtrlWatch : TrapCtrlBase
{
    int startLayer = 0;
    void Start()
    {
        startLayer = gameObject.layer;
    }
    public void ChangeLayer(int layer)
    {
        Utility.SetLayerWithChildren(gameObject, layer);
    }
    public void ReverseLayer()
    {
        Utility.SetLayerWithChildren(gameObject, startLayer);
    }
}
