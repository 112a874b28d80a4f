/*
 * Asks for confirmation before storing the useEnglish flag in ES3; the static useEnglish property
 * reads it back, defaulting to false.
 */
using UnityEngine;

public class LocalizationPicker : MonoBehaviour
{
    public static bool useEnglish
    {
        get
        {
            return ES3.Load<bool>("useEnglish",false);
        }
    }
    public void ShowChinese()
    {
        FacadeMgr.uiMgr.ShowAlert(OpenType.TwoButton,() =>
        {
            // Saved only from the confirm callback; the null second callback leaves the flag
            // unchanged.
            ES3.Save<bool>("useEnglish", false);
        },null, MessageEnum.改变语音.ToString(),MessageEnum.下一次启动游戏将会变为中文.ToString(),MessageEnum.确定.ToString());
    }
    public void ShowEnglish()
    {
        FacadeMgr.uiMgr.ShowAlert(OpenType.Long, () =>
        {
            ES3.Save<bool>("useEnglish", true);
        }, null,"Language","Set the language to English for the next game launch.", "OK");
    }
}
