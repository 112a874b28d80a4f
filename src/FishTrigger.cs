/*
 * Shows one shared action button while a SearchMan collider is inside this trigger, and hides it
 * when that collider leaves. On entry, any earlier button stored in
 * NormalSearchSystem.triggerButton is destroyed. A new button is then created, given localized
 * text, and wired to start fishing on the SearchMan that entered.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishTrigger : MonoBehaviour
{
    private bool canActive = false;
    public static Vector3 lastSeaHitPoint;

    public void OnTriggerEnter(Collider other)
    {
        SearchMan fishMan = other.GetComponent<SearchMan>();
        if (fishMan)
        {
            canActive = true;
            // The old button is destroyed before the new one is created, so only one exists at a
            // time. The new button is stored back in the same singleton field, which is the one
            // the exit handler hides.
            if (MonoSingleton<NormalSearchSystem>.Instance.triggerButton != null)
            {
                Destroy(MonoSingleton<NormalSearchSystem>.Instance.triggerButton.gameObject);
            }

            MonoSingleton<NormalSearchSystem>.Instance.triggerButton = ResourceMgr
                .CreateUIPrefab("TriggerButton", FacadeMgr.uiMgr.Canvas, false).GetComponent<Button>();
            MonoSingleton<NormalSearchSystem>.Instance.triggerButton.onClick.AddListener((delegate ()
            {
                fishMan.StartFishing();
            }));
            Utility.FindChild<Text>(MonoSingleton<NormalSearchSystem>.Instance.triggerButton.transform, "Text").text =
                Localization.Get(547);
            MonoSingleton<NormalSearchSystem>.Instance.triggerButton.gameObject.SetActive(true);
        }
        

    }

    private void OnTriggerExit(Collider other)
    {
        
        SearchMan fishMan = other.GetComponent<SearchMan>();
        if (fishMan)
        {
            canActive = false;
            if (MonoSingleton<NormalSearchSystem>.Instance.triggerButton != null)
            {
                MonoSingleton<NormalSearchSystem>.Instance.triggerButton.gameObject.SetActive(false);
            }
        }
    }
}
