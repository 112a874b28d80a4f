/*
 * Ties child toggles to per-team bind flags. A toggle's position is an on-fight slot index; its
 * state is read from and written to game data under teamid. Its graphic takes the job colour of
 * the character in that slot, or grey when empty. CharacterOnFightReplace rereads every flag and
 * colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamBindTrigger : MonoBehaviour
{

    public Toggle[] bindTrigger;

    public int teamid;
    public void Awake()
    {
        bindTrigger = GetComponentsInChildren<Toggle>();
        for (int i = 0; i < bindTrigger.Length; i++)
        {
            // Copied per iteration so each listener writes its own slot's flag.
            int index = i;
            var btoggle = bindTrigger[i];
            // isOn is set before the listener is added, so loading the stored value does not write
            // it back.
            btoggle.isOn = FacadeMgr.gameData.GetBindTeamData(teamid, index);
            GetColor(index, btoggle);
            btoggle.onValueChanged.AddListener(bind =>
            {
                FacadeMgr.gameData.SetBindTeamData(teamid, index, bind);
                GetColor(index, btoggle);
            });
        }
        FacadeMgr.AddMessage(Commands.CharacterOnFightReplace, this, OnRefresh);
    }
    void OnRefresh(object[] parms)
    {
        for (int i = 0; i < bindTrigger.Length; i++)
        {
            var t = bindTrigger[i];
            int index = i;
            // If the value changes, assigning isOn fires the listener, which writes the same value
            // back and recolours.
            bindTrigger[i].isOn = FacadeMgr.gameData.GetBindTeamData(teamid, i);
            GetColor(index, t);
        }
    }

    static void GetColor(int index, Toggle toggle)
    {
        var ondata = FacadeMgr.gameData.GetOnfightByIndex(index);
        toggle.graphic.color = ondata != null ? ondata.GetJobColor() : Color.gray;
    }

    void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.CharacterOnFightReplace, this);
    }

}
