/*
 * Watches stamina and drives a low-stamina warning, a tinted image and the battle special state.
 * All of these are switched off once the event MessageEnum.黑暗袭来 has been processed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
public class StimaEvent : MonoBehaviour
{
    public GameObject warning;
    public Image img;

    public GameObject WarningText;
    // Start is called before the first frame update
    void Start()
    {
        FacadeMgr.gameData.stima.Subscribe(value =>
        {
           OnStimaEvent(value);
        }).AddTo(this);

        // Moved to the canvas root as the first sibling, so it renders behind the other UI.
        WarningText.transform.SetParent(FacadeMgr.uiMgr.Canvas,false);
        WarningText.transform.SetAsFirstSibling();
    }

    void OnStimaEvent(int value)
    {
        // The early return also leaves BattleSpeicalState and the image colour unchanged.
        if (CantDoDark())
        {
            warning.SetActive(false);
            WarningText.SetActive(false);
            return;
        }

        warning.SetActive(value <= 2);
        WarningText.SetActive(value <= 2);

        if (value <= 5 && value >= 1)
        {
            FacadeMgr.uiMgr.ShowPopMessage( Localization.Get( 90544));
        }
        FacadeMgr.gameData.BattleSpeicalState = value > 0 ? 0 : 1;
        // Runs from red at 0 to orange at 5; for example, 3 gives t = 0.6. Lerp clamps t, so
        // values above 5 stay orange.
        img.color = Color.Lerp(Color.red, new Color(1, 0.68f, 0), value / 5.0f);
    }
    
    public static bool CantDoDark()
    {
        var dark = FacadeMgr.gameData.GetEvent(MessageEnum.黑暗袭来.ToString());
        return dark != null && dark.processedType == EventProcessingType.Processed;
    }
}
