/*
 * Lets a key press click the Button on the same object: when InputManager reports KeyCode pressed,
 * onClick runs only if the button exists and is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
public class ButtonTrigger : MonoBehaviour
{
    Button btn;
    public KeyCode KeyCode;

    void Awake()
    {
        btn = GetComponent<Button>();
    }
    void Update()
    {
        if (InputManager.GetKeyDown(KeyCode))
        {
            if (btn == null)
            {
                return;
            }
            if (btn.interactable)
            {
                btn.onClick?.Invoke();
            }       
        }
    }
}
