/*
 * Maps each SystemType to the resource path of its UI prefab. Initialize fills the table once, and
 * the static GetSystem reads it. The table is static and shared, so Initialize must run only once:
 * a second run calls Dictionary.Add with keys that already exist and throws ArgumentException. The
 * AddToFaviour entry is the only path chosen at runtime.
 */
using System.Collections.Generic;
using UnityEngine;

public class SystemNames : ManagerBase
{
	/// <summary>
	/// Static, so the entries are shared by every SystemNames instance and survive for the lifetime
	/// of the app domain.
	/// </summary>
	static Dictionary<SystemType, string> systems = new Dictionary<SystemType, string>();
	public override void Initialize()
	{
		base.Initialize();
		// Paths are relative prefab paths. Some have a folder, such as BagSystem/BagSystem, and
		// some are bare, such as MUILoading. Folder and file names need not match the enum: Bag
		// and BagInteratorSystem both end in BagSystem but use different folders.
		systems.Add(SystemType.Loading, "MUILoading");
		systems.Add(SystemType.Bag, "BagSystem/BagSystem");
		systems.Add(SystemType.Charpter, "ChapterSystem/ChapterSystem");
		systems.Add(SystemType.Team, "TeamSystem/TeamSystem");
		systems.Add(SystemType.OnFight, "TeamSystem/OnFightView");
		systems.Add(SystemType.MainMap, "MapSystem/MainMapSystem");
		systems.Add(SystemType.Slash, "SlashSystem/SlashView");
		systems.Add(SystemType.ContentEvent, "MCSEventSystem/ContentEventPanel");
		systems.Add(SystemType.CitySelect, "OrignalSystem/CitySelectSystem");
		systems.Add(SystemType.ContentTip, "ContentTip/ContentTips");
		systems.Add(SystemType.PropStore, "StoreSystem/StoreSystem");
		systems.Add(SystemType.Talk, "TalkSystem/TalkSystem");
		systems.Add(SystemType.BattleHUDSystem, "BattleCtrlSystem/BattleCtrlHUD");
		systems.Add(SystemType.PickedSystem, "PickSystem/PickSystem");
		systems.Add(SystemType.HatredSystem, "HatredSystem/HatredSystem");
		systems.Add(SystemType.SkillSystem, "SkillSystem/SkillSystem");
		systems.Add(SystemType.CharacterCreator, "CharacterCreatorSystem/CharacterCreatorSystem");
		// The Moon and Sun hallow entries and HallowSystem share the HallowSystem folder but name
		// different prefabs.
		systems.Add(SystemType.MoonHallowSystem, "HallowSystem/MoonHallowSystem");
		systems.Add(SystemType.SunHallowSystem, "HallowSystem/SunHallowSystem");
		// SoulSystem, ShowDropSystem and QuestSystem are stored as bare names with no folder
		// prefix.
		systems.Add(SystemType.SoulSystem, "SoulSystem");
		systems.Add(SystemType.ShowDropSystem, "DropSystem");
		systems.Add(SystemType.BagInteratorSystem, "BagInteratorSystem/BagSystem");
		systems.Add(SystemType.PickedCardSystem, "CardPickSystem/CardPickSystem");
		systems.Add(SystemType.QuestSystem, "QuestSystem");
		systems.Add(SystemType.SkillStore, "SkillStore/SkillStore");
		systems.Add(SystemType.GodSkillSystem, "GodSkillWheel/GodSkillWheel");
		systems.Add(SystemType.GodInteratorSystem, "BagInteratorSystem/GodInteratorSystem");
		systems.Add(SystemType.CombineSystem, "CombineSystem/CombineSystem");
		systems.Add(SystemType.CombineBagSystem, "CombineSystem/CombineBagSystem");
		systems.Add(SystemType.AwardsSystem, "AwardsSystem/AwardsSystem");
		systems.Add(SystemType.NumberAlert, "Alerts/NumberAlert");
		systems.Add(SystemType.HPGrid, "HpGrid/HpGrid");
		systems.Add(SystemType.GuideSystem, "GuideTips/GuideTips");
		systems.Add(SystemType.PropSystem, "PropSystem/PropSystem");
		systems.Add(SystemType.AmountSelection, "Alerts/AmountSelection");
		systems.Add(SystemType.UsePropAmountSystem, "Alerts/UsePropAmount");
		systems.Add(SystemType.RuneTips, "Rune/Runes");
		systems.Add(SystemType.TaskSystem, "TaskSystem/TaskSystem");
		systems.Add(SystemType.BagEquipChangeSystem, "BagInteratorSystem/BagEquipChangeSystem");
		systems.Add(SystemType.BagEquipHallowSystem, "BagInteratorSystem/BagEquipHallowSystem");
		systems.Add(SystemType.SellSelection, "Alerts/SellSelection");
		systems.Add(SystemType.AwardAddtive, "AwardAddtive/AwardAddtive");
		systems.Add(SystemType.SaveMgrSystem, "SaveMgrSystem/SaveMgrSystem");
		systems.Add(SystemType.CreateSaveSystem, "CreateSaveSystem/CreateSaveSystem");
		systems.Add(SystemType.RandomStoreSystem, "RandomStoreSystem/RandomStoreSystem");
		systems.Add(SystemType.PickWaySystem, "PickWaySystem/PickWay");
		systems.Add(SystemType.PickPropCardSystem, "GuessPropSystem/PickPropCardSystem");
		systems.Add(SystemType.ShowMonsterInfoSystem, "ShowMonsterInfoSystem/ShowMonsterInfoSystem");
		systems.Add(SystemType.PickPropSystem, "PickPropSystem/PickPropSystem");
		systems.Add(SystemType.ChapterContentSystem, "ChapterContentSystem/ChapterContentSystem");
		systems.Add(SystemType.WithDrawSystem, "WithDrawSystem/WithDrawSystem");
		systems.Add(SystemType.HallowSystem, "HallowSystem/HallowSlots");
		systems.Add(SystemType.BuffEffectSystem, "BuffEffectSystem/BuffEffect");
		systems.Add(SystemType.CharacterSelector, "CharacterSelector/CharacterSelector");
		systems.Add(SystemType.PropUseMenu, "PropUseMenu/PropUseMenu");
		systems.Add(SystemType.ForgeSystem, "ForgeSystem/ForgeSystem");
		systems.Add(SystemType.MedicalSystem, "MedicalSystem/MedicalSystem");
		systems.Add(SystemType.MagicalRingSystem, "MagicalRingSystem/MagicalRingSystem");
		systems.Add(SystemType.EnchantSystem, "EnchantSystem/EnchantSystem");
		systems.Add(SystemType.SystemWheelPicker, "SystemWheel/SystemWheelPicker");
		systems.Add(SystemType.BramstSystem, "BramstSystem/BramstSystem");
		// Resolved once, when Initialize runs: if isTrail is true the entry is AddToFaviour,
		// otherwise MainFaviour. Changing the flag later does not change the stored path. This
		// line also needs the FacadeMgr singleton to exist already.
		systems.Add(SystemType.AddToFaviour, MonoSingleton<FacadeMgr>.Instance.isTrail ? "AddToFaviour" : "MainFaviour");
		systems.Add(SystemType.OpenSystem, "NewSystemOpen/NewSystemOpen");
		systems.Add(SystemType.DialogSystem, "DialogSystem/DialogSystem");
		systems.Add(SystemType.RecoverySystem, "RecoverySystem/RecoverySystem");
		systems.Add(SystemType.CookingSystem, "CookingSystem/CookingSystem");
		systems.Add(SystemType.ShowCurrentPosView, "ShowCurrentPosView");
		systems.Add(SystemType.BookSystem, "BookSystem/BookSystem");
		systems.Add(SystemType.DifficultySelection, "DifficultySelection/DifficultySelection");
		systems.Add(SystemType.CreateFinishSave, "CreateFinishSave/CreateFinishSave");
		systems.Add(SystemType.HighestContentTip, "ContentTip/HighestContentTips");
		systems.Add(SystemType.GuideBookSystem, "GuideBook/GuideBookSystem");
		systems.Add(SystemType.GetHePropSystem, "GetHePropSystem/GetHePropSystem");
	}
	/// <summary>
	/// A plain indexer lookup. A type that was never registered throws KeyNotFoundException rather
	/// than returning null, and every lookup fails the same way if Initialize has not run yet.
	/// </summary>
	public static string GetSystem(SystemType type)
	{
		return systems[type];

	}
}
