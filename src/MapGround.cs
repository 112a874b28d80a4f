/*
 * Shows the current map's ground texture, tiled by that map's configured imageScaler.
 */
using UnityEngine;
using MOBA;
using UnityEngine.UI;

public class MapGround:MonoBehaviour
{
    public RawImage img;
    void Start()
    {
        var config = ConfigInfo.GetMapConfig(FacadeMgr.gameData.currentMapRootName.Value);
        img.texture = ResourceMgr.Load<Texture>("Sprites/GroundTiles/"+FacadeMgr.gameData.currentMapRootName.Value);
        // Setting the UV width and height to imageScaler stretches the UV range across the image,
        // so a value of 3 covers three texture spans per axis.
        img.uvRect = new Rect(0, 0, config.imageScaler, config.imageScaler);
    }
} 
