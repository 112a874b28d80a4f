/*
 * Hands its object to whoever waits for a button of its kind: ActiveMessage broadcasts the command
 * of buttonRegistertype with the GameObject as the first argument (RestartGameMgr listens).
 */
using UnityEngine;

public class ButtonRegister : MonoBehaviour
{
    public enum ButtonRegisterType
    {
        RestartBtn,
        StartBattleBtn,
        RestartAlert,
    }

    public ButtonRegisterType buttonRegistertype;

    public void ActiveMessage()
    {
        switch (buttonRegistertype)
        {
            case ButtonRegisterType.RestartBtn:
                FacadeMgr.BoardMessage(Commands.OnRestartBtn, this, gameObject);
                break;
            case ButtonRegisterType.StartBattleBtn:
                FacadeMgr.BoardMessage(Commands.OnStartBttleBtn, this, gameObject);
                break;
            case ButtonRegisterType.RestartAlert:
                FacadeMgr.BoardMessage(Commands.OnRestartAlert, this, gameObject);
                break;
        }
    }
}
