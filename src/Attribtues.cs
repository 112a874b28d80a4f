/*
 * Holds a set of stats as public double fields: base values, Per values, Acc values, elements and
 * status entries. The +, - and * operators build a new instance field by field, so combining or
 * scaling never changes the operands. The reflection helpers read and write fields by name. Most
 * of them walk GameTypes.AttributeFields, while GetFamoularData walks the type's public fields
 * directly.
 */
using HutongGames.PlayMaker;
using System.Reflection;

public class Attribtues
{
    /// <summary>
    /// Field names are looked up as strings in GetValue, ChangeValue and AddValue and are passed by
    /// name to Utility.GetPropIncreaseValue, so renaming a field changes those lookups.
    /// </summary>
    public double MAXAP;
    public double MAXAPPer;
    public double APR;
    public double APRPer;
    public double MAXHP;
    public double MAXHPPer;
    public double ATK;

    public double ATKPer;
    public double MAG;
    public double MAGPer;
    public double HIT;
    public double HITPer;
    public double RDM;
    public double RDMPer;
    public double RST;
    public double RSTPer;
    public double ADV;
    public double ADVPer;
    public double SPD;
    public double SPDPer;
    public double MOV;
    public double MOVPer;
    public double CRI;
    public double CRIPer;
    public double MAS;
    public double MASPer;
    /// <summary>
    /// SPR has no Per counterpart, unlike the stats before it.
    /// </summary>
    public double SPR;

    public double HAT;
    public double HATPer;
    public double CRIM;
    public double Wind;
    public double Fire;
    public double Lighting;
    public double Ground;
    public double Water;
    public double Holy;
    public double Dark;
    public double Time;
    public double HpAcc;
    public double APAcc;
    public double ATKAcc;
    public double MAGAcc;
    public double HITAcc;
    public double RDMAcc;
    public double RSTAcc;
    public double ADVAcc;
    public double SPDAcc;
    public double APRAcc;
    public double POISON;
    public double PARALYSIS;
    public double FREEZE;
    public double STONE;
    public double SILENCE;
    public double FRAILTY;
    public double DEATH;
    public double BLEED;
    public double HEAL;
    public double CURE;
    public double DAMD;

    /// <summary>
    /// The parameters list the base, element, Acc and status values first and every Per value last,
    /// after dAMD, so the argument order does not follow the field order.
    /// </summary>
    public Attribtues(double mAXAP, double aPR, double mAXHP, double aTK, double mAG, double hIT, double rDM, double rST, double aDV, double sPD, double mOV, double cRI, double mAS, double sPR, double hAT, double cRIM, double wind, double fire, double lighting, double ground, double water, double holy, double dark, double time, double hpAcc, double aPAcc, double aTKAcc, double mAGAcc, double hITAcc, double rDMAcc, double rSTAcc, double aDVAcc, double sPDAcc, double aPRAcc, double pOISON, double pARALYSIS, double fREEZE, double sTONE, double sILENCE, double fRAILTY, double dEATH, double bLEED, double hEAL, double cURE, double dAMD, double mAXAPPer, double aPRPer, double mAXHPPer, double aTKPer, double mAGPer, double hITPer, double rDMPer, double rSTPer, double aDVPer, double sPDPer, double mOVPer, double cRIPer, double mASPer, double hATPer)
    {
        MAXAP = mAXAP;
        APR = aPR;
        MAXHP = mAXHP;
        ATK = aTK;
        MAG = mAG;
        HIT = hIT;
        RDM = rDM;
        RST = rST;
        ADV = aDV;
        SPD = sPD;
        MOV = mOV;
        CRI = cRI;
        MAS = mAS;
        SPR = sPR;
        HAT = hAT;
        CRIM = cRIM;
        Wind = wind;
        Fire = fire;
        Lighting = lighting;
        Ground = ground;
        Water = water;
        Holy = holy;
        Dark = dark;
        Time = time;
        HpAcc = hpAcc;
        APAcc = aPAcc;
        ATKAcc = aTKAcc;
        MAGAcc = mAGAcc;
        HITAcc = hITAcc;
        RDMAcc = rDMAcc;
        RSTAcc = rSTAcc;
        ADVAcc = aDVAcc;
        SPDAcc = sPDAcc;
        APRAcc = aPRAcc;
        POISON = pOISON;
        PARALYSIS = pARALYSIS;
        FREEZE = fREEZE;
        STONE = sTONE;
        SILENCE = sILENCE;
        FRAILTY = fRAILTY;
        DEATH = dEATH;
        BLEED = bLEED;
        HEAL = hEAL;
        CURE = cURE;
        DAMD = dAMD;
        MAXAPPer = mAXAPPer;
        APRPer = aPRPer;
        MAXHPPer = mAXHPPer;
        ATKPer = aTKPer;
        MAGPer = mAGPer;
        HITPer = hITPer;
        RDMPer = rDMPer;
        RSTPer = rSTPer;
        ADVPer = aDVPer;
        SPDPer = sPDPer;
        MOVPer = mOVPer;
        CRIPer = cRIPer;
        MASPer = mASPer;
        HATPer = hATPer;
    }

