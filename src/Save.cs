/*
 * Keeps player progress in one JSON file in the persistent data folder, written and read with
 * Unity's JsonUtility. Init must run before Read or Write, because it sets the file path. Read
 * returns a new save when the file is missing or empty, and passes loaded data through Migrate.
 * The instance then holds gender, per-level progress, inventory, item rewards, map waypoint, life
 * upgrades and gold until Write stores it. Only public and [SerializeField] instance fields reach
 * the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Save {
    [Serializable]
    public class MapData {
        public int currentWaypointIndex;

        public MapData(int currentWaypointIndex) {
            this.currentWaypointIndex = currentWaypointIndex;
        }
    }

    [Serializable]
    public class LevelSave {
        public string id;
        public bool done;
        public Rank rank;

        public LevelSave(string id) {
            this.id = id;
            done = false;
            rank = Rank.None;
        }
    }

    static string SAVE_FILE = "save.json";
    private const string MOUNT_NAME = "save";

    /// <summary>
    /// Read gives new saves this version.
    /// </summary>
    public const int LAST_SAVE_VERSION = 2;

    [SerializeField]
    int version;
    [SerializeField]
    Gender gender;
    [SerializeField]
    List<LevelSave> levels = new List<LevelSave>();
    [SerializeField]
    InventoryList items = new InventoryList(Constants.INVENTORY_CAPACITY);
    public int numMaxLifeItems = 0;
    [SerializeField]
    List<ItemID> rewards = new List<ItemID>(); // When gained from the reward in levels/monsters
    
    public MapData map = new MapData(0);

    [SerializeField]
    int gold = 10; // Gold is stored as int

    static string _savePath;
    static bool _initialized = false;

    public Save(int version) {
        this.version = version;
    }

    public static void Init() {
        // Repeated calls keep the first path.
        if (!_initialized) {
            _savePath = Application.persistentDataPath + "/" + SAVE_FILE;
            _initialized = true;
        }
    }

    static Save Migrate(Save fromSave) {
        Save save = fromSave;

        // A save below version 2 is dropped and replaced by an empty version 2 save, so its
        // progress is lost.
        if (fromSave.version < 2) {
            save = new Save(2);
        }

        return save;
    }

    public static Save Read() {
        var path = _savePath;
        if (File.Exists(path)) {
            var json = File.ReadAllText(path);
            // A save file written empty makes FromJson return null: a new save takes its place.
            return Migrate(JsonUtility.FromJson<Save>(json) ?? new Save(LAST_SAVE_VERSION));
        }
        return new Save(LAST_SAVE_VERSION);
    }

    public void Write() {
        var path = _savePath;
        var json = JsonUtility.ToJson(this);
        File.WriteAllText(path, json);
    }

    public void SetGender(Gender gender) {
        this.gender = gender;
    }

    public Gender GetGender() {
        return gender;
    }

    /// <summary>
    /// An unknown id creates and stores a new entry, so this lookup alone adds the level to the
    /// save. IsLevelDone reads without adding anything.
    /// </summary>
    public LevelSave GetLevel(string id) {
        int count = levels.Count;
        for (int i = 0; i < count; i++) {
            if (levels[i].id.Equals(id)) {
                return levels[i];
            }
        }

        var levelSave = new LevelSave(id);
        levels.Add(levelSave);
        return levelSave;
    }

    public InventoryList GetInventoryCopy() {
        return new InventoryList(items);
    }

    public void SetInventory(InventoryList inventory) {
        items = new InventoryList(inventory);
    }

    /// <summary>
    /// Returns the stored list itself, so changes made to it change the save.
    /// </summary>
    public List<ItemID> GetRewardList() {
        return rewards;
    }

    public void AddReward(ItemID item) {
        rewards.Add(item);
    }

    public int Gold {
        get => gold;
        // Gold is capped only from above, at 99999; negative values are kept. Listeners get the
        // capped value on every set, even when the value is unchanged.
        set {
            gold = value;

            if (gold > 99999)
                gold = 99999;

            onGoldChanged?.Invoke(gold);
        }
    }

    public event Action<int> onGoldChanged;

    /// <summary>
    /// Get Game completion in % (based on the number of done levels)
    /// </summary>
    public int GetCompletionPercent() {
        // The percentage is taken against a fixed total of 120 and truncated: 45 levels done gives
        // 37.5, which becomes 37.
        int totalCount = 120;
        int doneCount = 0;
        int levelCount = levels.Count;
        for (int i = 0; i < levelCount; i++) {
            if (levels[i] != null && levels[i].done) {
                doneCount++;
            }
        }

        return (int)((float)doneCount / (float)totalCount * 100);
    }

    public bool IsLevelDone(string id) {
        foreach (var levelSave in levels) {
            if (levelSave.id.Equals(id))
                return levelSave.done;
        }
        return false;
    }

    public int MaxLife {
        get {
            // Base 6 plus 2 per item, which reaches 10 with the two items AddMaxLifeItem allows.
            return 6 + numMaxLifeItems * 2;
        }
    }

    public void AddMaxLifeItem() {
        if (numMaxLifeItems < 2) {
            numMaxLifeItems++;
        }
    }

    public bool HasReward(ItemID itemID) {
        return rewards.Contains(itemID);
    }

    public int CountReward(ItemID itemID) {
        int count = 0;
        foreach (var rewardID in rewards) {
            if (rewardID.Equals(itemID)) {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Removes only the first matching entry. Rewards can hold duplicates, which CountReward
    /// counts.
    /// </summary>
    public void RemoveReward(ItemID itemID) {
        rewards.Remove(itemID);
    }
}
