/*
 * Loads game items and monsters from a SQLite database file and saves player progress through
 * Unity PlayerPrefs. DataAccess builds SQL text and runs it through SqliteDatabase, which returns
 * a DataTable of DataRow dictionaries. Each row is then turned into a Monster, or into an Item
 * subtype picked by the ItemCategory the caller passes. SaveDataManager.Save copies the equipped
 * item ids and the inventory from GameData into a SaveData, writes it as JSON, and stores the
 * settings under separate keys. Load reverses that by querying each saved item again by category
 * and id, and it fills in starting data and defaults when keys are missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DataAccess : MonoBehaviour
{
    /// <summary>
    /// Database file name used by every query. Each query method opens a new SqliteDatabase on it
    /// rather than sharing one connection.
    /// </summary>
    static string _DBNAME = "8bitfit_v1.12.db";

    /// <summary>
    /// Uses reflection over the public fields of ItemCategory to find members whose ParentCategory
    /// attribute Id equals the integer value of mainCategory, and returns those members' values.
    /// For example, if Helmets carries ParentCategory with the id of mainCategory, (int)Helmets is
    /// in the list. Members without the attribute are skipped, and the list is empty when none
    /// match.
    /// </summary>
    private static List<Int32> GetSubCategoriesIdsForCategory(ItemCategory mainCategory)
    {
        return typeof(ItemCategory).GetFields()
            .Select(member => new { member, att = member.GetCustomAttributes(false).OfType<ParentCategory>().FirstOrDefault() })
            .Where(a => a.att != null && a.att.Id == (int)mainCategory)
            .Select(a => (int)a.member.GetValue(null))
            .ToList();
    }

    /// <summary>
    /// Runs five queries, each matching the level exactly, and concatenates them in this order:
    /// body armor, helmets, footwear, shields, weapons. An empty list means no equipment has that
    /// exact level.
    /// </summary>
    public static List<Item> GetEquipmentForLevel(Int32 level)
    {
        List<Item> itemList = new List<Item>();
        itemList.AddRange(GetItems(ItemCategory.BodyArmor, level));
        itemList.AddRange(GetItems(ItemCategory.Helmets, level));
        itemList.AddRange(GetItems(ItemCategory.Footwear, level));
        itemList.AddRange(GetItems(ItemCategory.Shields, level));
        itemList.AddRange(GetItems(ItemCategory.Weapons, level));
        return itemList;
    }

    /// <summary>
    /// Loads every item of each subcategory under mainCategory and keeps those with minLevel &lt;=
    /// CharacterLevelRequired &lt;= maxLevel, both ends inclusive, adding one of each. For example,
    /// min 3 and max 5 admit items at levels 3, 4 and 5. If min is greater than max, the inventory
    /// stays empty.
    /// </summary>
    public static Inventory GetStoreInventory(ItemCategory mainCategory, int minLevel, int maxLevel)
    {
        Inventory Inventory = new Inventory();

        var subCategoryIds = GetSubCategoriesIdsForCategory(mainCategory);
        foreach (var subCategoryId in subCategoryIds)
        {
            // Relics are left out of the store even when they are listed under the requested main
            // category.
            if (subCategoryId == (int)ItemCategory.Relics) continue;

            var itemsInCategory = GetItems((ItemCategory)subCategoryId);
            for (int i = 0; i < itemsInCategory.Count; i++)
            {
                if (itemsInCategory[i].CharacterLevelRequired <= maxLevel)
                {
                    if (itemsInCategory[i].CharacterLevelRequired >= minLevel)
                    {
                        Inventory.Add(itemsInCategory[i], 1);
                    }
                }
            }
        }

        return Inventory;
    }

    public static Item GetSpecificItem(ItemCategory category, int itemId)
    {
        string queryString = String.Empty;
        String dbTableName = EnumHelper.GetDbTableName(category);
        // Joins each item b to its subcategory row c, and c to its parent row d, so one row
        // carries the columns BuildBaseItemFromDataRow reads for both category levels. Because
        // these are inner joins, an item whose subcategory or parent row is missing returns no
        // row. itemId is concatenated directly into the SQL.
        queryString = @"select b.PKey, b.Name, b.Description, b.CharacterLevelRequired, b.SpritePath, b.Modifier, b.Modifier2, c.Name as SubCategoryName, c.Pkey as SubCategoryId, c.SpritePath as SubCategorySpritePath, d.PKey as CategoryId, d.Name as CategoryName, d.SpritePath as CategorySpritePath from tbl_Items b inner join tbl_ItemCategory c on b.CategoryId = c.Pkey inner join tbl_ItemCategory d on c.ParentCategory = d.PKey where b.Pkey = " + itemId;
        SqliteDatabase mono_Sqlite = new SqliteDatabase(_DBNAME);
        DataTable dataTable = mono_Sqlite.ExecuteQuery(queryString);
        List<Item> items = new List<Item>();
        // Only the first row is used. With no rows the method returns null, which the casts in
        // SaveDataManager.Load pass through as an empty slot.
        if (dataTable.Rows.Count >= 1)
        {
            DataRow dataRow = dataTable.Rows[0];
            // The category argument, not the row's own category columns, picks the builder. A
            // category with no case in BuildItemFromRow therefore yields null even when a row was
            // found.
            return BuildItemFromRow(category, dataRow);
        }
        return null;
    }

    public static BattleItem GetBattleItemForUsage(int usage)
    {
        string queryString = String.Empty;
        // Looks up battle items by their Modifier2 column, which BuildBattleItemFromDataRow also
        // stores as Usage. Without ORDER BY, the row picked when several items share a usage is
        // whatever SQLite returns first.
        queryString = @"select b.PKey, b.Name, b.Description, b.CharacterLevelRequired, b.SpritePath, b.Modifier, b.Modifier2, c.Name as SubCategoryName, c.Pkey as SubCategoryId, c.SpritePath as SubCategorySpritePath, d.PKey as CategoryId, d.Name as CategoryName, d.SpritePath as CategorySpritePath from tbl_Items b inner join tbl_ItemCategory c on b.CategoryId = c.Pkey inner join tbl_ItemCategory d on c.ParentCategory = d.PKey where b.CategoryId = " + (int)ItemCategory.BattleItems + " and b.Modifier2 = " + usage;
        SqliteDatabase mono_Sqlite = new SqliteDatabase(_DBNAME);
        DataTable dataTable = mono_Sqlite.ExecuteQuery(queryString);
        List<Item> items = new List<Item>();
        if (dataTable.Rows.Count >= 1)
        {
            DataRow dataRow = dataTable.Rows[0];
            return (BattleItem)BuildItemFromRow(ItemCategory.BattleItems, dataRow);
        }
        return null;
    }

    /// <summary>
    /// Filters on b.CategoryId, the item's own subcategory id, and on an exact level. Every row is
    /// built with the same category argument.
    /// </summary>
    private static List<Item> GetItems(ItemCategory category, int level)
    {
        string queryString = String.Empty;
        queryString = @"select b.PKey, b.Name, b.Description, b.CharacterLevelRequired, b.SpritePath, b.Modifier, b.Modifier2, c.Name as SubCategoryName, c.Pkey as SubCategoryId, c.SpritePath as SubCategorySpritePath, d.PKey as CategoryId, d.Name as CategoryName, d.SpritePath as CategorySpritePath from tbl_Items b inner join tbl_ItemCategory c on b.CategoryId = c.Pkey inner join tbl_ItemCategory d on c.ParentCategory = d.PKey where b.CharacterLevelRequired = " + level + " and  b.CategoryId = " + (int)category + ";";

        SqliteDatabase mono_Sqlite = new SqliteDatabase(_DBNAME);
        DataTable dataTable = mono_Sqlite.ExecuteQuery(queryString);

        List<Item> items = new List<Item>();
        foreach (DataRow Row in dataTable.Rows)
        {
            var item = BuildItemFromRow(category, Row);
            items.Add(item);
        }

        return items;
    }

    /// <summary>
    /// Same query as the level overload but without the level filter, so it returns every item
    /// stored under that subcategory id.
    /// </summary>
    private static List<Item> GetItems(ItemCategory category)
    {
        string queryString = String.Empty;
        String dbTableName = EnumHelper.GetDbTableName(category);
        queryString = @"select b.PKey, b.Name, b.Description, b.CharacterLevelRequired, b.SpritePath, b.Modifier, b.Modifier2, c.Name as SubCategoryName, c.Pkey as SubCategoryId, c.SpritePath as SubCategorySpritePath, d.PKey as CategoryId, d.Name as CategoryName, d.SpritePath as CategorySpritePath from tbl_Items b inner join tbl_ItemCategory c on b.CategoryId = c.Pkey inner join tbl_ItemCategory d on c.ParentCategory = d.PKey where b.CategoryId = " + (int)category + ";";
        SqliteDatabase mono_Sqlite = new SqliteDatabase(_DBNAME);
        DataTable dataTable = mono_Sqlite.ExecuteQuery(queryString);

        List<Item> items = new List<Item>();
        foreach (DataRow Row in dataTable.Rows)
        {
            // For categories with no builder, BuildItemFromRow returns null and that null is still
            // added to the list.
            var item = BuildItemFromRow(category, Row);
            items.Add(item);
        }

        return items;
    }

    /// <summary>
    /// Builds every matching row and returns the first, or null when the id matches nothing.
    /// </summary>
    public static Monster GetSpecificMonster(Int32 monsterId)
    {
        string queryString = String.Empty;
        queryString = @"select * from tbl_monsters where id = " + monsterId + ";";

        SqliteDatabase mono_Sqlite = new SqliteDatabase(_DBNAME);
        DataTable dataTable = mono_Sqlite.ExecuteQuery(queryString);

        List<Monster> monsters = new List<Monster>();
        foreach (DataRow Row in dataTable.Rows)
        {
            var monster = BuildMonsterFromRow(Row);
            monsters.Add(monster);
        }

        return monsters.FirstOrDefault();
    }

    /// <summary>
    /// Matches the level column exactly. Returns an empty list, not null, when no monster has that
    /// level.
    /// </summary>
    public static List<Monster> GetMonstersForLevel(Int32 level)
    {
        string queryString = String.Empty;
        queryString = @"select * from tbl_monsters where level = " + level + ";";

        SqliteDatabase mono_Sqlite = new SqliteDatabase(_DBNAME);
        DataTable dataTable = mono_Sqlite.ExecuteQuery(queryString);

        List<Monster> monsters = new List<Monster>();
        foreach (DataRow Row in dataTable.Rows)
        {
            var monster = BuildMonsterFromRow(Row);
            monsters.Add(monster);
        }

        return monsters;
    }

    private static Monster BuildMonsterFromRow(DataRow row)
    {
        // Unboxing with (int) requires these columns to hold Int32 values. A long or a null would
        // throw here.
        Monster monster = new Monster((int)row["level"]);
        monster.Id = (int)row["id"];
        monster.Name = row["name"].ToString();
        monster.SpriteLocation = row["sprite"].ToString();
        // Any positive isBoss value counts as a boss; zero or a negative value does not.
        monster.isBoss = (int)row["isBoss"] > 0 ? true : false;

        // A missing column, a null value or an empty string all mean the monster drops nothing.
        // Otherwise the drop is loaded as a Reagent, which costs one extra query per monster
        // built.
        if (row.ContainsKey("itemdrop") && row["itemdrop"] != null && row["itemdrop"].ToString() != string.Empty)
        {
            monster.ItemDropped = (Reagent)GetSpecificItem(ItemCategory.Reagent, (int)row["itemdrop"]);
        }
        else
        {
            monster.ItemDropped = null;
        }

        return monster;
    }

    /// <summary>
    /// Picks the concrete Item type from the category. The four armor slots share one builder, and
    /// categories not listed return null.
    /// </summary>
    private static Item BuildItemFromRow(ItemCategory category, DataRow row)
    {
        switch (category)
        {
            case ItemCategory.Helmets:
            case ItemCategory.BodyArmor:
            case ItemCategory.Shields:
            case ItemCategory.Footwear:
                return BuildArmorFromDataRow(row);
            case ItemCategory.Weapons:
                return BuildWeaponFromDataRow(row);
            case ItemCategory.Relics:
                return BuildRelicFromDataRow(row);
            case ItemCategory.BattleItems:
                return BuildBattleItemFromDataRow(row);
            case ItemCategory.Reagent:
                return BuildReagentFromDataRow(row);
            default:
                return null;
        }
    }


    /// <summary>
    /// Fills the fields shared by every item type from one joined row. Every column except
    /// Description is read unconditionally. Because DataRow's indexer returns null for absent
    /// columns, a missing name column gives a NullReferenceException at ToString and a missing
    /// integer column throws at the cast.
    /// </summary>
    private static Item BuildBaseItemFromDataRow(DataRow row)
    {
        Item item = new Item();
        item.Id = (int)row["PKey"];
        item.Name = row["Name"].ToString();

        if (row.ContainsKey("Description") && row["Description"] != null)
        {
            item.Description = row["Description"].ToString();
        }

        item.CharacterLevelRequired = (int)row["CharacterLevelRequired"];
        item.SpriteLocation = row["SpritePath"].ToString();

        // Cost is always 0 for items built here.
        item.Cost = 0;

        // The subcategory comes from the c columns of the join and its parent Category from the d
        // columns. Both names are passed through StringFormatter.PrintCapitalized.
        Subcategory subCat = new Subcategory();
        subCat.Id = (int)row["SubCategoryId"];
        subCat.Name = StringFormatter.PrintCapitalized(row["SubCategoryName"].ToString());
        subCat.SpriteLocation = row["SubCategorySpritePath"].ToString();

        Category cat = new Category();
        cat.Id = (int)row["CategoryId"];
        cat.Name = StringFormatter.PrintCapitalized(row["CategoryName"].ToString());
        cat.SpriteLocation = row["CategorySpritePath"].ToString();

        subCat.ParentCategory = cat;

        item.Subcategory = subCat;

        return item;
    }

    private static Relic BuildRelicFromDataRow(DataRow row)
    {
        Relic relic = new Relic(BuildBaseItemFromDataRow(row));
        // Modifier must be stored as a double and Modifier2 as an int, or these unboxing casts
        // throw.
        relic.StatBoost = (double)row["Modifier"];
        relic.StatAffected = (int)row["Modifier2"];

        return relic;
    }

    private static Armor BuildArmorFromDataRow(DataRow row)
    {
        return new Armor(BuildBaseItemFromDataRow(row));
    }

    private static Weapon BuildWeaponFromDataRow(DataRow row)
    {
        // Weapons take Modifier as their constructor's numeric argument. Modifier2 is not read.
        return new Weapon(BuildBaseItemFromDataRow(row), (double)row["Modifier"]);
    }

    private static BattleItem BuildBattleItemFromDataRow(DataRow row)
    {
        BattleItem item = new BattleItem(BuildBaseItemFromDataRow(row));
        // Usage comes from Modifier2, the same column GetBattleItemForUsage filters on.
        item.Usage = (int)row["Modifier2"];

        return item;
    }

    private static Reagent BuildReagentFromDataRow(DataRow row)
    {
        Reagent item = new Reagent(BuildBaseItemFromDataRow(row));
        item.Usage = (int)row["Modifier2"];
        return item;
    }

}

/// <summary>
/// Row of named column values. The indexer hides the Dictionary one, so reading an absent column
/// returns null instead of throwing KeyNotFoundException, and writing adds or replaces the value.
/// </summary>
public class DataRow : Dictionary<string, object>
{
    // Returns a column value by its name.
    public object this[string column]
    {
        get
        {
            if (ContainsKey(column))
                return base[column];
            return null;
        }
        set
        {
            if (ContainsKey(column))
                base[column] = value;
            else
                base.Add(column, value);
        }
    }
}

/// <summary>
/// In-memory query result. Columns sets the name order that AddRow uses to key each value.
/// </summary>
public class DataTable
{
    public DataTable()
    {
        Columns = new List<string>();
        Rows = new List<DataRow>();
    }

    public List<string> Columns { get; set; }

    public List<DataRow> Rows { get; set; }

    // Returns a row by its numerical index.
    public DataRow this[int row]
    {
        get
        {
            return Rows[row];
        }
    }

    // Add a new row to the table of values.
    public void AddRow(object[] values)
    {
        // The length check runs before any row is created, so a mismatched call leaves Rows
        // unchanged.
        if (values.Length != Columns.Count)
            throw new IndexOutOfRangeException("The number of values in the row must match the number of column");
        DataRow row = new DataRow();
        // Values map to columns by position: columns [id, name] with values [1, "a"] give a row
        // {id: 1, name: "a"}. If a column name repeats, the later value replaces the earlier one
        // in that row.
        for (int i = 0; i < values.Length; i++)
            row[Columns[i]] = values[i];
        Rows.Add(row);
    }
}

/// <summary>
/// Progress stored as one JSON string under the "save" key. An equipped id of 0 is what Save writes
/// when that slot is empty.
/// </summary>
public class SaveData
{
    public string SelectedCharacter;
    public int CurrentGold;
    public int CurrentHP;
    public int CurrentSteps;
    public int CurrentXP;
    public int CurrentLevel;
    public string Oauth2Token;
    public DateTime LastSync;
    public int LastSyncSteps;
    public int LastSyncFloors;
    public int LastSyncRestMins;
    public int LastSyncFatBurnMins;
    public int LastSyncCardioMins;
    public int LastSyncMaxHrMins;
    public int EquippedWeaponId;
    public int EquippedShieldId;
    public int EquippedFootwearId;
    public int EquippedBodyArmorId;
    public int EquippedHelmetId;
    public int LastCompletedLevelId;
    public int LastCompletedLevelLevel;
    public float MaxY;
    public List<InventorySaveData> InventoryEntries;

    public SaveData()
    {
        SelectedCharacter = string.Empty;
        CurrentLevel = 1;
        Oauth2Token = string.Empty;
        LastSync = DateTime.MinValue.ToUniversalTime();
        MaxY = -3f;
        InventoryEntries = new List<InventorySaveData>();
    }
}

/// <summary>
/// One inventory line. CategoryId is the subcategory key from ItemsBySubCategory, and Load casts it
/// back to ItemCategory to pick the item builder.
/// </summary>
public struct InventorySaveData
{
    public int CategoryId;
    public int ItemId;
    public int Quantity;

    public InventorySaveData(int categoryId, int itemId, int quantity)
    {
        CategoryId = categoryId;
        ItemId = itemId;
        Quantity = quantity;
    }
}

public static class SaveDataHelper
{
    /// <summary>
    /// Extension wrappers over Json.NET, used here for SaveData and for the sync history
    /// dictionary.
    /// </summary>
    public static string Serialize<T>(this T toSerialize)
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(toSerialize);
    }

    public static T Deserialize<T>(this string toDeserialize)
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(toDeserialize);
    }
}

public class SaveDataManager : MonoBehaviour
{
    public static SaveDataManager Instance { get; set; }

    /// <summary>
    /// Keeps this object across scene loads and points Instance at it. If several instances wake,
    /// the last one becomes Instance and the earlier ones are not destroyed.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Instance = this;
    }

    /// <summary>
    /// Everything runs inside one try block. An exception is logged, and keys after the failing
    /// step are not written, while PlayerPrefs values already set keep their new values.
    /// </summary>
    public void Save()
    {
        try
        {
            GameData._SavedData.EquippedHelmetId = GameData.EquippedHelmet != null ? GameData.EquippedHelmet.Id : 0;
            GameData._SavedData.EquippedBodyArmorId = GameData.EquippedBodyArmor != null ? GameData.EquippedBodyArmor.Id : 0;
            GameData._SavedData.EquippedWeaponId = GameData.EquippedWeapon != null ? GameData.EquippedWeapon.Id : 0;
            GameData._SavedData.EquippedFootwearId = GameData.EquippedFootwear != null ? GameData.EquippedFootwear.Id : 0;
            GameData._SavedData.EquippedShieldId = GameData.EquippedShield != null ? GameData.EquippedShield.Id : 0;


            // The entries are rebuilt from the live inventory on every save, so items removed
            // since the last save do not persist.
            GameData._SavedData.InventoryEntries.Clear();
            foreach (var itemType in GameData.CharacterInventory.ItemsBySubCategory)
            {
                foreach (var item in itemType.Value)
                {
                    GameData._SavedData.InventoryEntries.Add(new InventorySaveData(itemType.Key, item.Id, GameData.CharacterInventory.ItemQuantities[item.Id]));
                }
            }


            // Serialized after the equipped ids and inventory entries are refreshed above, so the
            // JSON reflects the current state.
            PlayerPrefs.SetString("save", GameData._SavedData.Serialize());
            Debug.Log("SAVING DATA");

            PlayerPrefs.SetString("heroname", GameData.CharacterName);

            // Booleans are stored as Boolean.ToString text and read back with Convert.ToBoolean in
            // Load.
            PlayerPrefs.SetString("sound", GameData.SoundEnabled.ToString());
            PlayerPrefs.SetString("music", GameData.MusicEnabled.ToString());
            PlayerPrefs.SetString("flash", GameData.FlashEnabled.ToString());
            PlayerPrefs.SetString("difficulty", GameData.Difficulty.ToString());
            PlayerPrefs.SetString("stepsetting", GameData.StepSetting.ToString());

            PlayerPrefs.SetString("googleSyncv2", GameData.GoogleSyncHistory.Serialize());
            // Written with DateTime.ToString and read back with DateTime.Parse, and both use the
            // current culture's format.
            PlayerPrefs.SetString("timeSynched", GameData.TimeSynched.ToString());
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    /// <summary>
    /// Restores the save data first and then each setting, writing a default for any setting whose
    /// key is missing. One try wraps all steps, so a failure such as a malformed stored number
    /// stops the remaining steps, and those GameData values stay as they were.
    /// </summary>
    public void Load()
    {
        try
        {
            if (PlayerPrefs.HasKey("save"))
            {
                Debug.Log("LOADING DATA");
                // Json.NET builds SaveData through its parameterless constructor, so fields
                // missing from the stored JSON keep the constructor defaults, such as CurrentLevel
                // 1.
                GameData._SavedData = PlayerPrefs.GetString("save").Deserialize<SaveData>();

                // Casting a null result succeeds, so an id with no matching row leaves that slot
                // null.
                GameData.EquippedHelmet = (Armor)DataAccess.GetSpecificItem(ItemCategory.Helmets, GameData._SavedData.EquippedHelmetId);
                GameData.EquippedBodyArmor = (Armor)DataAccess.GetSpecificItem(ItemCategory.BodyArmor, GameData._SavedData.EquippedBodyArmorId);
                GameData.EquippedWeapon = (Weapon)DataAccess.GetSpecificItem(ItemCategory.Weapons, GameData._SavedData.EquippedWeaponId);
                GameData.EquippedFootwear = (Armor)DataAccess.GetSpecificItem(ItemCategory.Footwear, GameData._SavedData.EquippedFootwearId);
                GameData.EquippedShield = (Armor)DataAccess.GetSpecificItem(ItemCategory.Shields, GameData._SavedData.EquippedShieldId);

                // Clearing first keeps a second Load from adding the saved quantities on top of
                // the items already held.
                GameData.CharacterInventory.Clear();
                foreach (var inventoryRecord in GameData._SavedData.InventoryEntries)
                {
                    // A saved category with no builder yields a null item, which is passed to Add
                    // as is.
                    Item item = DataAccess.GetSpecificItem((ItemCategory)inventoryRecord.CategoryId, inventoryRecord.ItemId);
                    GameData.CharacterInventory.Add(item, inventoryRecord.Quantity);
                }

            }
            else
            {
                Debug.Log("CREATING INITIAL DATA");

                //Beginning Inventory:
                GameData._SavedData.InventoryEntries.Add(new InventorySaveData((int)ItemCategory.Reagent, 5016, 2));
                // First run: the fixed starting items are recorded in both the save entries and
                // the live inventory, and HP starts at 300.
                Item item = DataAccess.GetSpecificItem(ItemCategory.Reagent, 5016);
                GameData.CharacterInventory.Add(item, 2);
                GameData._SavedData.InventoryEntries.Add(new InventorySaveData((int)ItemCategory.Weapons, 7001, 1));
                item = DataAccess.GetSpecificItem(ItemCategory.Weapons, 7001);
                GameData.CharacterInventory.Add(item, 1);
                GameData._SavedData.CurrentHP = 300;

                // Save rebuilds InventoryEntries from CharacterInventory and also writes the
                // heroname, sound, music, flash, difficulty, stepsetting, googleSyncv2 and
                // timeSynched keys. If it succeeds, the checks below find those keys present and
                // read back the values GameData held at this point instead of taking the default
                // branches.
                Save();
            }

            if (PlayerPrefs.HasKey("heroname"))
            {
                GameData.CharacterName = PlayerPrefs.GetString("heroname");
            }
            else
            {
                GameData.CharacterName = "Hero";
                PlayerPrefs.SetString("heroname", GameData.CharacterName);
            }

            if (PlayerPrefs.HasKey("sound"))
            {
                GameData.SoundEnabled = Convert.ToBoolean(PlayerPrefs.GetString("sound"));
            }
            else
            {
                GameData.SoundEnabled = true;
                PlayerPrefs.SetString("sound", GameData.SoundEnabled.ToString());
            }

            if (PlayerPrefs.HasKey("music"))
            {
                GameData.MusicEnabled = Convert.ToBoolean(PlayerPrefs.GetString("music"));
            }
            else
            {
                GameData.MusicEnabled = true;
                PlayerPrefs.SetString("music", GameData.MusicEnabled.ToString());
            }

            if (PlayerPrefs.HasKey("flash"))
            {
                GameData.FlashEnabled = Convert.ToBoolean(PlayerPrefs.GetString("flash"));
            }
            else
            {
                GameData.FlashEnabled = true;
                PlayerPrefs.SetString("flash", GameData.FlashEnabled.ToString());
            }

            if (PlayerPrefs.HasKey("difficulty"))
            {
                // Convert.ToInt32 throws FormatException on non-numeric text, which the catch
                // below logs, skipping the remaining settings.
                GameData.Difficulty = Convert.ToInt32(PlayerPrefs.GetString("difficulty"));
            }
            else
            {
                GameData.Difficulty = (int)GameData.DifficultyEnum.Normal;
                PlayerPrefs.SetString("difficulty", GameData.Difficulty.ToString());
            }

            if (PlayerPrefs.HasKey("stepsetting"))
            {
                GameData.StepSetting = Convert.ToInt32(PlayerPrefs.GetString("stepsetting"));
            }
            else
            {
                GameData.StepSetting = (int)GameData.StepSettingEnum.Normal;
                PlayerPrefs.SetString("stepsetting", GameData.StepSetting.ToString());
            }

            if (PlayerPrefs.HasKey("googleSyncv2"))
            {
                // Sync history is a string-to-int map stored as JSON. A missing key starts it
                // empty and writes it back immediately.
                GameData.GoogleSyncHistory = PlayerPrefs.GetString("googleSyncv2").Deserialize<Dictionary<string, int>>();
            }
            else
            {
                GameData.GoogleSyncHistory = new Dictionary<string, int>();
                PlayerPrefs.SetString("googleSyncv2", GameData.GoogleSyncHistory.Serialize());
            }

            if (PlayerPrefs.HasKey("timeSynched"))
            {
                GameData.TimeSynched = DateTime.Parse(PlayerPrefs.GetString("timeSynched"));
            }
            else
            {
                GameData.TimeSynched = DateTime.Now;
                PlayerPrefs.SetString("timeSynched", GameData.TimeSynched.ToString());
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex);
        }
        
    }
}

public class SqliteException : Exception
{
    public SqliteException(string message) : base(message)
    {
    }
}


/// <summary>
/// Placed on ItemCategory members. GetSubCategoriesIdsForCategory compares Id with the integer
/// value of a main category to group subcategories under it.
/// </summary>
public class ParentCategory : System.Attribute
{
    public int Id;

    public ParentCategory(int id)
    {
        this.Id = id;
    }
}

public class Description : System.Attribute
{
    public string Text;

    public Description(string text)
    {
        this.Text = text;
    }
}

public class SpritePath : System.Attribute
{
    public string Text;

    public SpritePath(string text)
    {
        this.Text = text;
    }
}

public class DbTableName : System.Attribute
{
    public string Text;

    public DbTableName(string text)
    {
        this.Text = text;
    }
}

public class ItemType : System.Attribute
{
    public string Text;

    public ItemType(string text)
    {
        this.Text = text;
    }
}
