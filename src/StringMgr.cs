/*
 * Turns attribute values, skill configs and god data into rich-text strings for the UI. A lazily
 * filled dictionary maps each attribute field name to an AttDes holding localized labels, a format
 * string, a scale factor and a rounding precision, and GetAtt derives percentage variants for
 * names containing "Per". The display helpers look up that entry, scale and round the raw value
 * with it, pick a green, white or red color tag by sign, and format the result into showtext. The
 * skill and god helpers build multi-line descriptions from their configs and the shared game data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Display rule for one attribute; as a struct, a value read from the dictionary is a copy, so
/// changing it, as GetAtt does for "Per" names, leaves the stored entry untouched.
/// </summary>
public struct AttDes
{
    /// <summary>
    /// The optional arguments give plain entries no secondary text, an otherfactor of 100 and the
    /// default color hex FFBD6D.
    /// </summary>
    public AttDes(string name, string description, string showtext, string valueText, double factor, int round, bool showOther = false, string othershowtext = "", double otherfactor = 100, string textColor = "FFBD6D")
    {
        this.name = name;
        this.description = description;
        this.showtext = showtext;
        this.valueText = valueText;
        this.factor = factor;
        this.round = round;
        this.showOther = showOther;
        this.othershowtext = othershowtext;
        this.otherfactor = otherfactor;
        this.textColor = textColor;
    }

    public string name;
    public string description;
    /// <summary>
    /// Format string that every caller in this file fills with the scaled value as {0} and an empty
    /// string as {1}.
    /// </summary>
    public string showtext;
    public string valueText;
    /// <summary>
    /// Multiplier applied before rounding: 100 turns fractions into percent-style numbers, and 1
    /// leaves the value as it is.
    /// </summary>
    public double factor;
    /// <summary>
    /// Number of decimal places Math.Round keeps after scaling.
    /// </summary>
    public int round;
    public bool showOther;
    public string othershowtext;
    public double otherfactor;
    public string textColor;

    /// <summary>
    /// Example: factor 100 and round 3 turn 0.12345 into 12.345; factor 1 and round 0 turn 7.6 into
    /// 8.
    /// </summary>
    public double GetValue(double value)
    {
        return Math.Round(value * factor, round);
    }
}

public static class StringMgr
{
    /// <summary>
    /// Filled on the first GetAtt call and rebuilt only while empty, so Localization is queried
    /// once and labels keep the language active at that first use.
    /// </summary>
    public static Dictionary<string, AttDes> attribtuePropitesText = new Dictionary<string, AttDes>();

    /// <summary>
    /// Joins the color prefix, key and closing tag; the second overload appends a colon and the
    /// raw, unscaled value.
    /// </summary>
    static string GetAtt(ColoredText text)
    {
        return text.Color + text.Key + text.FontEnd;
    }
    static string GetAtt(ColoredText text, double value)
    {
        return text.Color + text.Key + text.FontEnd + ":" + value;
    }

    public static AttDes GetAtt(string fieldName)
    {
        // The table is built only when empty, so every later call reuses the same entries.
        if (attribtuePropitesText.Count == 0)
        {
            attribtuePropitesText = new Dictionary<string, AttDes>(){
                {
            "MAXHP",
            new AttDes("MAXHP",Localization.Get(90172),Localization.Get(90173),Localization.Get(90174),1,0)
            },
            {
            "MAXAP",
            new AttDes("MAXAP", Localization.Get(90175),Localization.Get(90176),Localization.Get(90177),1,0)
            },
            {
            "RDM",
             new AttDes("RDM",Localization.Get(90178),Localization.Get(90179),Localization.Get(90180),1,0)
            },
            {
            "ADV",
             new AttDes("ADV",Localization.Get(90181),Localization.Get(90182),Localization.Get(90101),1,0)
            },
            {
            "RST",
             new AttDes("RST",Localization.Get(90183),Localization.Get(90184),Localization.Get(90185),1,0)
            },
            {
            "MOV",
             new AttDes("MOV",Localization.Get(90186),Localization.Get(90187),Localization.Get(90188),1,3)
            },
            {
            "SPD",
            new AttDes("SPD", Localization.Get(90189),Localization.Get(90190),Localization.Get(90191),1,3)
            },
            {
            "MAG",
              new AttDes("MAG",Localization.Get(90192),Localization.Get(90193),Localization.Get(90194),1,0)
            },
            {
            "HIT",
              new AttDes("HIT",Localization.Get(90195),Localization.Get(90196),Localization.Get(90197),1,0)
            },
            {
            "ATK",
             new AttDes("ATK",Localization.Get(90198),Localization.Get(90199),Localization.Get(90200),1,0)
            },
            {
            "CRIM",
                new AttDes("CRIM",Localization.Get(90201),Localization.Get(90202),Localization.Get(90203),1,3)
            },
            {
            "HEAL",
                new AttDes("HEAL",Localization.Get(90204),Localization.Get(90205),Localization.Get(200122),1,2)
            },
            {
            "CURE",
               new AttDes("CURE",Localization.Get(90207),Localization.Get(90208),Localization.Get(90209),1,2)
            },
            {
            "HAT",
               new AttDes("HAT",Localization.Get(90210),Localization.Get(90211),Localization.Get(200164),1,2)
            },
            {
            "HATRED",
               new AttDes("HATRED",Localization.Get(90210),Localization.Get(90211),Localization.Get(200164),1,2)
            },{
            "CRI",
               new AttDes("CRI",Localization.Get(90213),Localization.Get(90214),Localization.Get(90215),100,3)
            },{
            "APR",
               new AttDes("APR",Localization.Get(90216),Localization.Get(90217),Localization.Get(200126),1,3)
            },{
            "DAMD",
               new AttDes("DAMD",Localization.Get(90219),Localization.Get(90220),Localization.Get(90221),100,3)
            },{
            "Wind",
                new AttDes("Wind",Localization.Get(90222),Localization.Get(90223),Localization.Get(90224),100,2,true,"{0}%",100,"7AFEC6")
            },{
            "Fire",
                new AttDes("Fire",Localization.Get(90225),Localization.Get(90226),Localization.Get(90227),100,2,true,"{0}%",100,"FFD306")
            },{
            "Lighting",
                new AttDes("Lighting",Localization.Get(90228),Localization.Get(90229),Localization.Get(90230),100,2,true,"{0}%",100,"FF77FF")
            },{
            "Ground",
                new AttDes("Ground",Localization.Get(90231),Localization.Get(90232),Localization.Get(90233),100,2,true,"{0}%",100,"E1E100")
            },{
            "Water",
                new AttDes("Water",Localization.Get(90234),Localization.Get(90235),Localization.Get(90236),100,2,true,"{0}%",100,"2894FF")
            },{
            "Holy",
                new AttDes("Holy",Localization.Get(90237),Localization.Get(90238),Localization.Get(90239),100,2,true,"{0}%",100,"BBFFFF")
            },{
            "Dark",
                new AttDes("Dark",Localization.Get(90240),Localization.Get(90241),Localization.Get(90242),100,2,true,"{0}%",100,"A2A2A2")
            },{
            "HpAcc",
                new AttDes("HpAcc",Localization.Get(90243),Localization.Get(90244),Localization.Get(90245),1,2,true,"{0}",1)
            },{
            "ATKAcc",
                new AttDes("ATKAcc",Localization.Get(90246),Localization.Get(90247),Localization.Get(90248),1,2,true,"{0}",1)
            },{
            "MAGAcc",
                new AttDes("MAGAcc",Localization.Get(90249),Localization.Get(90250),Localization.Get(90251),1,2,true,"{0}",1)
            },{
            "HITAcc",
                new AttDes("HITAcc",Localization.Get(90252),Localization.Get(90253),Localization.Get(90254),1,2,true,"{0}",1)
            },{
            "RDMAcc",
                new AttDes("RDMAcc",Localization.Get(90255),Localization.Get(90256),Localization.Get(90257),1,2,true,"{0}",1)
            },{
            "RSTAcc",
                new AttDes("RSTAcc",Localization.Get(90258),Localization.Get(90259),Localization.Get(90260),1,2,true,"{0}",1)
            },{
            "ADVAcc",
                new AttDes("ADVAcc",Localization.Get(90261),Localization.Get(90262),Localization.Get(90263),1,2,true,"{0}",1)
            },{
            "SPDAcc",
                new AttDes("SPDAcc",Localization.Get(90264),Localization.Get(90265),Localization.Get(90266),1,2,true,"{0}",1)
            },{
            "APAcc",
                new AttDes("APAcc",Localization.Get(90267),Localization.Get(90268),Localization.Get(90269),1,2,true,"{0}",1)
            },{
            "APRAcc",
               new AttDes("APRAcc",Localization.Get(90270),Localization.Get(90271),Localization.Get(90272),1,2,true,"{0}",1)
            },{
            "PARALYSIS",
            new AttDes("PARALYSIS",Localization.Get(90273),Localization.Get(90274),Localization.Get(90275),100,2,true,"{0}%")
            },{
            "FREEZE",
            new AttDes("FREEZE",Localization.Get(90276),Localization.Get(90277),Localization.Get(90278),100,2,true,"{0}%")
            },{
            "FRAILTY",
            new AttDes("FRAILTY",Localization.Get(90279),Localization.Get(90280),Localization.Get(90281),100,2,true,"{0}%")
            },{
            "STONE",
            new AttDes("STONE",Localization.Get(90282),Localization.Get(90283),Localization.Get(90284),100,2,true,"{0}%")
            },{
            "BLEED",
            new AttDes("BLEED",Localization.Get(90285),Localization.Get(90286),Localization.Get(90287),100,2,true,"{0}%")
            },{
            "DEATH",
            new AttDes("DEATH",Localization.Get(90288),Localization.Get(90289),Localization.Get(90290),100,2,true,"{0}%")
            },{
            "SILENCE",
            new AttDes("SILENCE",Localization.Get(90291),Localization.Get(90292),Localization.Get(90293),100,2,true,"{0}%")
            },{
            "POISON",
            new AttDes("POISON",Localization.Get(90294),Localization.Get(90295),Localization.Get(90296),100,2,true,"{0}%")
            },{
            "MAS",
               new AttDes("MAS",Localization.Get(90297),Localization.Get(90298),Localization.Get(90299),1,0)
            },{
            "SPR",
            new AttDes("SPR",Localization.Get(90300),Localization.Get(90301), Localization.Get(200126),1,0)
            },{
            "Time",
            new AttDes("Time",Localization.Get(90302),"Time: {0}  {1}","Time",1,0)
            },{
            "MAXAPPer",
            new AttDes("MAXAPPer",Localization.Get(90303),Localization.Get(90304),Localization.Get(90305),1,2)
            },{
            "MAXHPPer",
            new AttDes("MAXHPPer",Localization.Get(90303),Localization.Get(90306),Localization.Get(90307),1,2)
            },{
            "ATKPer",
            new AttDes("ATKPer",Localization.Get(90308),Localization.Get(90309),Localization.Get(90310),1,2)
            },{
            "MAGPer",
            new AttDes("MAGPer",Localization.Get(90311),Localization.Get(90312),Localization.Get(90313),1,2)
            },{
            "HITPer",
            new AttDes("HITPer", Localization.Get(90314),Localization.Get(90315),Localization.Get(90197),1,2)
            },{
            "RDMPer",
            new AttDes("RDMPer",Localization.Get(90316),Localization.Get(90317),Localization.Get(90318),1,2)
            },{
            "RSTPer",
            new AttDes("RSTPer", Localization.Get(90319),Localization.Get(90320),Localization.Get(90321),1,2)
            },{
            "ADVPer",
             new AttDes("ADVPer",Localization.Get(90322),Localization.Get(90323),Localization.Get(90101),1,2)
            },{
            "SPDPer",
            new AttDes("SPDPer",Localization.Get(90324),Localization.Get(90325),Localization.Get(90326),1,2)
            },{
            "MOVPer",
            new AttDes("MOVPer",Localization.Get(90327),Localization.Get(90328),Localization.Get(90329),1,2)
            },{
            "HATPer",
            new AttDes("HATPer",Localization.Get(90330),Localization.Get(90331),Localization.Get(90332),1,2)
            },{
            "CRIPer",
            new AttDes("CRIPer",Localization.Get(90333),Localization.Get(90334),Localization.Get(1000431),1,2)
            },
            {
            "CDFactor",
            new AttDes("CDFactor",Localization.Get(90335),Localization.Get(90336),Localization.Get(90337),1,2)
            },
            {
            "Hp",
            new AttDes("Hp",Localization.Get(90338),Localization.Get(90339),Localization.Get(90340),1,0)
            }
            ,
                        {
            "Ap",
            new AttDes("Ap",Localization.Get(90341),Localization.Get(90342),Localization.Get(90343),1,0)
            },
                         {
            "UNDP",
            new AttDes("UNDP",Localization.Get(1000414),Localization.Get(1000415),Localization.Get(1000414),100,3)
            }
            };
        }
        // Any name containing "Per" is answered from its base entry with the last three characters
        // cut, so "ATKPer" reads "ATK". Because des is a copy, the percent format and factor 100
        // apply to this result only; 0.15 then shows as 15, using ATK's round of 0.
        if (fieldName.Contains("Per"))
        {
            string attName = fieldName.Substring(0, fieldName.Length - 3);
            AttDes des = attribtuePropitesText[attName];
            des.showtext = des.valueText + ": {0}% {1}";
            des.factor = 100;
            return des;
        }
        // A missing name is logged with Debug.LogError, then the same lookup runs again and throws
        // KeyNotFoundException to the caller.
        try
        {
            return attribtuePropitesText[fieldName];
        }
        catch (Exception e)
        {
            Debug.LogError(fieldName);
            return attribtuePropitesText[fieldName];
        }
    }

    /// <summary>
    /// Builds two lines: the base value from battleInfo.BaseAtt inside a localized template, then
    /// the bonus from a fresh AttributeMgr with a color and a sign.
    /// </summary>
    public static string GetPlayerAttributeShow(CharacterData charData, string fieldName)
    {
        var des = GetAtt(fieldName);
        AttributeMgr attrMgr = new AttributeMgr(charData);
        StringBuilder sb = new StringBuilder();
        double baseV = Math.Round(charData.battleInfo.BaseAtt.GetValue(fieldName) * des.factor, des.round);
        sb.AppendLine(string.Format(Localization.Get(90171), string.Format(des.showtext, baseV, "")));
        double addV = Math.Round(attrMgr.GetAddAttribtues().GetValue(fieldName) * des.factor, des.round);
        // The sign is written separately and the value passed through Math.Abs, so -3 shows as red
        // "-" followed by 3, and 0 shows in white with "+".
        sb.AppendLine(string.Format("{0} {1} {2} </color>", GetColor(addV), addV < 0 ? "-" : "+", string.Format(des.showtext, Math.Abs(addV), "")));
        return sb.ToString();
    }

    /// <summary>
    /// Formats one live value the same way GetAttributeShow does, but reads it from the
    /// CharacterBattleCtrl instead of an Attribtues object.
    /// </summary>
    public static string GetCharacterBattleCtrlAttributeShow(CharacterBattleCtrl characterBattleCtrl, string fieldName)
    {
        AttDes des = GetAtt(fieldName);
        StringBuilder sb = new StringBuilder();
        double value = characterBattleCtrl.GetFieldValue(fieldName);
        // DAMD is capped at 0.8 before scaling, so with its factor 100 and round 3 a raw 0.95
        // displays as 80.
        if (fieldName.Equals("DAMD"))
        {
            if (value > 0.8)
            {
                value = 0.8;
            }
        }
        double baseA = Math.Round(value * des.factor, des.round);


        return string.Format(des.showtext, baseA, "");

    }

    public static string GetAttributeShow(Attribtues attribtues, string fieldName)
    {
        AttDes des = GetAtt(fieldName);
        StringBuilder sb = new StringBuilder();
        double value = attribtues.GetValue(fieldName);
        if (fieldName.Equals("DAMD"))
        {
            if (value > 0.8)
            {
                value = 0.8;
            }
        }
        double baseA = Math.Round(value * des.factor, des.round);

        return string.Format(des.showtext, baseA, "");
    }

    /// <summary>
    /// Zero counts as negative here; GetAttributeString never passes zero because it skips zero
    /// values first.
    /// </summary>
    public static string GetOperation(double value)
    {
        if (value > 0)
        {
            return "+";
        }
        else
        {
            return "-";
        }
    }

    /// <summary>
    /// Opening rich-text tag chosen by sign: green above zero, white at zero, red below; callers
    /// close it with &lt;/color&gt;.
    /// </summary>
    public static string GetColor(double value)
    {
        if (value > 0)
        {
            return "<color=#00ff00>";
        }
        else if (value == 0)
        {
            return "<color=#ffffff>";
        }
        else
        {
            return "<color=#ff0000>";
        }

    }

    /// <summary>
    /// Walks every field in GameTypes.AttributeFields by reflection and writes one colored line per
    /// nonzero value, after preText on its own line.
    /// </summary>
    public static string GetAttributeString(Attribtues att, string preText = "")
    {
        FieldInfo[] fields = GameTypes.AttributeFields;
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(preText);
        foreach (FieldInfo info in fields)
        {
            var des = GetAtt(info.Name);
            // The unboxing cast requires each field to hold a double, and each field name needs a
            // GetAtt entry; rounding happens before the zero test, so a value that rounds to 0 at
            // the entry's precision is dropped.
            double value = Math.Round((double)info.GetValue(att) * des.factor, des.round);
            if (value == 0) continue;
            sb.AppendLine(string.Format("{0} {1} {2} </color>", GetColor(value), GetOperation(value), string.Format(des.showtext, Math.Abs(value), "")));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Writes the skill name in green, its description with totalamonut times Modify rounded to two
    /// places, and the current level; the next-value preview follows only while currentLevel is
    /// below sk.soundNum.
    /// </summary>
    public static string GetDes(SkillConfig sk, float totalamonut, int currentLevel)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(string.Format("<color=#00ff00>{0}</color>", sk.ShowName));
        double value = Math.Round(totalamonut * sk.Modify, 2);
        sb.AppendLine(string.Format(sk.des, value));
        sb.AppendLine(string.Format(Localization.Get(90344), currentLevel));
        if (currentLevel >= sk.soundNum)
        {
            return sb.ToString();
        }
        sb.AppendLine(string.Format(Localization.Get(90345), sk.soundVolume));
        // The preview adds sk.soundPitch to the amount before scaling: amount 10, soundPitch 2 and
        // Modify 0.5 give 5 above and 6 here.
        value = Math.Round((totalamonut + sk.soundPitch) * sk.Modify, 2);
        sb.AppendLine(string.Format(Localization.Get(90346), string.Format(sk.des, value)));
        return sb.ToString();
    }

    /// <summary>
    /// Writes a header line, then one line for each entry of ConfigInfo.Instance.godSkills whose
    /// gating value is nonzero.
    /// </summary>
    public static string GetGodPassiveSkillDes()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(Localization.Get(90347));
        foreach (var kp in ConfigInfo.Instance.godSkills)
        {
            var conf = kp.Value;
            // Attribute must hold at least two '|'-separated keys: the second gates the line, and
            // the first supplies the amount scaled by Modify.
            string[] attribtues = conf.Attribute.Split('|');
            // The int cast truncates, so a gate value of 0.7 becomes 0 and the skill is left out.
            int value = (int)FacadeMgr.gameData.GetGodValue(attribtues[1]);
            float totalInvestigate = (float)FacadeMgr.gameData.GetGodValue(attribtues[0]);
            if (value != 0)
            {
                var v = Math.Round(totalInvestigate * conf.Modify,2);                
                sb.AppendLine(string.Format(conf.des, v));
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// Shows the equipped god weapon's name in its quality color with its skill group description,
    /// or one localized fallback line when none is equipped.
    /// </summary>
    public static string GetGodActiveSkillDes()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(Localization.Get(90348));
        var ewpdep = FacadeMgr.gameData.godBattleData.equipGodWeapon;
        if (ewpdep != null)
        {
            var prop = ewpdep.GetProp();
            sb.AppendLine(string.Format(Localization.Get(90349), ColorMgr.GetPropQualityHex(prop.quality), prop.ShowName));
            sb.AppendLine(string.Format(Localization.Get(90350), SkillGroupConfig.GetConfig(prop.skillname).des));
        }
        else
        {
            sb.AppendLine(Localization.Get(90351));
        }
        return sb.ToString();
    }

}
