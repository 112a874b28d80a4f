/*
 * Clicking the Button on this object clears the Pause queue and restores the normal time scale of
 * 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetTimeScaler : MonoBehaviour {

    Button btn;
	void Awake()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            Pause.ClearQueue();
            Time.timeScale = 1;
        });
    }

}
