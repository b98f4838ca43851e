// Rules the jobs rest on, in-process: the inventory's bookkeeping, PrettyPrint's articles and the game database's
// store reads (RuleTests); the dialog's paging and the save round trip, which touch the engine and GameData statics
// (EngineRuleTests, in the "engine" collection so they never run beside another test of those statics).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    static Dictionary<int, int> Counts(Dictionary<int, int> d) { return new Dictionary<int, int>(d); }

    [Fact]
    public void InventoryAddsUpByIdDropsEmptiedCategoriesAndCountsBattleItemsPerUsage()
    {
        Inventory inventory = new Inventory();
        BattleItem potion = DataAccess.GetBattleItemForUsage(1);
        // A second battle item of the same usage (the database has one per usage), to see the counts summed.
        BattleItem bigPotion = new BattleItem(potion) { Id = 4901, Usage = 1 };
        inventory.Add(potion, 2);
        inventory.Add(DataAccess.GetBattleItemForUsage(1), 1);  // a fresh instance of the same id
        inventory.Add(bigPotion, 4);
        inventory.Add(DataAccess.GetBattleItemForUsage(11), 5);
        // Reagents carry a usage too (5016 makes usage 1, 5011 usage 11) but are not battle items.
        inventory.Add(DataAccess.GetSpecificItem(ItemCategory.Reagent, 5016), 2);
        inventory.Add(DataAccess.GetSpecificItem(ItemCategory.Reagent, 5011), 1);
        inventory.Add(DataAccess.GetSpecificItem(ItemCategory.Weapons, 7001), 1);

        Assert.Equal(3, inventory.ItemQuantities[4001]);
        Assert.Single(inventory.ItemsBySubCategory[(int)ItemCategory.BattleItems], i => i.Id == 4001);
        Assert.Equal(new Dictionary<int, int> { [1] = 7, [11] = 5 }, inventory.GetBattleItemCountsPerType());
        Assert.Equal(new[] { 0, 1 }, inventory.MainCategories.Keys.OrderBy(k => k));
        Assert.Equal(new[] { 4, 5 }, inventory.SubCategories[1].Select(s => s.Id).OrderBy(k => k));

        // Null, or an item not held, changes nothing.
        var before = Counts(inventory.ItemQuantities);
        inventory.Remove(null, 1);
        inventory.Remove(DataAccess.GetSpecificItem(ItemCategory.Helmets, 8001), 1);
        Assert.Equal(before, inventory.ItemQuantities);

        // Part of a stack stays; all of it drops the item, then its emptied subcategory; the main category stays
        // while another of its subcategories holds something. Removal matches fresh instances by id.
        inventory.Remove(DataAccess.GetSpecificItem(ItemCategory.Reagent, 5016), 1);
        Assert.Equal(1, inventory.ItemQuantities[5016]);
        inventory.Remove(DataAccess.GetSpecificItem(ItemCategory.Reagent, 5016), 1);
        Assert.False(inventory.ItemQuantities.ContainsKey(5016));
        Assert.Single(inventory.ItemsBySubCategory[(int)ItemCategory.Reagent]);
        inventory.Remove(DataAccess.GetSpecificItem(ItemCategory.Reagent, 5011), 1);
        Assert.False(inventory.ItemsBySubCategory.ContainsKey((int)ItemCategory.Reagent));
        Assert.Equal(new[] { 4 }, inventory.SubCategories[1].Select(s => s.Id));
        Assert.Equal(new Dictionary<int, int> { [1] = 7, [11] = 5 }, inventory.GetBattleItemCountsPerType());

        inventory.Remove(potion, 3);
        inventory.Remove(bigPotion, 4);
        inventory.Remove(DataAccess.GetBattleItemForUsage(11), 9);  // more than held
        Assert.False(inventory.ItemsBySubCategory.ContainsKey((int)ItemCategory.BattleItems));
        Assert.False(inventory.SubCategories.ContainsKey(1));
        Assert.Equal(new[] { 0 }, inventory.MainCategories.Keys);
        Assert.Empty(inventory.GetBattleItemCountsPerType());

        inventory.Remove(DataAccess.GetSpecificItem(ItemCategory.Weapons, 7001), 1);
        Assert.Empty(inventory.ItemQuantities);
        Assert.Empty(inventory.ItemsBySubCategory);
        Assert.Empty(inventory.SubCategories);
        Assert.Empty(inventory.MainCategories);
    }

    [Fact]
    public void PrettyPrintGivesTheArticlesTheBattleSentencesRead()
    {
        // The battle's intro ("... appears!") starts the sentence: "An" before a vowel, "The" for a boss.
        Assert.Equal("An Elder Goblin", StringFormatter.PrettyPrint("elder goblin", false, true, true));
        Assert.Equal("The Goblin King", StringFormatter.PrettyPrint("Goblin King", true, false, true));
    }

    [Fact]
    public void DatabaseReadsStoreLevelsInclusiveAndNoItemForIdZero()
    {
        // The store stock for levels 2..3: both ends, every equipment slot, nothing outside.
        Inventory store = DataAccess.GetStoreInventory(ItemCategory.Equipment, 2, 3);
        Assert.Equal(new[] { 7002, 7003, 8002, 8003, 9002, 9003, 10002, 10003, 11002, 11003 },
            store.ItemQuantities.Keys.OrderBy(k => k));
        Assert.All(store.ItemQuantities.Values, q => Assert.Equal(1, q));
        Assert.Empty(DataAccess.GetStoreInventory(ItemCategory.Equipment, 4, 3).ItemQuantities);
        // An empty equipment slot is saved as id 0 and must load as nothing.
        Assert.Null(DataAccess.GetSpecificItem(ItemCategory.Weapons, 0));
    }
}

