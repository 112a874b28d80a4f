/*
 * Saves and loads CharacterData objects through the ES3 serialization library by mapping each
 * field to a named property and back. WriteObject emits every field under a fixed string key, in
 * most cases with an explicit element serializer taken from another type's static Instance.
 * ReadObject walks the property names found in the data and assigns the matching field, skipping
 * unknown names. The instance-less ReadObject overload builds a fresh CharacterData and fills it
 * through the instance-based overload. The array type wraps the element type, so
 * ES3Type_CharacterData must be constructed before ES3Type_CharacterDataArray.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ES3Internal;

namespace ES3Types
{
    /// <summary>
    /// The names in this attribute are the same string keys that WriteObject writes and ReadObject
    /// switches on, so a field added or renamed must be changed in all three places. The keys are
    /// matched exactly, misspellings included. Renaming a key such as "desciptionId" means data
    /// saved under the old spelling falls through to the default case and is skipped, leaving that
    /// field at its prior value.
    /// </summary>
    [ES3PropertiesAttribute(new string[]{"nameId", "desciptionId", "summontextId", "ShowLevel", "CurrentHp", "CurrentAp", "AwardExpMin", "AwardExpMax", "AwardMoneyMin", "AwardMoneyMax", "AwardSoulMin", "AwardSoulMax", "LeftHandWeaponPath", "LeftHandWeaponLocalPos", "LeftHandCustom", "RightHandWeaponPath", "RightHandCustom", "RightHandWeaponLocalPos", "SpeicalJob", "SpeicalSkillConditionses", "camp", "behaviours", "RandJob", "RandSkill", "minSkillNum", "maxSkillNum", "battleArea", "ownerSkillType", "downCheck", "matsColor", "meshs", "useCreated", "useBehaivourTree", "btpath", "luaAIPath", "noCombineMesh", "tempId", "Cid", "fsmpath", "changeCC", "icon", "showPos", "cnName", "sex", "battleInfo", "Desc", "characterModelPath", "bossBattleSkills", "StartDiaglogue", "AtkDiaglogue", "DyingDialogue", "DeadDiaglogue", "CardDiaglogue", "soulWeapon", "BirthYear", "DeathYear", "B", "W", "H", "deathDes", "weapons", "skills", "noNav", "addProp", "CreateCard", "notshowInBook", "showOffset", "melodes", "melodesId", "localScaler", "GiveEquipExp", "GiveSkillEquip", "lockTrigger", "notUseLevelDamange", "equipCardId"})]
    public class ES3Type_CharacterData : ES3ObjectType
    {
        // Holds the serializer object that callers pass explicitly, the same way this class passes
        // ES3Type_int.Instance and similar. It stays null until the constructor runs, and each
        // later construction overwrites it with the newest object.
        public static ES3Type Instance = null;

        // The base constructor is given the CharacterData type this serializer handles, and the
        // constructor then publishes itself through Instance. ES3Type_CharacterDataArray reads
        // that field during its own construction.
        public ES3Type_CharacterData() : base(typeof(CharacterData)){ Instance = this; }

        // Writes one named property per CharacterData field, in the fixed order below. The cast
        // throws InvalidCastException if obj is some other type. A reader does not depend on this
        // order, because ReadObject dispatches on each name rather than on position.
        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (CharacterData)obj;
            
            writer.WriteProperty("nameId", instance.nameId, ES3Type_int.Instance);
            writer.WriteProperty("desciptionId", instance.desciptionId, ES3Type_int.Instance);
            writer.WriteProperty("summontextId", instance.summontextId, ES3Type_int.Instance);
            writer.WriteProperty("ShowLevel", instance.ShowLevel, ES3Type_int.Instance);
            // No serializer is passed for the reactive HP and AP values, so the writer resolves
            // one from the value's type. The matching reads also use the untyped Read call.
            writer.WriteProperty("CurrentHp", instance.CurrentHp);
            writer.WriteProperty("CurrentAp", instance.CurrentAp);
            writer.WriteProperty("AwardExpMin", instance.AwardExpMin, ES3Type_int.Instance);
            writer.WriteProperty("AwardExpMax", instance.AwardExpMax, ES3Type_int.Instance);
            writer.WriteProperty("AwardMoneyMin", instance.AwardMoneyMin, ES3Type_int.Instance);
            writer.WriteProperty("AwardMoneyMax", instance.AwardMoneyMax, ES3Type_int.Instance);
            writer.WriteProperty("AwardSoulMin", instance.AwardSoulMin, ES3Type_int.Instance);
            writer.WriteProperty("AwardSoulMax", instance.AwardSoulMax, ES3Type_int.Instance);
            writer.WriteProperty("LeftHandWeaponPath", instance.LeftHandWeaponPath, ES3Type_string.Instance);
            writer.WriteProperty("LeftHandWeaponLocalPos", instance.LeftHandWeaponLocalPos, ES3Type_Vector3.Instance);
            writer.WriteProperty("LeftHandCustom", instance.LeftHandCustom, ES3Type_bool.Instance);
            writer.WriteProperty("RightHandWeaponPath", instance.RightHandWeaponPath, ES3Type_string.Instance);
            writer.WriteProperty("RightHandCustom", instance.RightHandCustom, ES3Type_bool.Instance);
            writer.WriteProperty("RightHandWeaponLocalPos", instance.RightHandWeaponLocalPos, ES3Type_Vector3.Instance);
            writer.WriteProperty("SpeicalJob", instance.SpeicalJob, ES3Type_int.Instance);
            // Lists and dictionaries such as this one, behaviours, matsColor, meshs, the dialogue
            // lists and addProp are written without an explicit serializer. Their element types
            // are resolved the same way on write and on read.
            writer.WriteProperty("SpeicalSkillConditionses", instance.SpeicalSkillConditionses);
            // Enums share the single ES3Type_enum serializer. The concrete enum type is supplied
            // by the generic argument on the read side, for example CharacterCamp for camp and
            // QualityType for ownerSkillType.
            writer.WriteProperty("camp", instance.camp, ES3Type_enum.Instance);
            writer.WriteProperty("behaviours", instance.behaviours);
            writer.WriteProperty("RandJob", instance.RandJob, ES3Type_bool.Instance);
            writer.WriteProperty("RandSkill", instance.RandSkill, ES3Type_bool.Instance);
            writer.WriteProperty("minSkillNum", instance.minSkillNum, ES3Type_int.Instance);
            writer.WriteProperty("maxSkillNum", instance.maxSkillNum, ES3Type_int.Instance);
            writer.WriteProperty("battleArea", instance.battleArea, ES3Type_float.Instance);
            writer.WriteProperty("ownerSkillType", instance.ownerSkillType, ES3Type_enum.Instance);
            writer.WriteProperty("downCheck", instance.downCheck, ES3Type_bool.Instance);
            writer.WriteProperty("matsColor", instance.matsColor);
            writer.WriteProperty("meshs", instance.meshs);
            writer.WriteProperty("useCreated", instance.useCreated, ES3Type_bool.Instance);
            writer.WriteProperty("useBehaivourTree", instance.useBehaivourTree, ES3Type_bool.Instance);
            writer.WriteProperty("btpath", instance.btpath, ES3Type_string.Instance);
            writer.WriteProperty("luaAIPath", instance.luaAIPath, ES3Type_string.Instance);
            writer.WriteProperty("noCombineMesh", instance.noCombineMesh, ES3Type_bool.Instance);
            // Ids written here are 64-bit, so the read side must use Read of Int64 with
            // ES3Type_long. Reading them as int would not match what was written.
            writer.WriteProperty("tempId", instance.tempId, ES3Type_long.Instance);
            writer.WriteProperty("Cid", instance.Cid, ES3Type_long.Instance);
            writer.WriteProperty("fsmpath", instance.fsmpath, ES3Type_string.Instance);
            writer.WriteProperty("changeCC", instance.changeCC, ES3Type_bool.Instance);
            writer.WriteProperty("icon", instance.icon, ES3Type_string.Instance);
            writer.WriteProperty("showPos", instance.showPos, ES3Type_Vector3.Instance);
            writer.WriteProperty("cnName", instance.cnName, ES3Type_string.Instance);
            writer.WriteProperty("sex", instance.sex, ES3Type_int.Instance);
            // The nested BattleData object is delegated to its own serializer, which writes its
            // fields as a sub-object under this key.
            writer.WriteProperty("battleInfo", instance.battleInfo, ES3Type_BattleData.Instance);
            writer.WriteProperty("Desc", instance.Desc, ES3Type_string.Instance);
            writer.WriteProperty("characterModelPath", instance.characterModelPath, ES3Type_string.Instance);
            writer.WriteProperty("bossBattleSkills", instance.bossBattleSkills, ES3Type_string.Instance);
            writer.WriteProperty("StartDiaglogue", instance.StartDiaglogue);
            writer.WriteProperty("AtkDiaglogue", instance.AtkDiaglogue);
            writer.WriteProperty("DyingDialogue", instance.DyingDialogue);
            writer.WriteProperty("DeadDiaglogue", instance.DeadDiaglogue);
            writer.WriteProperty("CardDiaglogue", instance.CardDiaglogue, ES3Type_string.Instance);
            writer.WriteProperty("soulWeapon", instance.soulWeapon, ES3Type_string.Instance);
            writer.WriteProperty("BirthYear", instance.BirthYear, ES3Type_int.Instance);
            writer.WriteProperty("DeathYear", instance.DeathYear, ES3Type_int.Instance);
            writer.WriteProperty("B", instance.B, ES3Type_int.Instance);
            writer.WriteProperty("W", instance.W, ES3Type_int.Instance);
            writer.WriteProperty("H", instance.H, ES3Type_int.Instance);
            writer.WriteProperty("deathDes", instance.deathDes, ES3Type_string.Instance);
            // The weapon and skill id arrays use the long-array serializer. Array length is
            // carried in the data, so an empty array round-trips as empty.
            writer.WriteProperty("weapons", instance.weapons, ES3Type_longArray.Instance);
            writer.WriteProperty("skills", instance.skills, ES3Type_longArray.Instance);
            writer.WriteProperty("noNav", instance.noNav, ES3Type_bool.Instance);
            writer.WriteProperty("addProp", instance.addProp);
            writer.WriteProperty("CreateCard", instance.CreateCard, ES3Type_bool.Instance);
            writer.WriteProperty("notshowInBook", instance.notshowInBook, ES3Type_bool.Instance);
            writer.WriteProperty("showOffset", instance.showOffset, ES3Type_Vector3.Instance);
            writer.WriteProperty("melodes", instance.melodes, ES3Type_string.Instance);
            writer.WriteProperty("melodesId", instance.melodesId, ES3Type_int.Instance);
            writer.WriteProperty("localScaler", instance.localScaler, ES3Type_float.Instance);
            writer.WriteProperty("GiveEquipExp", instance.GiveEquipExp, ES3Type_int.Instance);
            writer.WriteProperty("GiveSkillEquip", instance.GiveSkillEquip, ES3Type_int.Instance);
            // A bool array is written with its own array serializer, not element by element. The
            // read at the lockTrigger case mirrors this.
            writer.WriteProperty("lockTrigger", instance.lockTrigger, ES3Type_boolArray.Instance);
            writer.WriteProperty("notUseLevelDamange", instance.notUseLevelDamange, ES3Type_bool.Instance);
            writer.WriteProperty("equipCardId", instance.equipCardId, ES3Type_long.Instance);
        }

        // Fills an existing CharacterData from the reader. Only fields whose names appear in the
        // data are assigned; every other field keeps whatever value the object already held. For
        // example, data containing only "nameId" and an unrecognised "oldField" sets nameId, skips
        // oldField, and leaves all other fields untouched.
        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (CharacterData)obj;
            // Iterates over names in the order they occur in the data. Each case must consume
            // exactly one value before the next name is read, or the remaining properties would be
            // misaligned.
            foreach(string propertyName in reader.Properties)
            {
                switch(propertyName)
                {
                    
                    // Each case reads with the same serializer the writer used for that key. If a
                    // write call's serializer is changed, the matching Read here must change with
                    // it.
                    case "nameId":
                        instance.nameId = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "desciptionId":
                        instance.desciptionId = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "summontextId":
                        instance.summontextId = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "ShowLevel":
                        instance.ShowLevel = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "CurrentHp":
                        // Read without an explicit serializer, mirroring the untyped write. The
                        // field is assigned the newly read object rather than having its value
                        // copied into the existing one.
                        instance.CurrentHp = reader.Read<UniRx.ReactiveProperty<System.Double>>();
                        break;
                    case "CurrentAp":
                        instance.CurrentAp = reader.Read<UniRx.ReactiveProperty<System.Double>>();
                        break;
                    case "AwardExpMin":
                        instance.AwardExpMin = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "AwardExpMax":
                        instance.AwardExpMax = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "AwardMoneyMin":
                        instance.AwardMoneyMin = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "AwardMoneyMax":
                        instance.AwardMoneyMax = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "AwardSoulMin":
                        instance.AwardSoulMin = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "AwardSoulMax":
                        instance.AwardSoulMax = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "LeftHandWeaponPath":
                        instance.LeftHandWeaponPath = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "LeftHandWeaponLocalPos":
                        instance.LeftHandWeaponLocalPos = reader.Read<UnityEngine.Vector3>(ES3Type_Vector3.Instance);
                        break;
                    case "LeftHandCustom":
                        instance.LeftHandCustom = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "RightHandWeaponPath":
                        instance.RightHandWeaponPath = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "RightHandCustom":
                        instance.RightHandCustom = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "RightHandWeaponLocalPos":
                        instance.RightHandWeaponLocalPos = reader.Read<UnityEngine.Vector3>(ES3Type_Vector3.Instance);
                        break;
                    case "SpeicalJob":
                        instance.SpeicalJob = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "SpeicalSkillConditionses":
                        // The element type is the nested SpeicalSkillConditions type of
                        // CharacterData, and the list is resolved by its generic type like the
                        // other untyped reads.
                        instance.SpeicalSkillConditionses = reader.Read<System.Collections.Generic.List<CharacterData.SpeicalSkillConditions>>();
                        break;
                    case "camp":
                        // The generic argument fixes the enum type, while ES3Type_enum only
                        // handles the encoding. Reading camp as a different enum type would
                        // reinterpret the stored value.
                        instance.camp = reader.Read<GameTypes.CharacterCamp>(ES3Type_enum.Instance);
                        break;
                    case "behaviours":
                        instance.behaviours = reader.Read<System.Collections.Generic.List<System.Int32>>();
                        break;
                    case "RandJob":
                        instance.RandJob = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "RandSkill":
                        instance.RandSkill = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "minSkillNum":
                        instance.minSkillNum = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "maxSkillNum":
                        instance.maxSkillNum = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "battleArea":
                        instance.battleArea = reader.Read<System.Single>(ES3Type_float.Instance);
                        break;
                    case "ownerSkillType":
                        instance.ownerSkillType = reader.Read<GameTypes.QualityType>(ES3Type_enum.Instance);
                        break;
                    case "downCheck":
                        instance.downCheck = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "matsColor":
                        // Colors are stored keyed by string. The dictionary read here replaces the
                        // field's previous dictionary entirely rather than merging entries into
                        // it.
                        instance.matsColor = reader.Read<System.Collections.Generic.Dictionary<System.String, UnityEngine.Color>>();
                        break;
                    case "meshs":
                        instance.meshs = reader.Read<System.Collections.Generic.List<System.String>>();
                        break;
                    case "useCreated":
                        instance.useCreated = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "useBehaivourTree":
                        instance.useBehaivourTree = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "btpath":
                        instance.btpath = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "luaAIPath":
                        instance.luaAIPath = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "noCombineMesh":
                        instance.noCombineMesh = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "tempId":
                        // Both ids are read as Int64 to match the ES3Type_long writes. This keeps
                        // values beyond the 32-bit range intact.
                        instance.tempId = reader.Read<System.Int64>(ES3Type_long.Instance);
                        break;
                    case "Cid":
                        instance.Cid = reader.Read<System.Int64>(ES3Type_long.Instance);
                        break;
                    case "fsmpath":
                        instance.fsmpath = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "changeCC":
                        instance.changeCC = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "icon":
                        instance.icon = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "showPos":
                        instance.showPos = reader.Read<UnityEngine.Vector3>(ES3Type_Vector3.Instance);
                        break;
                    case "cnName":
                        instance.cnName = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "sex":
                        instance.sex = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "battleInfo":
                        // Hands the nested object to ES3Type_BattleData, which must already be
                        // constructed so that its Instance is non-null when this runs.
                        instance.battleInfo = reader.Read<BattleData>(ES3Type_BattleData.Instance);
                        break;
                    case "Desc":
                        instance.Desc = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "characterModelPath":
                        instance.characterModelPath = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "bossBattleSkills":
                        instance.bossBattleSkills = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "StartDiaglogue":
                        // The four dialogue lists use untyped reads of List of String.
                        // CardDiaglogue, by contrast, is a single string read with ES3Type_string.
                        instance.StartDiaglogue = reader.Read<System.Collections.Generic.List<System.String>>();
                        break;
                    case "AtkDiaglogue":
                        instance.AtkDiaglogue = reader.Read<System.Collections.Generic.List<System.String>>();
                        break;
                    case "DyingDialogue":
                        instance.DyingDialogue = reader.Read<System.Collections.Generic.List<System.String>>();
                        break;
                    case "DeadDiaglogue":
                        instance.DeadDiaglogue = reader.Read<System.Collections.Generic.List<System.String>>();
                        break;
                    case "CardDiaglogue":
                        instance.CardDiaglogue = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "soulWeapon":
                        instance.soulWeapon = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "BirthYear":
                        instance.BirthYear = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "DeathYear":
                        instance.DeathYear = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "B":
                        instance.B = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "W":
                        instance.W = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "H":
                        instance.H = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "deathDes":
                        instance.deathDes = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "weapons":
                        // Both id arrays come back as new Int64 arrays sized from the stored data,
                        // replacing any existing arrays on the instance.
                        instance.weapons = reader.Read<System.Int64[]>(ES3Type_longArray.Instance);
                        break;
                    case "skills":
                        instance.skills = reader.Read<System.Int64[]>(ES3Type_longArray.Instance);
                        break;
                    case "noNav":
                        instance.noNav = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "addProp":
                        // AddPropInfo elements are resolved from the generic type, matching the
                        // untyped write of addProp.
                        instance.addProp = reader.Read<System.Collections.Generic.List<AddPropInfo>>();
                        break;
                    case "CreateCard":
                        instance.CreateCard = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "notshowInBook":
                        instance.notshowInBook = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "showOffset":
                        instance.showOffset = reader.Read<UnityEngine.Vector3>(ES3Type_Vector3.Instance);
                        break;
                    case "melodes":
                        instance.melodes = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "melodesId":
                        instance.melodesId = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "localScaler":
                        instance.localScaler = reader.Read<System.Single>(ES3Type_float.Instance);
                        break;
                    case "GiveEquipExp":
                        instance.GiveEquipExp = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "GiveSkillEquip":
                        instance.GiveSkillEquip = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "lockTrigger":
                        // Mirrors the boolArray write. The resulting array length is whatever was
                        // saved, not a fixed size.
                        instance.lockTrigger = reader.Read<System.Boolean[]>(ES3Type_boolArray.Instance);
                        break;
                    case "notUseLevelDamange":
                        instance.notUseLevelDamange = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "equipCardId":
                        instance.equipCardId = reader.Read<System.Int64>(ES3Type_long.Instance);
                        break;
                    // Unknown names, including keys from older data with different spellings, are
                    // skipped so the reader moves past their value. Without Skip the next loop
                    // iteration would try to read that value as a property name.
                    default:
                        reader.Skip();
                        break;
                }
            }
        }
        
        // Used when no target object exists yet. It creates a fresh CharacterData, so any field
        // absent from the data keeps the value the parameterless constructor and field
        // initializers give it, and then fills it through the instance-based overload.
        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new CharacterData();
            // Delegating here keeps a single mapping from names to fields. Both read paths
            // therefore stay in step whenever a case is added.
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    /// <summary>
    /// Serializes CharacterData arrays by combining the array handling of ES3ArrayType with
    /// ES3Type_CharacterData as the per-element serializer.
    /// </summary>
    public class ES3Type_CharacterDataArray : ES3ArrayType
    {
        /// <summary>
        /// Published by the constructor, like the element type's Instance, for callers that need
        /// the array serializer explicitly.
        /// </summary>
        public static ES3Type Instance;

        /// <summary>
        /// The element serializer is read from the static field at construction time.
        /// ES3Type_CharacterData therefore has to be constructed first, otherwise null is passed to
        /// the base as the element type.
        /// </summary>
        public ES3Type_CharacterDataArray() : base(typeof(CharacterData[]), ES3Type_CharacterData.Instance)
        {
            Instance = this;
        }
    }
}