    /// <summary>
    /// All fields start at 0.0, and the operators and GetFamoularData fill a fresh instance
    /// starting from there.
    /// </summary>
    public Attribtues()
    {
    }

    /// <summary>
    /// Multiplies each field of l, Per fields included, by a plain factor, so 1.5 turns ATK 10 into
    /// 15 and ATKPer 0.2 into 0.3. l itself is left unchanged.
    /// </summary>
    public static Attribtues operator *(Attribtues l, double incrementPercent)
    {
        Attribtues result = new Attribtues();
        double rate = incrementPercent;
        result.MAXAP = l.MAXAP * rate;
        result.APR = l.APR * rate;
        result.MAXHP = l.MAXHP * rate;
        result.ATK = l.ATK * rate;
        result.MAG = l.MAG * rate;
        result.HIT = l.HIT * rate;
        result.RDM = l.RDM * rate;
        result.RST = l.RST * rate;
        result.ADV = l.ADV * rate;
        result.SPD = l.SPD * rate;
        result.MOV = l.MOV * rate;
        result.CRI = l.CRI * rate;
        result.MAS = l.MAS * rate;
        result.SPR = l.SPR * rate;
        result.HAT = l.HAT * rate;
        result.CRIM = l.CRIM * rate;
        result.Wind = l.Wind * rate;
        result.Fire = l.Fire * rate;
        result.Lighting = l.Lighting * rate;
        result.Ground = l.Ground * rate;
        result.Water = l.Water * rate;
        result.Holy = l.Holy * rate;
        result.Dark = l.Dark * rate;
        result.Time = l.Time * rate;
        result.HpAcc = l.HpAcc * rate;
        result.APAcc = l.APAcc * rate;
        result.APRAcc = l.APRAcc * rate;
        result.ATKAcc = l.ATKAcc * rate;
        result.MAGAcc = l.MAGAcc * rate;
        result.HITAcc = l.HITAcc * rate;
        result.RDMAcc = l.RDMAcc * rate;
        result.RSTAcc = l.RSTAcc * rate;
        result.ADVAcc = l.ADVAcc * rate;
        result.SPDAcc = l.SPDAcc * rate;
        result.POISON = l.POISON * rate;
        result.PARALYSIS = l.PARALYSIS * rate;
        result.FREEZE = l.FREEZE * rate;
        result.STONE = l.STONE * rate;
        result.SILENCE = l.SILENCE * rate;
        result.FRAILTY = l.FRAILTY * rate;
        result.DEATH = l.DEATH * rate;
        result.BLEED = l.BLEED * rate;
        result.HEAL = l.HEAL * rate;
        result.DAMD = l.DAMD * rate;
        result.CURE = l.CURE * rate;

        result.ADVPer = l.ADVPer * rate;
        result.MAXHPPer = l.MAXHPPer * rate;
        result.APRPer = l.APRPer * rate;
        result.ATKPer = l.ATKPer * rate;
        result.CRIPer = l.CRIPer * rate;
        result.HATPer = l.HATPer * rate;
        result.HITPer = l.HITPer * rate;
        result.MAGPer = l.MAGPer * rate;
        result.MASPer = l.MASPer * rate;
        result.MAXAPPer = l.MAXAPPer * rate;
        result.MOVPer = l.MOVPer * rate;
        result.RDMPer = l.RDMPer * rate;
        result.RSTPer = l.RSTPer * rate;
        result.SPDPer = l.SPDPer * rate;
        return result;
    }

    //到达对应等级的数值 公式不同
    public static Attribtues GetFamoularData(Attribtues l, GameTypes.QualityType qualityType, int lv)
    {
        // Builds a fresh set by passing each field's value and name, the quality and the level to
        // Utility.GetPropIncreaseValue, then storing the result under the same field.
        Attribtues results = new Attribtues();

        // The field list comes from reflection over l's runtime type, not from
        // GameTypes.AttributeFields as in the other helpers.
        FieldInfo[] fi = l.GetType().GetFields();
        for (int i = 0; i < fi.Length; i++)
        {
            var attri = fi[i];
            var name = fi[i].Name;
            var value = l.GetValue(name);
            var outValue = Utility.GetPropIncreaseValue(qualityType, attri.Name, value, lv);
            // Writes into results only, so l keeps its original values.
            attri.SetValue(results, outValue);
        }

        return results;
    }

