/*
 * Self-removing unlock flash: each image fades out over one second and punch-scales, the
 * GameObject is destroyed when a fade finishes, and the UISE sound plays when it is set.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UnlockEffect : MonoBehaviour
{
    public List<RawImage> imgs;
    
    public string UISE;
    public void Start()
    {
        
        foreach (var img in imgs)
        {
            img.DOFade(0, 1).OnComplete(() => Destroy(gameObject));
            img.transform.DOPunchScale(Vector3.one, 0.5f);
            // Turning off raycasts keeps the fading images from blocking clicks on the UI beneath.
            img.raycastTarget= false;
        }
            
        if (!string.IsNullOrEmpty(UISE))
            SoundManager.Create2DAudio(UISE);
        
    }
}
