/*
 * The key-binding button of an options entry. Clicking it asks GameOptions to wait for a key for
 * this entry (found by this object's name). allowedKeys limits the keys it takes (empty: any);
 * sharedKeys may also be bound elsewhere. SetEnabled turns the button and its key text on or off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class InputKeySet : MonoBehaviour
{
    public Text shownKey;
    public Text description;
    public KeyCode[] allowedKeys;
    public KeyCode[] sharedKeys;

    Button button;

    void Awake()
    {
        button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(() => GameOptions.Instance?.SetAwaitingInputKey(gameObject.name, gameObject));
        }
    }

    public bool isKeyAllowed(KeyCode key)
    {
        return allowedKeys == null || allowedKeys.Length == 0 || Array.IndexOf(allowedKeys, key) >= 0;
    }

    public bool isKeyShared(KeyCode key)
    {
        return sharedKeys != null && Array.IndexOf(sharedKeys, key) >= 0;
    }

    public void SetEnabled(bool isEnabled)
    {
        if (button != null) button.interactable = isEnabled;
        if (shownKey != null) shownKey.enabled = isEnabled;
    }
}
