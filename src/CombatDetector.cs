/*
 * Tracks tagged characters whose root objects are inside this trigger. On entry it switches the
 * shared music manager to combat music, and once the list is empty it goes back to normal music.
 */
using System.Collections.Generic;
using UnityEngine;

public class CombatDetector : MonoBehaviour
{

    public List<GameObject> enemies;

    
    private void Awake()
    {
        enemies = new List<GameObject>();
    }

     private void OnTriggerEnter(Collider collision)
    {
       
        var root = collision.transform.root;

        if (root.tag == "Player" || root.tag == "Animal" || root.tag == "Enemy" || root.tag == "Creature") {
            if (MusicManager.Instance != null)
            {
                // Skips the detector's own root, so the character carrying this trigger does not
                // count itself.
                if (transform.root != root.transform)
                {
                    Debug.Log("[CombatDetector] Enemy detected.");
                    MusicManager.Instance.StartStopCombatMusic(true);
                    // Each entering collider adds its root once, so a root with two colliders is
                    // listed twice and needs two exits to clear.
                    enemies.Add(root.gameObject);
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        var root = other.transform.root;

        for (int i = 0; i < enemies.Count; i++) {
            if (enemies[i] == root.gameObject) {
                enemies.RemoveAt(i);
                break;
            }
        }

        // Runs on any exit, but music changes only when the manager reports combat.
        if (enemies.Count == 0)
        {
            if (MusicManager.Instance != null)
            {

                if (MusicManager.Instance.isInCombat)
                {
                    Debug.Log("[CombatDetector] Enemies left range, resuming normal music.");
                    MusicManager.Instance.StartStopCombatMusic(false);
                }
                
            }
        }
    }
}
