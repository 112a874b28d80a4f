/*
 * Manages the search-mode skill button bar. It shows or hides the bar through the animator's Hide
 * flag, toggles which skill buttons are visible, and forwards button presses to the search
 * system's player. Visibility is refreshed whenever the bar is activated and whenever an
 * EventChanged or ResetAllSearchButton message arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class SearchButtonMgr : MonoSingleton<SearchButtonMgr>
{
    protected override void Initialize()
    {
        mgr = MonoSingleton<NormalSearchSystem>.Instance;
        ani = GetComponent<Animator>();
        FacadeMgr.AddMessageWhenSceneRemove(Commands.EventChanged, this, OnEventChange);
        FacadeMgr.AddMessageWhenSceneRemove(Commands.ResetAllSearchButton, this, OnEventChange);
    }

    void OnEventChange(params object[] parms)
    {
        ResetAllSkillState();
    }

    private void ResetAllSkillState()
    {
        // When DebugSkills is on, the buttons keep whatever state they already have.
        if (MonoSingleton<FacadeMgr>.Instance.DebugSkills)
        {
            return;
        }

        // The excuteSkill button appears only once the named game event exists, and the fishSkill
        // button only while the player owns at least one of the prop with id "1428".
        excuteSkill.SetActive(FacadeMgr.gameData.GetEvent(MessageEnum.获得钻石星辰手套.ToString()) != null);
        fishSkill.SetActive(FacadeMgr.gameData.GetPropAmount("1428") >= 1);
    }

    private NormalSearchSystem mgr;
    public Animator ani;
    private static readonly int Hide = Animator.StringToHash("Hide");
    public GameObject photonSkill;
    public GameObject excuteSkill;
    public GameObject fishSkill;

    public void Active(bool active)
    {
        // The animator's Hide bool is the inverse of active.
        ani.SetBool(Hide, !active);
        ResetAllSkillState();
    }

    public void DoButtonFuc(int index)
    {
        // Index 0 casts a photon, 1 starts fishing and 2 excavates. Index 3 and any other value do
        // nothing.
        switch (index)
        {
            case 0:
                mgr.player.CastPhoton();
                break;
            case 1:
                mgr.player.StartFishing();
                break;
            case 2:
                mgr.player.Excavate();
                break;
            case 3:
                break;
        }
    }
}
