/*
 * Shows a character's five-part rating on a radar chart with letter grades. It reacts to the
 * team-selection, team-opening and prop-change commands. The character is taken from the first
 * message argument, or the last one seen is kept. Its computed attributes are combined into five
 * weighted scores. Each score is divided by the matching divs entry to get a fraction, graded by
 * GetRank and passed to the radar.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRaderValue : MonoBehaviour
{
    [SerializeField]
    private Text[] _texts;
    [SerializeField]
    private Radar _radar;
    public CharacterData data;

    void Awake()
    {
        FacadeMgr.AddMessage(Commands.TeamItemSelected, this, new DoSomething(OnTeamSelecting));
        FacadeMgr.AddMessage(Commands.OnTeamOpening, this, new DoSomething(OnTeamSelecting));
        FacadeMgr.AddMessage(Commands.ChangePropInfo, this, new DoSomething(OnTeamSelecting));
    }

    void OnDestroy()
    {
        FacadeMgr.RemoveMessage(Commands.TeamItemSelected, this);
        FacadeMgr.RemoveMessage(Commands.OnTeamOpening, this);
        FacadeMgr.RemoveMessage(Commands.ChangePropInfo, this);
    }

    /// <summary>
    /// Divisors that map each raw score to roughly 0..1. For example, a first score of 4000 / 8000
    /// gives 0.5.
    /// </summary>
    public float[] divs = new float[] { 8000, 4000, 1500, 1500, 1500 };
    /// <summary>
    /// Steps of 0.2: values up to 0.2 give F, up to 0.4 D, up to 0.6 C, up to 0.8 B and up to 1 A;
    /// anything above 1 gives S. So 0.5 gives C and 1.3 gives S. Negative values give F.
    /// </summary>
    public string GetRank(double value)
    {
        string result = "F";
        if (value <= 0.2f)
        {
            result = "F";
        }
        else if (value <= 0.4f)
        {
            result = "D";
        }
        else if (value <= 0.6f)
        {
            result = "C";
        }
        else if (value <= 0.8f)
        {
            result = "B";
        }
        else if (value <= 1f)
        {
            result = "A";
        }
        else
        {
            result = "S";
        }
        return result;
    }
    void OnTeamSelecting(object[] parms)
    {
        // Messages without a CharacterData argument recompute for the previously stored character.
        // If none has been stored yet, the method returns.
        if (parms.Length != 0)
        {
            if (parms[0] is CharacterData)
            {
                data = parms[0] as CharacterData;
            }
        }
        if (data == null)
        {
            return;
        }

        double vit;
        double atkScale;
        double magScale;
        double resScale;
        double rateScale;

        Attribtues result = new AttributeMgr(data).GetAttributes();
        rateScale = result.APR * 200 + result.APAcc * 1.5 + result.MAXAP + result.MAXAPPer * 1000 + result.APRPer * 100 + result.RST ;


        // SPD and MOV are counted relative to baselines of 1.5 and 4, so values below those lower
        // the score. ADV is added twice, at weights 2 and 5.
        var s = (result.HpAcc * 1.2 + result.MAXHP
            + result.RDMAcc * 1.2 + result.RSTAcc * 1.2 + result.RDM + result.RST
            + result.DAMD * 4 + result.ADV * 2 + result.ADVAcc * 1.3
            + result.HEAL * 66 + (result.SPD - 1.5) * 200 + (result.MOV - 4) * 200
             + result.SPDPer * 100 + result.MOVPer * 100 + result.ADV * 5);
        vit = s;

        // Crit multiplier counts only above 1, and speed only above 1.4.
        atkScale = result.ATKAcc * 2 + result.ATK + result.CRI * 50 + (result.CRIM - 1) * 15 + (result.SPD - 1.4) * 100;
        magScale = result.MAGAcc * 2 + result.MAG + result.CRI * 50 + (result.CRIM - 1) * 15 + (result.SPD - 1.4) * 100;
        // Characters with the 牧师 job get a flat 200 added to this score.
        resScale = (result.CURE - 1) * 100 + result.MAG * 1.2 + (data.battleInfo.job==GameTypes.JobType.牧师?200:0);
        float vitPercent = (float)vit / divs[0];
        float atkPercent = (float)atkScale / divs[1];
        float magPercent = (float)magScale / divs[2];
        float resPercent = (float)rateScale / divs[3];
        float ratePercent = (float)resScale / divs[4];

        _texts[0].text = string.Format(Localization.Get(90555), GetRank(vitPercent));
        _texts[1].text = string.Format(Localization.Get(90556), GetRank(atkPercent));
        _texts[2].text = string.Format(Localization.Get(90557), GetRank(magPercent));
        _texts[3].text = string.Format(Localization.Get(90558), GetRank(resPercent));
        _texts[4].text = string.Format(Localization.Get(90559), GetRank(ratePercent));

        // Radar axes 0 to 4 take the fractions in the same order as the five text labels.
        _radar.UpdateValue(0, vitPercent);
        _radar.UpdateValue(1, atkPercent);
        _radar.UpdateValue(2, magPercent);
        _radar.UpdateValue(3, resPercent);
        _radar.UpdateValue(4, ratePercent);
    }
}
