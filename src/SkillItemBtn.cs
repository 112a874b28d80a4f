/*
 * Reports presses and releases of one skill slot, Index, to AttackMenu. Pointer events on the
 * button report them directly. In Update, they come either from the left mouse button, when
 * useMouse is set, or from the key code. A completed click also calls SetFlag for the same index.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SkillItemBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public int Index;

    public bool isPress;
    public bool useMouse;
    public bool isEva;

    public KeyCode code;
    Button btn;
    // Start is called before the first frame update
    void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(() => { MonoSingleton<AttackMenu>.Instance.SetFlag(Index); });
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPress = true;
        MonoSingleton<AttackMenu>.Instance.OnButtonClick(Index, isPress);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPress = false;
        MonoSingleton<AttackMenu>.Instance.OnButtonClick(Index, isPress);
    }

    public void Update()
    {
        if (useMouse)
        {
            // In mouse mode, any left press or release counts, wherever the cursor is, not only
            // over this button.
            if (InputManager.GetMouseButtonDown(0))
            {
                isPress = true;
                MonoSingleton<AttackMenu>.Instance.OnButtonClick(Index, isPress);
            }
            else if (InputManager.GetMouseButtonUp(0))
            {
                isPress = false;
                MonoSingleton<AttackMenu>.Instance.OnButtonClick(Index, isPress);
            }
        }
        else
        {
            if (InputManager.GetKeyDown(code)) //UI键盘相关事件
            {
                isPress = true;
                MonoSingleton<AttackMenu>.Instance.OnButtonClick(Index, isPress);
                // For an evade button, the key press also forces the PlayMakerFSM on the object
                // tagged Player into the EVA state.
                if (isEva)
                {
                    GameObject.FindGameObjectWithTag("Player").GetComponent<PlayMakerFSM>()
                        .SetState(FSMState.EVA.ToString());
                }
            }
            else if (InputManager.GetKeyUp(code))
            {
                isPress = false;
                MonoSingleton<AttackMenu>.Instance.OnButtonClick(Index, isPress);
            }
        }
    }
}
