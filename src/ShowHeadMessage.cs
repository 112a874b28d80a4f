/*
 * Shows a localized dialog over an entering object on hitLayer, lasting one second per 15
 * characters with a minimum of one second: 45 characters give 3 seconds.
 */
using UnityEngine;

public class ShowHeadMessage : MonoBehaviour
{
	public int messageId;

	public LayerMask hitLayer;
	private void OnTriggerEnter(Collider other)
	{
		if (Utility.IsLayerInLayerMask(other.gameObject.layer, hitLayer) )
		{
			var str = Localization.Get(messageId);
			FacadeMgr.uiMgr.ShowDialog(other.transform, str, Mathf.Max(1, str.Length/15f));
		}
	}
}
