/*
 * After delay seconds, shows a task alert; debug mode uses the raw title and message strings,
 * otherwise their localized ids.
 */
using UniRx;
using UnityEngine;
public class ShowEventMessage : MonoBehaviour
{
    public string title;
    public int titleId;
    public string message;
    public int messageId;
    public int duration;
    public float delay;
    // Use this for initialization
    void Start()
    {
        // AddTo ends the timer if this component is destroyed first.
        Observable.Timer(System.TimeSpan.FromSeconds(delay)).Subscribe(x =>
        {
            if (MonoSingleton<FacadeMgr>.Instance.Debug)
                FacadeMgr.uiMgr.ShowTaskAlert(title, message, duration);
            else
                FacadeMgr.uiMgr.ShowTaskAlert(Localization.Get(titleId), Localization.Get(messageId), duration);
        }).AddTo(this);
    }
}
