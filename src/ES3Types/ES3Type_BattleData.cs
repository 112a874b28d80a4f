/*
 * Converts a BattleData object to and from Easy Save 3 data, one key per member. WriteObject
 * writes each member under a fixed name. It reaches the private fields by name and reads the
 * public ones directly. The ReadObject overload that takes an existing object reads the keys back
 * in whatever order they appear. The overload without one builds a new BattleData and runs that
 * same loop on it. Keys written, keys read and the attribute's list must all use identical
 * strings.
 */
using UnityEngine;
using ES3Internal;

namespace ES3Types
{
    /// <summary>
    /// Lists the members this serializer covers; each name must match a key used in WriteObject and
    /// a case in ReadObject.
    /// </summary>
    [ES3Properties(new string[]{"hprate", "aprate", "Quality", "job", "inexp", "inlevel", "att", "weaponsAtt", "skillAtt", "behavioursAtt", "runeAtt", "artifact", "temporary", "levelAdd", "EquipsSkills", "OwnerSkills", "growthAdd", "isBoss", "isSpecailChar", "animatorPath"})]
    public class ES3Type_BattleData : ES3ObjectType
    {
        // Holds the most recently constructed serializer, assigned in the constructor; the array
        // type below reads it to get its element serializer.
        public static ES3Type Instance;

        public ES3Type_BattleData() : base(typeof(BattleData)){ Instance = this; }

        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (BattleData)obj;
            
            // hprate, aprate, inexp and inlevel are written through WritePrivateField, which looks
            // the field up on the instance by this name, so renaming the field breaks saving
            // without a compile error.
            writer.WritePrivateField("hprate", instance);
            writer.WritePrivateField("aprate", instance);
            // Enums go through ES3Type_enum explicitly; members written without a type argument,
            // such as the Attribtues values and the skill lists, are left to Easy Save to resolve
            // from their type.
            writer.WriteProperty("Quality", instance.Quality, ES3Type_enum.Instance);
            writer.WriteProperty("job", instance.job, ES3Type_enum.Instance);
            writer.WritePrivateField("inexp", instance);
            writer.WritePrivateField("inlevel", instance);
            writer.WriteProperty("att", instance.att);
            writer.WriteProperty("weaponsAtt", instance.weaponsAtt);
            writer.WriteProperty("skillAtt", instance.skillAtt);
            writer.WriteProperty("behavioursAtt", instance.behavioursAtt);
            writer.WriteProperty("runeAtt", instance.runeAtt);
            writer.WriteProperty("artifact", instance.artifact);
            writer.WriteProperty("temporary", instance.temporary);
            writer.WriteProperty("levelAdd", instance.levelAdd);
            writer.WriteProperty("EquipsSkills", instance.EquipsSkills);
            writer.WriteProperty("OwnerSkills", instance.OwnerSkills);
            writer.WriteProperty("growthAdd", instance.growthAdd);
            writer.WriteProperty("isBoss", instance.isBoss, ES3Type_bool.Instance);
            writer.WriteProperty("isSpecailChar", instance.isSpecailChar, ES3Type_bool.Instance);
            writer.WriteProperty("animatorPath", instance.animatorPath, ES3Type_string.Instance);
        }

        // Fills an existing instance, so any member whose key is absent from the data keeps the
        // value it already had.
        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (BattleData)obj;
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    case "hprate":
						// The type read must match the field's declared type (Single here, Int64
						// for inexp, Int32 for inlevel), since the value is set by field name and
						// the compiler cannot check the assignment.
						reader.SetPrivateField("hprate", reader.Read<System.Single>(), instance);
						break;
                    case "aprate":
						reader.SetPrivateField("aprate", reader.Read<System.Single>(), instance);
						break;
                    case "Quality":
                        instance.Quality = reader.Read<GameTypes.QualityType>(ES3Type_enum.Instance);
                        break;
                    case "job":
                        instance.job = reader.Read<GameTypes.JobType>(ES3Type_enum.Instance);
                        break;
                    case "inexp":
						reader.SetPrivateField("inexp", reader.Read<System.Int64>(), instance);
						break;
                    case "inlevel":
						reader.SetPrivateField("inlevel", reader.Read<System.Int32>(), instance);
						break;
                    case "att":
                        instance.att = reader.Read<Attribtues>();
                        break;
                    case "weaponsAtt":
                        instance.weaponsAtt = reader.Read<Attribtues>();
                        break;
                    case "skillAtt":
                        instance.skillAtt = reader.Read<Attribtues>();
                        break;
                    case "behavioursAtt":
                        instance.behavioursAtt = reader.Read<Attribtues>();
                        break;
                    case "runeAtt":
                        instance.runeAtt = reader.Read<Attribtues>();
                        break;
                    case "artifact":
                        instance.artifact = reader.Read<Attribtues>();
                        break;
                    case "temporary":
                        instance.temporary = reader.Read<Attribtues>();
                        break;
                    case "levelAdd":
                        instance.levelAdd = reader.Read<Attribtues>();
                        break;
                    case "EquipsSkills":
                        instance.EquipsSkills = reader.Read<System.Collections.Generic.List<CharacterData.SpeicalSkillConditions>>();
                        break;
                    case "OwnerSkills":
                        instance.OwnerSkills = reader.Read<System.Collections.Generic.List<System.String>>();
                        break;
                    case "growthAdd":
                        instance.growthAdd = reader.Read<Attribtues>();
                        break;
                    case "isBoss":
                        instance.isBoss = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "isSpecailChar":
                        instance.isSpecailChar = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "animatorPath":
                        instance.animatorPath = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    default:
                        // Unknown keys are skipped rather than rejected, so data holding extra or
                        // renamed members still loads, though those values are dropped.
                        reader.Skip();
                        break;
                }
            }
        }

        protected override object ReadObject<T>(ES3Reader reader)
        {
            // Needs a parameterless BattleData constructor; the defaults it sets survive for every
            // key missing from the data.
            var instance = new BattleData();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3Type_BattleDataArray : ES3ArrayType
    {
        public static ES3Type Instance;

        /// <summary>
        /// Passes whatever ES3Type_BattleData.Instance holds at this moment as the element
        /// serializer, so that type must be constructed first.
        /// </summary>
        public ES3Type_BattleDataArray() : base(typeof(BattleData[]), ES3Type_BattleData.Instance)
        {
            Instance = this;
        }
    }
}
