/*
 * Stand-in for the Pony Triad card-duel asset (outside code, built into the game's assembly as
 * asset scripts are); holds only what src calls.
 *
 * The card screens' sound player: one shared object with an audio source that plays the clips it
 * is given. Playing itself is the audio system's part.
 */
using UnityEngine;

namespace PonyTriad.Audio
{
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager instance;
        private AudioSource source;

        public static AudioManager Instance
        {
            get
            {
                if (instance == null)
                {
                    var go = new GameObject("AudioManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<AudioManager>();
                    instance.source = go.AddComponent<AudioSource>();
                }
                return instance;
            }
        }

        public void PlaySound(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }
            source.clip = clip;
            source.Play();
        }
    }
}
