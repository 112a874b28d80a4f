/*
 * Wraps a single CharacterCreateModule for a job together with a reactive total point pool. The
 * character id comes from the current clock ticks.
 */
using UniRx;
using UnityEngine;

public class CharacterCreateModuleMgr
{
    public ReactiveProperty<int> totalAP;
    private CharacterCreateModule character;
    private int characterNum;

    public CharacterCreateModuleMgr(int totalAP, GameTypes.JobType job)
    {
        character = new CharacterCreateModule(System.DateTime.Now.Ticks, job);
        this.totalAP = new ReactiveProperty<int>(totalAP);
    }

    public void ResetCharacterData(GameTypes.JobType job)
    {
        // Attributes restart from a new Attribtues, and the job template is then added through
        // that type's + operator, replacing earlier values. The module's currentJob is not
        // changed.
        character.characterData.battleInfo.att = new Attribtues();
        character.characterData.battleInfo.att += GameDataMgr.GetJobTemplate(job);
    }
   
    public CharacterCreateModule Characters
    {
        get { return character; }
    }
}
