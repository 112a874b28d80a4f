/*
 * Accepts hits through IBeHit and ignores any data passed to BeHit.
 */
using UnityEngine;

public class BeHitObj : MonoBehaviour,IBeHit
{
    public void   BeHit(params object[] datas)
    {
       
    }
}
