/*
 * Attached to a Button: each click opens the RandomStoreSystem UI with fixed arguments.
 */
using UnityEngine;
public class OpenBuffCards : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            FacadeMgr.uiMgr.OpenUI(SystemType.RandomStoreSystem, "OpenedHallowed", "N1", 13);
        });
    }
}
