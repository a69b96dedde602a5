/*
 * Tests Save against a new temporary folder for each test. The constructor points Host.dataPath
 * there, clears Save's static _initialized flag through reflection, and calls Save.Init; Dispose
 * then deletes the folder. The tests cover a write-then-read round trip through save.json,
 * replacing outdated or empty files, the gold cap, and the max-life limit.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SaveTests : IDisposable
{
    readonly string _folder;

    public SaveTests()
    {
        // The GUID gives every test instance its own folder, so no leftover save.json is shared.
        _folder = Path.Combine(Path.GetTempPath(), "picross-save-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(_folder);
        Host.dataPath = _folder;
        // Save keeps the path of its first Init for the whole process; forget it so this test's folder is used.
        typeof(Save).GetField("_initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        Save.Init();
    }

    public void Dispose()
    {
        Directory.Delete(_folder, true);
    }

    string SavePath => Path.Combine(_folder, "save.json");

    [Fact]
    public void Read_WithoutAFileGivesANewSaveAndWhatIsWrittenReadsBack()
    {
        var save = Save.Read();
        // Reading with no file creates none and returns a new save with 10 gold.
        Assert.False(File.Exists(SavePath));
        Assert.Equal(10, save.Gold);

        save.SetGender(Gender.Woman);
        save.Gold = 250;
        var level = save.GetLevel("village01");
        level.done = true;
        level.rank = Rank.A;
        // The inventory comes back as a copy, so the added Ice counts only once SetInventory
        // stores it.
        var inventory = save.GetInventoryCopy();
        inventory.Add(ItemID.Ice);
        save.SetInventory(inventory);
        save.AddReward(ItemID.Heart);
        save.AddMaxLifeItem();
        save.map.currentWaypointIndex = 4;
        save.Write();

        var read = Save.Read();

        Assert.Equal(Gender.Woman, read.GetGender());
        Assert.Equal(250, read.Gold);
        Assert.True(read.IsLevelDone("village01"));
        Assert.Equal(Rank.A, read.GetLevel("village01").rank);
        Assert.False(read.IsLevelDone("village02"));
        var readInventory = read.GetInventoryCopy();
        Assert.Equal(5, readInventory.Capacity);
        Assert.Equal(1, readInventory.ItemCount);
        Assert.Equal(ItemID.Ice, readInventory.GetAt(0));
        Assert.True(read.HasReward(ItemID.Heart));
        // One max-life item gives 6 + 2 = 8.
        Assert.Equal(8, read.MaxLife);
        Assert.Equal(4, read.map.currentWaypointIndex);
    }

    [Fact]
    public void ASaveOlderThanVersion2OrAnEmptyFileIsReplacedByANewOne()
    {
        // Version 1 is below 2, so the 500 gold, gender and waypoint are all dropped for new
        // defaults.
        File.WriteAllText(SavePath, "{\"version\":1,\"gender\":1,\"gold\":500,\"map\":{\"currentWaypointIndex\":3}}");

        var save = Save.Read();

        Assert.Equal(Gender.None, save.GetGender());
        Assert.Equal(10, save.Gold);
        Assert.Equal(0, save.map.currentWaypointIndex);

        // An empty file is also replaced, giving the new save's 10 gold.
        File.WriteAllText(SavePath, "");
        Assert.Equal(10, Save.Read().Gold);
    }

    [Fact]
    public void Gold_IsCappedAt99999AndListenersHearTheCappedValue()
    {
        var save = new Save(Save.LAST_SAVE_VERSION);
        int heard = 0;
        save.onGoldChanged += gold => heard = gold;

        // Setting 100000 exceeds the cap, so the property and the event both carry 99999.
        save.Gold = 100000;

        Assert.Equal(99999, save.Gold);
        Assert.Equal(99999, heard);
    }

    [Fact]
    public void Max_LifeIs6Plus2PerItemForAtMost2Items()
    {
        var save = new Save(Save.LAST_SAVE_VERSION);
        Assert.Equal(6, save.MaxLife);

        save.AddMaxLifeItem();
        save.AddMaxLifeItem();
        // The third item is ignored: 6 + 2 + 2 = 10.
        save.AddMaxLifeItem();

        Assert.Equal(10, save.MaxLife);
    }
}
