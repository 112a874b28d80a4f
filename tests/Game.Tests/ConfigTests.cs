/*
 * Two tests check saved settings. The first checks that HallowMapSave finds and replaces a node's
 * hallow through the shared FacadeMgr.gameData. The second checks that SimpleIni writes its values
 * to a file and reads them back. The first test boots the host and loads game data before touching
 * the save, and GameHost.Reset in finally clears that shared state for later tests.
 */
using System.IO;
using Xunit;

// The map's hallow places keyed by node and depth, and the options ini file.
public class ConfigTests
{
    [Fact]
    public void A_hallow_place_is_found_by_a_new_key_of_the_same_node_and_depth_and_a_second_hallow_there_replaces_it()
    {
        try
        {
            GameHost.BootToLogin();
            // The save reads its key from FacadeMgr.gameData, so game data must be loaded before
            // any save call.
            FacadeMgr.Instance.LoadGameData();
            var data = FacadeMgr.gameData;
            var save = new HallowMapSave();
            // The save lookup uses CurrentDepth together with currentCardIndex, so these two
            // values pick which entry the calls below read and write.
            data.CurrentDepth = 2;
            data.currentCardIndex = 5;

            save.ChangeHallowSave("H1", CardEventType.Moon);
            Assert.Equal("H1", save.GetCurrentNodeHallow());
            // A second hallow with a different event type at the same depth and card still
            // replaces the first entry rather than adding one.
            save.ChangeHallowSave("H2", CardEventType.Sun);

            Assert.Single(save.saves);
            Assert.Equal("H2", save.GetCurrentNodeHallow());
            // Same card index at another depth has no entry, so the lookup gives null.
            data.CurrentDepth = 3;
            Assert.Null(save.GetCurrentNodeHallow());
        }
        finally
        {
            GameHost.Reset();
        }
    }

    [Fact]
    public void SimpleIni_writes_its_categories_to_a_file_and_reads_the_same_values_back()
    {
        // A fresh GUID folder keeps parallel runs apart. The folder is not created here, so the
        // test relies on WriteIniFile to make it.
        string path = Path.Combine(Path.GetTempPath(), "ini-" + System.Guid.NewGuid().ToString("N"), "options.ini");
        try
        {
            var ini = new SimpleIni();
            ini.Initialize();
            ini.AddCategory("UI");
            ini.AddCategory("Graphics");
            ini.AddSetStringValue("Graphics", "GlobalQuality-Dropdown", "High");
            // "Audio" was never added with AddCategory, and its key is set twice; the read-back
            // expects the later value.
            ini.AddSetStringValue("Audio", "Music-Bar", "0.5000");
            ini.AddSetStringValue("Audio", "Music-Bar", "0.2500");
            // An '=' inside a value must survive the round trip.
            ini.AddSetStringValue("UI", "Name-InputText", "a=b");
            ini.WriteIniFile(path);

            var read = new SimpleIni();
            // This entry exists only before loading; the load with true must drop it.
            read.AddSetStringValue("Old", "Stale-Check", "True");
            read.LoadIniFile(path, true);

            // Three entries: one Graphics, one Audio (the duplicate is not counted twice), one UI,
            // and the stale entry is gone.
            Assert.Equal(3, read.GetVariableCount());
            Assert.Equal("High", read.GetStringValue("Graphics", "GlobalQuality-Dropdown"));
            Assert.Equal("0.2500", read.GetStringValue("Audio", "Music-Bar"));
            Assert.Equal("a=b", read.GetStringValue("UI", "Name-InputText"));
            // A missing key reads back as an empty string, not null.
            Assert.Equal("", read.GetStringValue("Old", "Stale-Check"));
        }
        finally
        {
            Directory.Delete(Path.GetDirectoryName(path), true);
        }
    }
}
