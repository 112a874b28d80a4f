/*
 * Offers an exit button while a SearchMan is inside the trigger. Entering replaces the search
 * system's trigger button with a new one labelled from localization. Its click opens a two-button
 * alert wired to WaitFinish. Leaving hides that button without destroying it.
 */
using Lorsario.Scripts.OtherSystem;
using UnityEngine;
using UnityEngine.UI;

public class ExitTrigger : MonoBehaviour
{
  private bool canActive;

  public void OnTriggerEnter (Collider other)
  {
    if (other.GetComponent<SearchMan> ()) {
      canActive = true;

      // The shared search system holds only one trigger button, so any older one is destroyed
      // before the new one is created.
      if (MonoSingleton<NormalSearchSystem>.Instance.triggerButton != null)
        Destroy (MonoSingleton<NormalSearchSystem>.Instance.triggerButton.gameObject);
      MonoSingleton<NormalSearchSystem>.Instance.triggerButton = ResourceMgr.CreateUIPrefab ("TriggerButton", FacadeMgr.uiMgr.Canvas).GetComponent<Button> ();
      MonoSingleton<NormalSearchSystem>.Instance.triggerButton.onClick.AddListener (() => {
        FacadeMgr.uiMgr.ShowAlert (OpenType.TwoButton, () => {
          MonoSingleton<NormalSearchSystem>.Instance.WaitFinish (); }, null, Localization.Get (200096), Localization.Get (90058), Localization.Get (401252), Localization.Get (200297));     
      }
      );
      // The label is set on the child named Text after the click handler is attached, then the
      // button is shown.
      Utility.FindChild<Text> (MonoSingleton<NormalSearchSystem>.Instance.triggerButton.transform, "Text").text = Localization.Get (401248);
      MonoSingleton<NormalSearchSystem>.Instance.triggerButton.gameObject.SetActive (true);
    }
  }

  private void OnTriggerExit (Collider other)
  {
    if (other.GetComponent<SearchMan> ()) {
      canActive = false;
      if (MonoSingleton<NormalSearchSystem>.Instance.triggerButton != null)
        MonoSingleton<NormalSearchSystem>.Instance.triggerButton.gameObject.SetActive (false);
    }
  }
}
