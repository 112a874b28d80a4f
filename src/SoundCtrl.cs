/*
 * Sound helpers for event calls. CreateSound passes a path to SoundManager. CreateObject spawns a
 * GameObject under this transform and, if it has an AudioSource, destroys it once its clip's
 * length has passed. Other object types are ignored, and spawned objects without an AudioSource
 * stay.
 */
using UnityEngine;

public class SoundCtrl : MonoBehaviour
{
    public void CreateSound(string soundpath)
    {
        SoundManager.CreateSound(soundpath);
    }

    public void CreateObject(UnityEngine.Object obj)
    {
        if (obj is GameObject)
        {
            var gobj = ResourceMgr.CreateObj(obj as GameObject, transform);
            var ass = gobj.GetComponent<AudioSource>();
            if (ass != null)
            {
                GameObject.Destroy(gobj, ass.clip.length);
            }
        }
    }
}
