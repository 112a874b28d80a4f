/*
 * Plays named UI sounds through SoundManager.RoCoUISE on button click, pointer enter and each
 * enable. Each sound is wired up only when its name is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;

public class UIPlaySound : MonoBehaviour
{
    public string OnEnterAudio;

    public string OnClickAudio;

    public string OnEnableAudio;

	public void Awake()
    {
        // Names are checked once in Awake. A sound left empty here is never wired, though the
        // handlers read the field when they fire, so later changes to a name that was set do take
        // effect.
        if (!string.IsNullOrEmpty(OnClickAudio))
        {
            // Click sound needs a Button on the same object. AddTo ends the subscription together
            // with this component.
            Button btn = GetComponent<Button>();
            if (btn != null) btn.OnClickAsObservable().Subscribe(X => { SoundManager.RoCoUISE(OnClickAudio); }).AddTo(this);
        }
        if (!string.IsNullOrEmpty(OnEnterAudio))
        {
            EventListener.Get(this.gameObject).onEnter += (p) => { SoundManager.RoCoUISE(OnEnterAudio); };
        }
    }
 
    public void OnEnable()
    {
        if (!string.IsNullOrEmpty(OnEnableAudio))
        {
            SoundManager.RoCoUISE(OnEnableAudio);
        }
    }

}