    /// <summary>
    /// Adds l and r field by field into a new instance. ATK 10 plus ATK 5 gives 15, and Per fields
    /// are summed the same way rather than compounded, so 0.1 plus 0.2 gives 0.3.
    /// </summary>
    public static Attribtues operator +(Attribtues l, Attribtues r)
    {
        return new Attribtues()
        {
            MAXAP = l.MAXAP + r.MAXAP,
            APR = l.APR + r.APR,
            MAXHP = l.MAXHP + r.MAXHP,
            ATK = l.ATK + r.ATK,
            MAG = l.MAG + r.MAG,
            HIT = l.HIT + r.HIT,
            RDM = l.RDM + r.RDM,
            RST = l.RST + r.RST,
            ADV = l.ADV + r.ADV,
            SPD = l.SPD + r.SPD,
            MOV = l.MOV + r.MOV,
            CRI = l.CRI + r.CRI,
            MAS = l.MAS + r.MAS,
            SPR = l.SPR + r.SPR,

            HAT = l.HAT + r.HAT,
            CRIM = l.CRIM + r.CRIM,

            Wind = l.Wind + r.Wind,
            Fire = l.Fire + r.Fire,
            Lighting = l.Lighting + r.Lighting,
            Ground = l.Ground + r.Ground,
            Water = l.Water + r.Water,
            Holy = l.Holy + r.Holy,
            Dark = l.Dark + r.Dark,
            Time = l.Time + r.Time,

            HpAcc = l.HpAcc + r.HpAcc,
            APAcc = l.APAcc + r.APAcc,
            APRAcc = l.APRAcc + r.APRAcc,
            ATKAcc = l.ATKAcc + r.ATKAcc,
            MAGAcc = l.MAGAcc + r.MAGAcc,
            HITAcc = l.HITAcc + r.HITAcc,
            RDMAcc = l.RDMAcc + r.RDMAcc,
            RSTAcc = l.RSTAcc + r.RSTAcc,
            ADVAcc = l.ADVAcc + r.ADVAcc,
            SPDAcc = l.SPDAcc + r.SPDAcc,
            POISON = l.POISON + r.POISON,
            PARALYSIS = l.PARALYSIS + r.PARALYSIS,
            FREEZE = l.FREEZE + r.FREEZE,
            STONE = l.STONE + r.STONE,
            SILENCE = l.SILENCE + r.SILENCE,
            FRAILTY = l.FRAILTY + r.FRAILTY,
            DEATH = l.DEATH + r.DEATH,
            BLEED = l.BLEED + r.BLEED,
            HEAL = l.HEAL + r.HEAL,
            DAMD = l.DAMD + r.DAMD,
            CURE = l.CURE + r.CURE, 
            //Percent
            ADVPer = l.ADVPer + r.ADVPer,
            MAXHPPer = l.MAXHPPer + r.MAXHPPer,
            APRPer = l.APRPer + r.APRPer,
            ATKPer = l.ATKPer + r.ATKPer,
            CRIPer = l.CRIPer + r.CRIPer,
            HATPer = l.HATPer + r.HATPer,
            HITPer = l.HITPer + r.HITPer,
            MAGPer = l.MAGPer + r.MAGPer,
            MASPer = l.MASPer + r.MASPer,
            MAXAPPer = l.MAXAPPer + r.MAXAPPer,
            MOVPer = l.MOVPer + r.MOVPer,
            RDMPer = l.RDMPer + r.RDMPer,
            RSTPer = l.RSTPer + r.RSTPer,
            SPDPer = l.SPDPer + r.SPDPer
        };
    }

