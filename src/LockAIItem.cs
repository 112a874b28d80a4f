/*
 * Toggle that shows and edits one lock trigger, chosen by index, in a character's data.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockAIItem : MonoBehaviour
{
    public int index;
    Toggle active;
    private CharacterData CharacterData;
    public void SetCharacterData(CharacterData player)
    {
        if (active == null)
        {
            active = GetComponent<Toggle>();
        }
        this.CharacterData = player;
        active.isOn = this.CharacterData.GetLockTrigger(index);
        // Removing listeners first means the toggle has only one handler, even when
        // SetCharacterData is called many times on the same item.
        active.onValueChanged.RemoveAllListeners();
        active.onValueChanged.AddListener((bool value) =>
        {
            this.CharacterData.SetLockTrigger(index, value);
        });
    }
}
