/*
 * Saves and loads the game through GameSaveMgr, then checks what comes back. Boot logs in,
 * replaces the game data with a fresh one and returns a list that collects each error or exception
 * logged after that point. The first test fills game data by hand, saves once, loads the single
 * file written and compares the new game data with what was set. The second checks that both
 * volumes read 1 before any save, then saves only the sound-effect volume and reloads.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game's save path (GameSaveMgr over ES3 with the game's own ES3Types serializers).
public class SaveDataTests
{
    [Fact]
    public void A_saved_game_loads_back_with_its_money_props_created_hero_and_hallow_places()
    {
        try
        {
            var errors = Boot();
            var gd = FacadeMgr.gameData;
            // The hero is created with Cid 7, the id that the equip's ownerId and
            // mapCharacterInfos[7] refer to.
            var hero = new CharacterCreateModule(7, GameTypes.JobType.战士).characterData;
            hero.cnName = "Test Hero";
            hero.battleInfo.exp = 50;
            gd.SimulatorData(new List<CharacterData> { hero });
            gd.money.Value = 1234;
            gd.AddEquip(new EquipData { id = gd.GetPropId(), propId = "5102", ownerId = 7 });
            gd.AddEquip(new EquipData { id = gd.GetPropId(), propId = "5101", num = 12 });
            gd.CurrentDepth = 2;
            gd.currentCardIndex = 5;
            gd.hallowMapSaves = new Dictionary<string, HallowMapSave> { ["Test Cave"] = new HallowMapSave() };
            gd.hallowMapSaves["Test Cave"].ChangeHallowSave("H1", CardEventType.Moon);

            GameSaveMgr.SaveGame();
            // Assert.Single checks that the save folder holds exactly one file and returns its
            // path; the loader takes only the file name.
            string file = Assert.Single(Directory.GetFiles(AppConst.savePath));
            GameSaveMgr.LoadAllGameData(Path.GetFileName(file));

            var loaded = FacadeMgr.gameData;
            // Loading puts a new object in FacadeMgr.gameData rather than filling the old one.
            Assert.NotSame(gd, loaded);
            Assert.Equal(1234, loaded.money.Value);
            Assert.Equal(2, loaded.props.Count);
            Assert.Contains(loaded.props.Values, p => p.propId == "5102" && p.ownerId == 7);
            Assert.Contains(loaded.props.Values, p => p.propId == "5101" && p.num == 12);
            var back = loaded.mapCharacterInfos[7];
            Assert.Equal("Test Hero", back.Name);
            Assert.Equal(GameTypes.JobType.战士, back.battleInfo.job);
            Assert.Equal(50, back.battleInfo.exp);
            // Both calls must hand out the same next id, so the loaded counter continues from the
            // saved one.
            Assert.Equal(gd.GetPropId(), loaded.GetPropId());
            Assert.Equal("H1", loaded.hallowMapSaves["Test Cave"].GetCurrentNodeHallow());   // a node-and-depth key read back   // the id counter goes on where it was
            Assert.Empty(errors);
            // a map marker that opens after the load is recorded as found
            var forest = new GameObject("Test Forest");
            new GameObject("Sphere").AddComponent<MeshRenderer>().transform.SetParent(forest.transform);
            // Opening this MapRootPoint after the load is expected to add its name to
            // movedMapsCahce.
            forest.AddComponent<MapRootPoint>().isOpen.Value = true;
            Assert.Contains("Test Forest", loaded.movedMapsCahce);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void Volumes_missing_from_the_save_file_start_full_and_a_saved_volume_is_read_back()
    {
        try
        {
            Boot();
            Assert.Equal(1f, FacadeMgr.gameData.SEAudio);
            Assert.Equal(1f, FacadeMgr.gameData.BGMAudio);

            FacadeMgr.gameData.SEAudio = 0.25f;
            // Only the volume is saved. After the reload SEAudio reads 0.25, while SoundAudio,
            // which was never saved, stays at 1.
            GameSaveMgr.SaveVolume();
            FacadeMgr.gameData.Dispose();
            FacadeMgr.Instance.LoadGameData();

            Assert.Equal(0.25f, FacadeMgr.gameData.SEAudio);
            Assert.Equal(1f, FacadeMgr.gameData.SoundAudio);
        }
        finally
        {
            GameHost.Reset();
        }
    }

    // Login, then the new game's data (GameDataMgr.Initialize reads the volumes from the default save file).
    static List<string> Boot()
    {
        GameHost.BootToLogin();
        var errors = new List<string>();
        Application.logMessageReceivedThreaded += (text, stack, type) =>
        {
            // Only the message text is kept, without the stack.
            if (type == LogType.Exception || type == LogType.Error) errors.Add(text);
        };
        FacadeMgr.gameData?.Dispose();
        FacadeMgr.Instance.LoadGameData();
        return errors;
    }
}