    /// <summary>
    /// Subtracts r from l field by field, which undoes +, so (a + b) - b gives back a's values up
    /// to floating-point rounding.
    /// </summary>
    public static Attribtues operator -(Attribtues l, Attribtues r)
    {
        return new Attribtues()
        {
            MAXAP = l.MAXAP - r.MAXAP,
            APR = l.APR - r.APR,
            MAXHP = l.MAXHP - r.MAXHP,
            ATK = l.ATK - r.ATK,
            MAG = l.MAG - r.MAG,
            HIT = l.HIT - r.HIT,
            RDM = l.RDM - r.RDM,
            RST = l.RST - r.RST,
            ADV = l.ADV - r.ADV,
            SPD = l.SPD - r.SPD,
            MOV = l.MOV - r.MOV,
            CRI = l.CRI - r.CRI,
            MAS = l.MAS - r.MAS,
            SPR = l.SPR - r.SPR,

            HAT = l.HAT - r.HAT,
            CRIM = l.CRIM - r.CRIM,

            Wind = l.Wind - r.Wind,
            Fire = l.Fire - r.Fire,
            Lighting = l.Lighting - r.Lighting,
            Ground = l.Ground - r.Ground,
            Water = l.Water - r.Water,
            Holy = l.Holy - r.Holy,
            Dark = l.Dark - r.Dark,
            Time = l.Time - r.Time,

            HpAcc = l.HpAcc - r.HpAcc,
            APAcc = l.APAcc - r.APAcc,
            APRAcc = l.APRAcc - r.APRAcc,
            ATKAcc = l.ATKAcc - r.ATKAcc,
            MAGAcc = l.MAGAcc - r.MAGAcc,
            HITAcc = l.HITAcc - r.HITAcc,
            RDMAcc = l.RDMAcc - r.RDMAcc,
            RSTAcc = l.RSTAcc - r.RSTAcc,
            ADVAcc = l.ADVAcc - r.ADVAcc,
            SPDAcc = l.SPDAcc - r.SPDAcc,

            POISON = l.POISON - r.POISON,
            PARALYSIS = l.PARALYSIS - r.PARALYSIS,
            FREEZE = l.FREEZE - r.FREEZE,
            STONE = l.STONE - r.STONE,
            SILENCE = l.SILENCE - r.SILENCE,
            FRAILTY = l.FRAILTY - r.FRAILTY,
            DEATH = l.DEATH - r.DEATH,
            BLEED = l.BLEED - r.BLEED,
            HEAL = l.HEAL - r.HEAL,
            DAMD = l.DAMD - r.DAMD,
            CURE = l.CURE - r.CURE,
            //Percent
            ADVPer = l.ADVPer - r.ADVPer,
            MAXHPPer = l.MAXHPPer - r.MAXHPPer,
            APRPer = l.APRPer - r.APRPer,
            ATKPer = l.ATKPer - r.ATKPer,
            CRIPer = l.CRIPer - r.CRIPer,
            HATPer = l.HATPer - r.HATPer,
            HITPer = l.HITPer - r.HITPer,
            MAGPer = l.MAGPer - r.MAGPer,
            MASPer = l.MASPer - r.MASPer,
            MAXAPPer = l.MAXAPPer - r.MAXAPPer,
            MOVPer = l.MOVPer - r.MOVPer,
            RDMPer = l.RDMPer - r.RDMPer,
            RSTPer = l.RSTPer - r.RSTPer,
            SPDPer = l.SPDPer - r.SPDPer
        };
    }

    public void InitAttribtuesByWeapons(PropConfig pc)
    { }

    public void InitAttributes(CharacterData data)
    {
        // Copies only the fields listed in GameTypes.AttributeFields from the character's
        // battleInfo.att. Fields outside that list keep their current values, and since doubles
        // are copied, later changes to input do not reach this instance.
        Attribtues input = data.battleInfo.att;
        foreach (var info in GameTypes.AttributeFields)
        {
            info.SetValue(this, info.GetValue(input));
        }
    }

    public double GetValue(string fieldName)
    {
        // Looks up the field by name via reflection on every call. An unknown name makes GetField
        // return null, and the following GetValue then throws a NullReferenceException.
        var t = this.GetType();
        var f = t.GetField(fieldName);
        // The unboxing cast needs a double field, which every field declared here is.
        return (double)f.GetValue(this);
    }

    public void ChangeValue(string fieldName, double value)
    {
        var t = this.GetType();
        // Uses the same lookup as GetValue and stores the value without any clamping.
        t.GetField(fieldName).SetValue(this, value);
    }

    public void Copy(Attribtues otherAttributs)
    {
        // Copies the listed values from otherAttributs into this instance. Only numbers move, so
        // the two objects stay independent afterwards.
        foreach (var info in GameTypes.AttributeFields)
        {
            info.SetValue(this, info.GetValue(otherAttributs));
        }
    }

    public void SetAllValue(double value)
    {
        // Sets every listed field to the same value, so SetAllValue(0) zeroes them.
        foreach (var info in GameTypes.AttributeFields)
        {
            info.SetValue(this, value);
        }
    }

    public void SetAllValue(Attribtues otherAtt)
    {
        // Multiplies in place. Each listed field becomes its own value times otherAtt's value of
        // the same name, so ATK 10 with otherAtt.ATK 1.2 becomes 12.
        foreach (var info in GameTypes.AttributeFields)
        {
            info.SetValue(this, otherAtt.GetValue(info.Name) * ((double)info.GetValue(this)));
        }
    }

    public void AddValue(string fieldName, double value)
    {
        var t = this.GetType();
        var info = t.GetField(fieldName);
        // Reads, adds and writes back a single field: ATK 10 with AddValue("ATK", 5) becomes 15,
        // and a negative value subtracts.
        info.SetValue(this, (double)info.GetValue(this) + value);
    }
}
