/*
 * Easy Save 3 serializer for GameDataMgr, the saved game state. WriteObject stores each member
 * under a string key, using WriteProperty for accessible members and WritePrivateField, which
 * reads a field by its name, for non-public ones. ReadObject walks the keys found in the file,
 * reads each known key as a fixed type and assigns it directly or sets the private field by name;
 * unknown keys are skipped. ReadObject<T>(reader) builds a new GameDataMgr and fills it this way,
 * and the array type reuses the element serializer in Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ES3Types
{
    /// <summary>
    /// Lists the member names this type handles, in the same order WriteObject writes them. Adding
    /// a saved member means adding its name here, a write call in WriteObject and a matching case
    /// in ReadObject; the three strings must agree exactly, because a key with no matching case is
    /// skipped on load and the field keeps its constructor value.
    /// </summary>
    [ES3Properties(
        "equipedCards", "NpcCardSave", "playCardCharacters", "CreateCreatorAddAP",
        "charId", "mapCharacterInfos", "money", "elementstones", "stars",
         "skillPoint", "stima", "springUsed",
        "BaseStima", "addStima", "negtive", "maxnNegtive",
        "job0Coin", "job1Coin", "job2Coin", "job3Coin", "job4Coin",
        "questStatus", "events", "finishCaches", "SEAudio", "BGMAudio", "SoundAudio",
         "expPercentBase",
         "battlePointBase", "moneyPercentBase", "MistRing", "newProps", "BattleTreasureAwardsTime", "OpenMist", "currentLevel",
        "BattleResult", "BattleSpeicalState", "currentPassEvent", "godBattleData", "init", "behaviourPointBase", "behaviourPointAdd",
    "darknessComing", "OverGameTime", "isOverGame", "wantOverInit", "aisTrail", "ashowflag", "inheritSoul", "familyHeirloom"
    , "GoodDegree", "isMapFinalBossBattle", "isFlipingEventCard"
    , "lastCreateSoulId", "hallowMapSaves", "hallowReleaseInfo"
    , "GameTime", "KillNum", "DeadNum", "BattleWin", "BattleFail", "CardWin", "ExcavateTime", "FishingTime", "CookingTime",
    "ForgeTime", "mapsSave", "currentMapRootName", "movedMapsCahce", "overedMapsCaches",
    "currentCardIndex", "CurrentDepth", "openMaphistory", "orignalMapName", "ExcavateRecord", "levelSelect",
    "onfightDatas", "sigleFight"
        , "T1", "T2", "T3",
        "props", "propId", "buyHistory", "skillChainsStores")]
    public class ES3Type_GameDataMgr : ES3ObjectType
    {
        /// <summary>
        /// Set by the constructor; ES3Type_GameDataMgrArray reads it when it is constructed, so
        /// this type has to be created first or the array type gets null.
        /// </summary>
        public static ES3Type Instance = null;

        public ES3Type_GameDataMgr() : base(typeof(GameDataMgr)) { Instance = this; }
        /// <summary>
        /// Key order here does not matter for loading, since ReadObject dispatches on each name as
        /// it meets it. Value types such as int, float, bool, long and string are written with an
        /// explicit ES3Type, while collections, ReactiveProperty values and custom classes are
        /// passed without one so Easy Save picks the serializer from the value's type. Renaming a
        /// key here without changing ReadObject makes that value unreadable, and saves made with an
        /// old key fall to the default case and are skipped.
        /// </summary>
        protected override void WriteObject(object obj, ES3Writer writer)
        {
            var instance = (GameDataMgr)obj;
            // WritePrivateField looks up a non-public field by this exact name through reflection,
            // so the string must match the field's name in GameDataMgr, both here and in the
            // SetPrivateField call in ReadObject; equipedCards is read back as a long array.
            writer.WritePrivateField("equipedCards", instance);
            // No explicit ES3Type is given, so this dictionary of CardPlayerSave values is written
            // with a serializer chosen from its type.
            writer.WriteProperty("NpcCardSave", instance.NpcCardSave);
            writer.WriteProperty("playCardCharacters", instance.playCardCharacters);
            writer.WriteProperty("CreateCreatorAddAP", instance.CreateCreatorAddAP, ES3Type_int.Instance);
            writer.WritePrivateField("charId", instance);
            writer.WriteProperty("mapCharacterInfos", instance.mapCharacterInfos);
            // money, elementstones, stars and skillPoint are UniRx ReactiveProperty<long> objects
            // and stima a ReactiveProperty<int>; each is written as a whole object, and ReadObject
            // assigns the object read back to the field rather than setting Value on the existing
            // one.
            writer.WriteProperty("money", instance.money);
            writer.WriteProperty("elementstones", instance.elementstones);
            writer.WriteProperty("stars", instance.stars);
            writer.WriteProperty("skillPoint", instance.skillPoint);
            writer.WriteProperty("stima", instance.stima);
            writer.WritePrivateField("springUsed", instance);
            writer.WriteProperty("BaseStima", instance.BaseStima, ES3Type_int.Instance);
            writer.WriteProperty("addStima", instance.addStima, ES3Type_int.Instance);
            writer.WriteProperty("negtive", instance.negtive);
            writer.WriteProperty("maxnNegtive", instance.maxnNegtive, ES3Type_int.Instance);
            // The five job coin counters are private ReactiveProperty<long> fields, written with
            // one key per field and restored in ReadObject through SetPrivateField by the same
            // names.
            writer.WritePrivateField("job0Coin", instance);
            writer.WritePrivateField("job1Coin", instance);
            writer.WritePrivateField("job2Coin", instance);
            writer.WritePrivateField("job3Coin", instance);
            writer.WritePrivateField("job4Coin", instance);
            writer.WriteProperty("questStatus", instance.questStatus);
            writer.WriteProperty("events", instance.events);
            writer.WriteProperty("finishCaches", instance.finishCaches);
            // Three audio settings saved as floats with ES3Type_float and read back with the same
            // type.
            writer.WriteProperty("SEAudio", instance.SEAudio, ES3Type_float.Instance);
            writer.WriteProperty("BGMAudio", instance.BGMAudio, ES3Type_float.Instance);
            writer.WriteProperty("SoundAudio", instance.SoundAudio, ES3Type_float.Instance);
            // Private fields whose read types in ReadObject are fixed: expPercentBase and
            // moneyPercentBase as double, battlePointBase as int, and these must stay in line with
            // the fields' declared types.
            writer.WritePrivateField("expPercentBase", instance);
            writer.WritePrivateField("battlePointBase", instance);
            writer.WritePrivateField("moneyPercentBase", instance);
            writer.WriteProperty("MistRing", instance.MistRing, ES3Type_bool.Instance);
            writer.WritePrivateField("newProps", instance);
            writer.WriteProperty("BattleTreasureAwardsTime", instance.BattleTreasureAwardsTime, ES3Type_float.Instance);
            writer.WriteProperty("OpenMist", instance.OpenMist, ES3Type_bool.Instance);
            writer.WriteProperty("currentLevel", instance.currentLevel, ES3Type_string.Instance);
            writer.WriteProperty("BattleResult", instance.BattleResult, ES3Type_int.Instance);
            writer.WriteProperty("BattleSpeicalState", instance.BattleSpeicalState, ES3Type_int.Instance);
            writer.WriteProperty("currentPassEvent", instance.currentPassEvent);
            writer.WriteProperty("godBattleData", instance.godBattleData);
            writer.WriteProperty("init", instance.init, ES3Type_bool.Instance);
            writer.WriteProperty("behaviourPointBase", instance.behaviourPointBase, ES3Type_int.Instance);
            writer.WriteProperty("behaviourPointAdd", instance.behaviourPointAdd, ES3Type_int.Instance);
            writer.WriteProperty("darknessComing", instance.darknessComing, ES3Type_int.Instance);
            writer.WriteProperty("OverGameTime", instance.OverGameTime, ES3Type_int.Instance);
            writer.WriteProperty("isOverGame", instance.isOverGame, ES3Type_bool.Instance);
            writer.WriteProperty("wantOverInit", instance.wantOverInit, ES3Type_bool.Instance);
            writer.WriteProperty("aisTrail", instance.aisTrail, ES3Type_bool.Instance);
            writer.WriteProperty("ashowflag", instance.ashowflag, ES3Type_bool.Instance);
            writer.WriteProperty("inheritSoul", instance.inheritSoul, ES3Type_bool.Instance);
            writer.WriteProperty("familyHeirloom", instance.familyHeirloom, ES3Type_bool.Instance);
            writer.WriteProperty("GoodDegree", instance.GoodDegree, ES3Type_int.Instance);
            writer.WritePrivateField("isMapFinalBossBattle", instance);
            writer.WriteProperty("isFlipingEventCard", instance.isFlipingEventCard, ES3Type_bool.Instance);
            // lastCreateSoulId is a long, so it uses ES3Type_long and is read back as Int64 with
            // the same serializer.
            writer.WriteProperty("lastCreateSoulId", instance.lastCreateSoulId, ES3Type_long.Instance);
            writer.WriteProperty("hallowMapSaves", instance.hallowMapSaves);
            writer.WriteProperty("hallowReleaseInfo", instance.hallowReleaseInfo);
            // GameTime is written as a float and the counters that follow as ints, each with its
            // explicit ES3Type.
            writer.WriteProperty("GameTime", instance.GameTime, ES3Type_float.Instance);
            writer.WriteProperty("KillNum", instance.KillNum, ES3Type_int.Instance);
            writer.WriteProperty("DeadNum", instance.DeadNum, ES3Type_int.Instance);
            writer.WriteProperty("BattleWin", instance.BattleWin, ES3Type_int.Instance);
            writer.WriteProperty("BattleFail", instance.BattleFail, ES3Type_int.Instance);
            writer.WriteProperty("CardWin", instance.CardWin, ES3Type_int.Instance);
            writer.WriteProperty("ExcavateTime", instance.ExcavateTime, ES3Type_int.Instance);
            writer.WriteProperty("FishingTime", instance.FishingTime, ES3Type_int.Instance);
            writer.WriteProperty("CookingTime", instance.CookingTime, ES3Type_int.Instance);
            writer.WriteProperty("ForgeTime", instance.ForgeTime, ES3Type_int.Instance);
            writer.WriteProperty("mapsSave", instance.mapsSave);
            writer.WriteProperty("currentMapRootName", instance.currentMapRootName);
            // These two string lists are stored under keys spelled exactly as here, and the case
            // labels in ReadObject must use the same spelling.
            writer.WriteProperty("movedMapsCahce", instance.movedMapsCahce);
            writer.WriteProperty("overedMapsCaches", instance.overedMapsCaches);
            writer.WriteProperty("currentCardIndex", instance.currentCardIndex, ES3Type_int.Instance);
            writer.WriteProperty("CurrentDepth", instance.CurrentDepth, ES3Type_int.Instance);
            // openMaphistory is written as a Queue<string> and read back as a Queue<string>.
            writer.WriteProperty("openMaphistory", instance.openMaphistory);
            writer.WriteProperty("orignalMapName", instance.orignalMapName, ES3Type_string.Instance);
            writer.WriteProperty("ExcavateRecord", instance.ExcavateRecord);
            writer.WriteProperty("levelSelect", instance.levelSelect, ES3Type_int.Instance);
            writer.WriteProperty("onfightDatas", instance.onfightDatas);
            writer.WriteProperty("sigleFight", instance.sigleFight);
            // T1, T2 and T3 are bool arrays written and read with ES3Type_boolArray.
            writer.WriteProperty("T1", instance.T1, ES3Type_boolArray.Instance);
            writer.WriteProperty("T2", instance.T2, ES3Type_boolArray.Instance);
            writer.WriteProperty("T3", instance.T3, ES3Type_boolArray.Instance);
            writer.WriteProperty("props", instance.props);
            writer.WritePrivateField("propId", instance);
            writer.WriteProperty("buyHistory", instance.buyHistory);
            // skillChainsStores is a private HashSet<string> and is the last key, matching the end
            // of the attribute list.
            writer.WritePrivateField("skillChainsStores", instance);
        }

        /// <summary>
        /// Fills an existing GameDataMgr from the properties the reader finds, in file order. Each
        /// case reads a value of a fixed type, so the type read for a key has to match what
        /// WriteObject wrote under it. Keys absent from the file leave their fields untouched, so
        /// the object keeps its prior values for them. A key seen twice is assigned twice and the
        /// later value wins. Public members are assigned directly; private ones go through
        /// SetPrivateField by field name.
        /// </summary>
        protected override void ReadObject<T>(ES3Reader reader, object obj)
        {
            var instance = (GameDataMgr)obj;
            foreach (string propertyName in reader.Properties)
            {
                switch (propertyName)
                {
                    case "equipedCards":
                        // Private fields are read with Read<T>() and no ES3Type, so the serializer
                        // comes from the type argument, and the value is stored by reflection into
                        // the field named by the first argument.
                        reader.SetPrivateField("equipedCards", reader.Read<System.Int64[]>(), instance);
                        break;
                    case "NpcCardSave":
                        instance.NpcCardSave = reader.Read<System.Collections.Generic.Dictionary<System.String, CardPlayerSave>>();
                        break;
                    case "playCardCharacters":
                        instance.playCardCharacters = reader.Read<System.Collections.Generic.Dictionary<System.String, System.Boolean>>();
                        break;
                    case "CreateCreatorAddAP":
                        instance.CreateCreatorAddAP = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "charId":
                        reader.SetPrivateField("charId", reader.Read<System.Int64>(), instance);
                        break;
                    case "mapCharacterInfos":
                        instance.mapCharacterInfos = reader.Read<System.Collections.Generic.Dictionary<System.Int64, CharacterData>>();
                        break;
                    case "money":
                        // The reader is not given the object money currently holds, and the field
                        // is assigned whatever it returns; subscriptions made on the earlier
                        // ReactiveProperty are not carried over to the one read back. The same
                        // holds for every ReactiveProperty member below.
                        instance.money = reader.Read<UniRx.ReactiveProperty<System.Int64>>();
                        break;
                    case "elementstones":
                        instance.elementstones = reader.Read<UniRx.ReactiveProperty<System.Int64>>();
                        break;
                    case "stars":
                        instance.stars = reader.Read<UniRx.ReactiveProperty<System.Int64>>();
                        break;
                    case "skillPoint":
                        instance.skillPoint = reader.Read<UniRx.ReactiveProperty<System.Int64>>();
                        break;
                    case "stima":
                        instance.stima = reader.Read<UniRx.ReactiveProperty<System.Int32>>();
                        break;
                    case "springUsed":
                        reader.SetPrivateField("springUsed", reader.Read<System.Collections.Generic.Dictionary<System.String, System.Boolean>>(), instance);
                        break;
                    case "BaseStima":
                        instance.BaseStima = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "addStima":
                        instance.addStima = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "negtive":
                        instance.negtive = reader.Read<UniRx.ReactiveProperty<System.Int32>>();
                        break;
                    case "maxnNegtive":
                        instance.maxnNegtive = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "job0Coin":
                        reader.SetPrivateField("job0Coin", reader.Read<UniRx.ReactiveProperty<System.Int64>>(), instance);
                        break;
                    case "job1Coin":
                        reader.SetPrivateField("job1Coin", reader.Read<UniRx.ReactiveProperty<System.Int64>>(), instance);
                        break;
                    case "job2Coin":
                        reader.SetPrivateField("job2Coin", reader.Read<UniRx.ReactiveProperty<System.Int64>>(), instance);
                        break;
                    case "job3Coin":
                        reader.SetPrivateField("job3Coin", reader.Read<UniRx.ReactiveProperty<System.Int64>>(), instance);
                        break;
                    case "job4Coin":
                        reader.SetPrivateField("job4Coin", reader.Read<UniRx.ReactiveProperty<System.Int64>>(), instance);
                        break;
                    case "questStatus":
                        instance.questStatus = reader.Read<System.Collections.Generic.Dictionary<System.String, QuestStatus>>();
                        break;
                    case "events":
                        instance.events = reader.Read<System.Collections.Generic.Dictionary<System.String, EventConditionConfig>>();
                        break;
                    case "finishCaches":
                        // finishCaches uses FinishInfo objects as dictionary keys; they are
                        // rebuilt from the file, so lookups in the loaded dictionary depend on how
                        // FinishInfo compares keys.
                        instance.finishCaches = reader.Read<System.Collections.Generic.Dictionary<FinishInfo, System.Boolean>>();
                        break;
                    case "SEAudio":
                        instance.SEAudio = reader.Read<System.Single>(ES3Type_float.Instance);
                        break;
                    case "BGMAudio":
                        instance.BGMAudio = reader.Read<System.Single>(ES3Type_float.Instance);
                        break;
                    case "SoundAudio":
                        instance.SoundAudio = reader.Read<System.Single>(ES3Type_float.Instance);
                        break;
                    case "expPercentBase":
                        // expPercentBase and moneyPercentBase are read as double and
                        // battlePointBase as int; these types must match the private fields for
                        // SetPrivateField to store them.
                        reader.SetPrivateField("expPercentBase", reader.Read<System.Double>(), instance);
                        break;
                    case "battlePointBase":
                        reader.SetPrivateField("battlePointBase", reader.Read<System.Int32>(), instance);
                        break;
                    case "moneyPercentBase":
                        reader.SetPrivateField("moneyPercentBase", reader.Read<System.Double>(), instance);
                        break;
                    case "MistRing":
                        instance.MistRing = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "newProps":
                        reader.SetPrivateField("newProps", reader.Read<System.Collections.Generic.List<EquipData>>(), instance);
                        break;
                    case "BattleTreasureAwardsTime":
                        instance.BattleTreasureAwardsTime = reader.Read<System.Single>(ES3Type_float.Instance);
                        break;
                    case "OpenMist":
                        instance.OpenMist = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "currentLevel":
                        instance.currentLevel = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "BattleResult":
                        instance.BattleResult = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "BattleSpeicalState":
                        instance.BattleSpeicalState = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "currentPassEvent":
                        // currentPassEvent and godBattleData are custom classes read with no
                        // explicit ES3Type, so their serializers are found from the type argument.
                        instance.currentPassEvent = reader.Read<EventConfig>();
                        break;
                    case "godBattleData":
                        instance.godBattleData = reader.Read<GodBattleSkillData>();
                        break;
                    case "init":
                        instance.init = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "behaviourPointBase":
                        instance.behaviourPointBase = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "behaviourPointAdd":
                        instance.behaviourPointAdd = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "darknessComing":
                        instance.darknessComing = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "OverGameTime":
                        instance.OverGameTime = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "isOverGame":
                        instance.isOverGame = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "wantOverInit":
                        instance.wantOverInit = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "aisTrail":
                        instance.aisTrail = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "ashowflag":
                        instance.ashowflag = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "inheritSoul":
                        instance.inheritSoul = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "familyHeirloom":
                        instance.familyHeirloom = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "GoodDegree":
                        instance.GoodDegree = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "isMapFinalBossBattle":
                        reader.SetPrivateField("isMapFinalBossBattle", reader.Read<System.Boolean>(), instance);
                        break;
                    case "isFlipingEventCard":
                        instance.isFlipingEventCard = reader.Read<System.Boolean>(ES3Type_bool.Instance);
                        break;
                    case "lastCreateSoulId":
                        instance.lastCreateSoulId = reader.Read<System.Int64>(ES3Type_long.Instance);
                        break;
                    case "hallowMapSaves":
                        instance.hallowMapSaves = reader.Read<System.Collections.Generic.Dictionary<System.String, HallowMapSave>>();
                        break;
                    case "hallowReleaseInfo":
                        instance.hallowReleaseInfo = reader.Read<System.Collections.Generic.Dictionary<System.String, System.Boolean>>();
                        break;
                    case "GameTime":
                        instance.GameTime = reader.Read<System.Single>(ES3Type_float.Instance);
                        break;
                    case "KillNum":
                        instance.KillNum = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "DeadNum":
                        instance.DeadNum = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "BattleWin":
                        instance.BattleWin = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "BattleFail":
                        instance.BattleFail = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "CardWin":
                        instance.CardWin = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "ExcavateTime":
                        instance.ExcavateTime = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "FishingTime":
                        instance.FishingTime = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "CookingTime":
                        instance.CookingTime = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "ForgeTime":
                        instance.ForgeTime = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "mapsSave":
                        instance.mapsSave = reader.Read<System.Collections.Generic.Dictionary<System.String, MapSaveData>>();
                        break;
                    case "currentMapRootName":
                        instance.currentMapRootName = reader.Read<UniRx.ReactiveProperty<System.String>>();
                        break;
                    case "movedMapsCahce":
                        instance.movedMapsCahce = reader.Read<System.Collections.Generic.List<System.String>>();
                        break;
                    case "overedMapsCaches":
                        instance.overedMapsCaches = reader.Read<System.Collections.Generic.List<System.String>>();
                        break;
                    case "currentCardIndex":
                        instance.currentCardIndex = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "CurrentDepth":
                        instance.CurrentDepth = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "openMaphistory":
                        instance.openMaphistory = reader.Read<System.Collections.Generic.Queue<System.String>>();
                        break;
                    case "orignalMapName":
                        instance.orignalMapName = reader.Read<System.String>(ES3Type_string.Instance);
                        break;
                    case "ExcavateRecord":
                        // ExcavateRecord is a two-level dictionary, from a string key to a map
                        // from int to GameDataMgr.ExcavateState, read whole in one call.
                        instance.ExcavateRecord = reader.Read<System.Collections.Generic.Dictionary<System.String, System.Collections.Generic.Dictionary<System.Int32, GameDataMgr.ExcavateState>>>();
                        break;
                    case "levelSelect":
                        instance.levelSelect = reader.Read<System.Int32>(ES3Type_int.Instance);
                        break;
                    case "onfightDatas":
                        // onfightDatas is a list whose elements are each a ReactiveProperty<long>,
                        // read back as one list.
                        instance.onfightDatas = reader.Read<System.Collections.Generic.List<UniRx.ReactiveProperty<System.Int64>>>();
                        break;
                    case "sigleFight":
                        instance.sigleFight = reader.Read<UniRx.ReactiveProperty<System.Int64>>();
                        break;
                    case "T1":
                        instance.T1 = reader.Read<System.Boolean[]>(ES3Type_boolArray.Instance);
                        break;
                    case "T2":
                        instance.T2 = reader.Read<System.Boolean[]>(ES3Type_boolArray.Instance);
                        break;
                    case "T3":
                        instance.T3 = reader.Read<System.Boolean[]>(ES3Type_boolArray.Instance);
                        break;
                    case "props":
                        instance.props = reader.Read<System.Collections.Generic.Dictionary<System.Int64, EquipData>>();
                        break;
                    case "propId":
                        reader.SetPrivateField("propId", reader.Read<System.Int64>(), instance);
                        break;
                    case "buyHistory":
                        // buyHistory is a nested dictionary from string to string to
                        // GameDataMgr.BuyHistory, read whole in one call.
                        instance.buyHistory = reader.Read<System.Collections.Generic.Dictionary<System.String, System.Collections.Generic.Dictionary<System.String, GameDataMgr.BuyHistory>>>();
                        break;
                    case "skillChainsStores":
                        reader.SetPrivateField("skillChainsStores", reader.Read<System.Collections.Generic.HashSet<System.String>>(), instance);
                        break;
                    default:
                        // Any key with no case, such as one from a removed member, is consumed
                        // with Skip so the reader moves on to the next property and the rest of
                        // the object still loads.
                        reader.Skip();
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a fresh GameDataMgr with its parameterless constructor and then fills it, so
        /// members missing from the file keep constructor defaults; for example, a save without a
        /// levelSelect key leaves levelSelect at whatever the constructor or field initializer
        /// gives it.
        /// </summary>
        protected override object ReadObject<T>(ES3Reader reader)
        {
            var instance = new GameDataMgr();
            ReadObject<T>(reader, instance);
            return instance;
        }
    }

    public class ES3Type_GameDataMgrArray : ES3ArrayType
    {
        public static ES3Type Instance;

        /// <summary>
        /// Passes ES3Type_GameDataMgr.Instance as the element serializer; if that type has not been
        /// constructed yet, the value passed is null.
        /// </summary>
        public ES3Type_GameDataMgrArray() : base(typeof(GameDataMgr[]), ES3Type_GameDataMgr.Instance)
        {
            Instance = this;
        }
    }
}
