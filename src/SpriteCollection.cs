/*
 * Looks up a sprite by its image id (a Resources path); without an id the prop's own icon is used.
 */
using UnityEngine;

public static class SpriteCollection
{
    public static Sprite Get(object imageId, PropConfig prop)
    {
        string id = imageId?.ToString();
        if (string.IsNullOrEmpty(id))
        {
            return prop?.Icon;
        }
        return ResourceMgr.LoadSprite(id);
    }
}
