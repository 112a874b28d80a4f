/*
 * One character slot of the status panel: SetCharacterData shows the character's face and level,
 * or empties the slot for null.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterViewItem : MonoBehaviour
{
    public Image face;
    public Text lv;

    public void SetCharacterData(CharacterData data)
    {
        if (face != null)
        {
            face.sprite = data?.GetFaceIcon();
            face.enabled = data != null;
        }
        if (lv != null)
        {
            lv.text = data == null ? "" : data.battleInfo.level.ToString();
        }
    }
}