[Collection("engine")]
public class EngineRuleTests
{
    [Fact]
    public void TheOptionsLabelTheChosenSettingDarkOnWhiteAndTheOthersLightOnDark()
    {
        Engine.Reset();
        Engine.Paced = false;
        SceneTable.Register();
        new GameObject("MusicPlayer").AddComponent<AudioSource>().gameObject.AddComponent<MusicPlayer>();
        GameData.SoundEnabled = true;
        Engine.Start("_MainOptions");
        Engine.Frame();
        Color Label(string name) { return GameObject.Find(name).GetComponent<GUIText>().color; }
        Assert.Equal((Color.black, Color.white), (Label("TextSfxOn"), Label("TextSfxOff")));
        Engine.Reset();
    }

    [Fact]
    public void DialogTypesOnCompletesOnActionIsDoneOnlyPastTheLastLineThenLoadsTheScreen()
    {
        Engine.Reset();
        Engine.Paced = false;
        Engine.Scenes["RuleTests_Target"] = () => { new GameObject("TargetMarker"); };
        GameData.SoundEnabled = true;
        new GameObject("SfxPlayer").AddComponent<AudioSource>().gameObject.AddComponent<SfxPlayer>();
        AudioSource.OneShotsPlayed.Clear();

        DialogBoxHud dialog = new GameObject("DialogWindow").AddComponent<DialogBoxHud>();
        dialog.entrytext = new List<string> { "Welcome to the city, hero.", "Beware the crown." };
        dialog.entryNames = new List<string> { "Jazak", "Zordak" };
        dialog.entryVoices = new List<string> { "GENERIC", "MONSTER" };
        dialog.entryTextures = new List<Texture2D> { null, null };
        dialog.entryPosition = new List<DialogBoxHud.Position> { DialogBoxHud.Position.Left, DialogBoxHud.Position.Right };
        dialog.ScreenToLoadWhenDone = "RuleTests_Target";
        dialog.Initialize();

        // The first line types on over frames, then stands complete with the elipsis.
        Engine.Frame();
        Assert.Equal("Jazak", DialogBoxHud.CurrentNameTagToDisplay);
        Assert.True(DialogBoxHud.CurrentTextToDisplay.Length < dialog.entrytext[0].Length);
        Assert.StartsWith(DialogBoxHud.CurrentTextToDisplay, dialog.entrytext[0]);
        Assert.Equal(string.Empty, DialogBoxHud.CurrentElipsisTextToDisplay);
        for (int i = 0; i < 30; i++) Engine.Frame();
        Assert.Equal(dialog.entrytext[0], DialogBoxHud.CurrentTextToDisplay);
        Assert.Equal("...", DialogBoxHud.CurrentElipsisTextToDisplay);

        // A tap on a complete line goes to the next, with its speaker and voice.
        dialog.Action();
        Engine.Frame();
        Assert.Equal(("Zordak", DialogBoxHud.Position.Right), (DialogBoxHud.CurrentNameTagToDisplay, DialogBoxHud.CurrentTextPosition));
        Assert.NotEqual(dialog.entrytext[1], DialogBoxHud.CurrentTextToDisplay);
        Assert.Equal(new[] { "Voice_generic", "Voice_monster" }, AudioSource.OneShotsPlayed);

        // A tap on a line still typing completes it; on the last line that is not yet the end.
        dialog.Action();
        Assert.Equal(dialog.entrytext[1], DialogBoxHud.CurrentTextToDisplay);
        Assert.Equal("...", DialogBoxHud.CurrentElipsisTextToDisplay);
        Assert.False(dialog.IsDone());
        Engine.Frame();
        Assert.False(dialog.IsDone());
        Assert.Equal(string.Empty, Engine.SceneName);

        // The tap past the last line ends it and loads the screen named.
        dialog.Action();
        Assert.True(dialog.IsDone());
        Engine.Frame();
        Assert.Equal("RuleTests_Target", Engine.SceneName);
        Assert.Contains(Engine.Objects, o => o.name == "TargetMarker");
    }

