/*
 * Copies copyText to the system clipboard when this object's Button is clicked, then pops up a
 * localized message filled with that text.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
public class CopyToClip : MonoBehaviour
{
    public string copyText;
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().OnClickAsObservable().Subscribe(x => CopyText()).AddTo(this);
    }
    public void CopyText()
    {
        GUIUtility.systemCopyBuffer = copyText;
        FacadeMgr.uiMgr.ShowPopMessage(string.Format(Localization.Get(90352), copyText));
    }
}
