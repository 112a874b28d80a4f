/*
 * Holds the UI controls and string values for one settings entry. The entry is applied by invoking
 * an inspector-wired UnityEvent that receives the item itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A concrete serializable subclass of UnityEvent&lt;OptionItem&gt;, so the callback can be
/// assigned in the inspector.
/// </summary>
[System.Serializable]
public class OptionCallback : UnityEvent<OptionItem>
{
}

[System.Serializable]
public class OptionItem : MonoBehaviour
{

    [SerializeField]
    public OptionType type1;

    [Tooltip("Float range.")]
    [SerializeField]
    public Slider slider1;

    [Tooltip("True or False.")]
    [SerializeField]
    public Toggle toggle1;

    [SerializeField]
    public Dropdown dropdown1;

    [SerializeField]
    public InputField inputfield1;

    [SerializeField]
    public InputKeySet inputKeyButton1;

    public OptionCallback callBack;

    public string currentValue;
    public string defaultValue;

    public bool usesQuality;

    public bool RequiresRestart = false;

    public bool ReApplyOnSceneChange = false;

    [SerializeField]
    public TMP_Text textMeshPro1;

    [HideInInspector]
    public Text text1;



    public string UltraValue = "Ultra";
    public string HighValue = "High";
    public string NormalValue = "Normal";
    public string LowValue = "Low";


    public bool ApplyOnStart = true;


    public void ApplyOption()
    {

        if (callBack != null)
        {

            // Only persistent, inspector-assigned listeners are counted, so with none of them the
            // event is not invoked, even if listeners were added at runtime.
            if (callBack.GetPersistentEventCount() == 0)
            {
                
                // Items named Monitor, RefreshRate or ScreenRes return silently. Others log only
                // when GameOptions debugging is on, which needs GameOptions.Instance to exist.
                if (gameObject.name != "Monitor" && gameObject.name != "RefreshRate" && gameObject.name != "ScreenRes") {
                    if (GameOptions.Instance.EnableDebugging) {
                        Debug.Log("[OptionItem] Error: Could not get callback for " + gameObject.name + ", you probably need to uncomment the 3rd parties asset code. See documentation.");
                    }

                }
                return;

            }
            else
            {
                // Only the first persistent listener's method name is checked, but Invoke then
                // calls every listener.
                if (callBack.GetPersistentMethodName(0) == "")
                {
                    if (gameObject.name != "Monitor" && gameObject.name != "RefreshRate" && gameObject.name != "ScreenRes")
                    {
                        if (GameOptions.Instance.EnableDebugging)
                        {
                            Debug.Log("[OptionItem] Error: Could not get callback for " + gameObject.name + ", you probably need to uncomment the 3rd parties asset code. See documentation.");
                        }
                    }

                    return;
                }
                else
                {
                    if (callBack.GetPersistentMethodName(0) != "")
                    {
                        callBack.Invoke(this);
                    }
                }
            }
        }

    }

}
