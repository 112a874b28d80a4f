/*
 * Plays the serialized clip through AudioManager's shared instance on every click of the required
 * Button.
 */
using PonyTriad.Audio;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class ButtonSoundEffect : MonoBehaviour
{
    [SerializeField]
    private AudioClip source;

    private void Start()
    {
        //点击按钮播放声音
        this.GetComponent<Button>().onClick.AddListener(PlayButtonSound);
    }

    private void PlayButtonSound()
    {
        AudioManager.Instance.PlaySound(this.source);
    }
}
