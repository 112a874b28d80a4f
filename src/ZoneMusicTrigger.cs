/*
 * Asks the music manager for this trigger's zone music when a Player-tagged root enters;
 * re-entering the current zone or entering during combat changes nothing.
 */
using UnityEngine;

public class ZoneMusicTrigger : MonoBehaviour
{

    public MusicZoneType zoneType1;

    
    private void OnTriggerEnter(Collider collision)
    {
       
        if (collision.transform.root.tag == "Player")
        {
            if (MusicManager.Instance != null)
            {
                Debug.Log("[ZoneTriggerMusic] Player entered zone trigger, playing new music.");
                MusicManager.Instance.StartRandomZoneMusic(zoneType1, false);
            }      
            
        }
    }
    
}
