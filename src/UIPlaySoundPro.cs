/*
 * Holds only an inspector-visible hover sound name; nothing in this file reads it.
 */
using UnityEngine;

public class UIPlaySoundPro : MonoBehaviour
{
    [Header("自定义悬浮点击/音效")]
    public string OnEnterAudio;
}