    [Fact]
    public void ANewProfileSavedAndLoadedAgainKeepsKitEquipmentAndStats()
    {
        string previous = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
        string folder = Directory.CreateTempSubdirectory("rules").FullName;
        try
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
            ForgetProfile();
            SaveDataManager manager = new GameObject("SaveDataManager").AddComponent<SaveDataManager>();

            // No save yet: the starting kit and HP, saved at once.
            manager.Load();
            Assert.Equal(new Dictionary<int, int> { [5016] = 2, [7001] = 1 }, GameData.CharacterInventory.ItemQuantities);
            Assert.Equal(300, GameData._SavedData.CurrentHP);
            Assert.True(PlayerPrefs.HasKey("save"));

            // Play on a little: pick a hero, wield the club, wear a helmet, earn something; save.
            GameData._SavedData.SelectedCharacter = "THIEF_F";
            GameData.CharacterInventory.Remove(GameData.CharacterInventory.ItemsBySubCategory[(int)ItemCategory.Weapons][0], 1);
            GameData.EquippedWeapon = (Weapon)DataAccess.GetSpecificItem(ItemCategory.Weapons, 7001);
            GameData.EquippedHelmet = (Armor)DataAccess.GetSpecificItem(ItemCategory.Helmets, 8003);
            GameData.CharacterInventory.Add(DataAccess.GetBattleItemForUsage(1), 3);
            GameData._SavedData.CurrentGold = 120;
            GameData._SavedData.CurrentHP = 250;
            GameData._SavedData.CurrentXP = 7;
            GameData._SavedData.CurrentLevel = 3;
            GameData._SavedData.CurrentSteps = 4000;
            manager.Save();
            var kit = new Dictionary<int, int>(GameData.CharacterInventory.ItemQuantities);

            // A restart: nothing in memory, the preferences read again from the file.
            ForgetProfile();
            manager.Load();
            Assert.Equal(kit, GameData.CharacterInventory.ItemQuantities);
            Assert.IsType<BattleItem>(GameData.CharacterInventory.ItemsBySubCategory[(int)ItemCategory.BattleItems].Single());
            Assert.IsType<Reagent>(GameData.CharacterInventory.ItemsBySubCategory[(int)ItemCategory.Reagent].Single());
            Assert.Equal(7001, GameData.EquippedWeapon.Id);
            Assert.Equal(Weapon.CalculateMaxEquipmentAttackForLevel(1), GameData.EquippedWeapon.Attack);
            Assert.Equal(8003, GameData.EquippedHelmet.Id);
            Assert.Null(GameData.EquippedBodyArmor);
            Assert.Null(GameData.EquippedShield);
            Assert.Null(GameData.EquippedFootwear);
            SaveData s = GameData._SavedData;
            Assert.Equal(("THIEF_F", 120, 250, 7, 3, 4000), (s.SelectedCharacter, s.CurrentGold, s.CurrentHP, s.CurrentXP, s.CurrentLevel, s.CurrentSteps));
        }
        finally
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", previous);
            ForgetProfile();
            Directory.Delete(folder, true);
        }
    }

    /// <summary>A fresh start of the game: no objects, the preferences read again, the profile in memory gone.</summary>
    static void ForgetProfile()
    {
        Engine.Reset();
        GameData._SavedData = new SaveData();
        GameData.CharacterInventory.Clear();
        GameData.EquippedWeapon = null;
        GameData.EquippedHelmet = null;
        GameData.EquippedBodyArmor = null;
        GameData.EquippedShield = null;
        GameData.EquippedFootwear = null;
    }
}
