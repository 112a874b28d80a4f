/*
 * Hides one entry of an Outlinable, picked by the index field, by setting its IsVisible to false.
 */
using EPOOutline;
using UnityEngine;
internal class HideOutline : MonoBehaviour
{
    public int index;
    public void HideOutlineFuc(Outlinable outlinable)
    {
        outlinable[index].IsVisible = false;
    }
}
