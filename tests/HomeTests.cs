// A new game with the chosen class, equipping and unequipping, the options from the house and resetting the save,
// played through the player; then the equip screen's rules.
using Xunit;

public class HomeTests
{
    static readonly string[] ToHouse = { "button SceneLoad Go", "wait 3", "tap Home" };

    [Fact]
    public void ChoosingACharacterSavesTheClassAndOpensTheMapWithTheIntro()
    {
        using (Play play = new Play())
        {
            string[] screens = Play.Shows(play.Run(SavedGames.Concat(
                new[] { "button SceneLoad Go", "tap btnContinue", "wait 3", "show", "tap THIEF_F", "wait 4", "show" })));
            Assert.StartsWith("CharacterSelectionScene", screens[0]);
            Assert.StartsWith("CityMapScene", screens[1]);
            // IntroPhase 1: the intro's first line, and none of normal play's map buttons.
            Assert.Contains("gui label: Ahhhhh.... what a nice day! I'll go for a short walk.", screens[1]);
            Assert.DoesNotContain("btnTexture_Refresh", screens[1]);
            SaveData save = play.Saved();
            Assert.Equal(("THIEF_F", 300), (save.SelectedCharacter, save.CurrentHP));
        }
    }

    [Fact]
    public void EquipShowsTheDeltasPutsTheItemOnAndUnequipGivesItBack()
    {
        using (Play play = new Play())
        {
            SavedGames.SkippedIntro(play); // the club 7001 equipped, no other weapon
            string[] s = Play.Shows(play.Run(SavedGames.Concat(ToHouse, new[] {
                "tap Equip", "tap Weapon", "show", "tap btnRemove", "show", "tap InventorySlot0", "show",
                "tap btnEquip", "show", "tap Weapon", "show" })));
            Assert.StartsWith("Home_Equip_Phase_2", s[0]);
            Assert.Contains("CurrentEquipLabel: Wooden Club", s[0]);
            Assert.Contains("InventoryEmptyLabel: Nothing to equip", s[0]);
            // Unequip: "None", and the club is back in the list.
            Assert.Contains("CurrentEquipLabel: None", s[1]);
            Assert.DoesNotContain("Nothing to equip", s[1]);
            // The slot's popup: name, description, attack and dexterity against the unarmed hero.
            Assert.Contains("MessageBoxTitle: Wooden Club", s[2]);
            Assert.Contains("MessageBoxDesc: A weapon for heroes of / level 1.", s[2]);
            Assert.Contains("text1: +5", s[2]);
            Assert.Contains("text2: +5", s[2]);
            Assert.Contains("EquipText: EQUIP", s[2]);
            // Equip: back to the slots, the club on and gone from the inventory.
            Assert.StartsWith("Home_Equip\n", s[3]);
            Assert.Contains("CurrentEquipLabel: Wooden Club", s[4]);
            Assert.Contains("InventoryEmptyLabel: Nothing to equip", s[4]);
        }
    }

    [Fact]
    public void OptionsFromTheHouseToggleButRefuseDifficultyAndStepCost()
    {
        using (Play play = new Play())
        {
            SavedGames.SkippedIntro(play);
            string[] s = Play.Shows(play.Run(SavedGames.Concat(ToHouse, new[] {
                "tap Options", "show", "tap btnMusicOff", "show",
                "tap btnDifficultyEasy", "show",
                "tap btnContinue", "show", // the message box holds the screen
                "tap btnYes", "tap btnStepHigh", "show",
                "tap btnYes", "tap btnContinue", "show" })));
            Assert.StartsWith("_MainOptions", s[0]);
            Assert.Contains("music: 0_Intro", s[0]);
            Assert.DoesNotContain("music:", s[1]);
            Assert.Contains("MessageBoxLabel: Difficulty cannot be / modified once the game / has started.", s[2]);
            Assert.StartsWith("_MainOptions", s[3]);
            Assert.Contains("MessageBoxLabel: Step Cost cannot be / modified once the game / has started.", s[4]);
            Assert.StartsWith("Home_Main", s[5]);
            var prefs = play.Prefs();
            Assert.Equal("False", (string)prefs["music"]);
            Assert.Equal("1", (string)prefs["difficulty"]);
            Assert.Equal("2", (string)prefs["stepsetting"]);
        }
    }

    [Fact]
    public void ResetAfterThreePressesGoesToSplashWithANewProfile()
    {
        using (Play play = new Play())
        {
            SavedGames.SkippedIntro(play);
            string[] s = Play.Shows(play.Run(SavedGames.Concat(ToHouse, new[] {
                "tap Reset", "tap Reset", "show", "tap Reset", "show", "button SceneLoad Go", "show" })));
            Assert.StartsWith("Home_Main", s[0]);
            Assert.StartsWith("_Splash", s[1]);
            Assert.DoesNotContain("CONTINUE", s[1]);
            Assert.StartsWith("_MainOptions", s[2]);
            SaveData save = play.Saved();
            Assert.Equal(("", 0), (save.SelectedCharacter, save.EquippedWeaponId));
        }
    }

    [Fact]
    public void EquipScreenRules()
    {
        using (Play play = new Play())
        {
            SavedGames.SkippedIntro(play);
            // The popup closed by its button and by Escape, a second Escape leaves;
            // Unequip kept when leaving the house by Back (which saves).
            string[] s = Play.Shows(play.Run(SavedGames.Concat(ToHouse, new[] {
                "tap Equip", "tap Weapon", "tap btnRemove", "tap InventorySlot0", "tap btnCloseMessageBox", "show",
                "tap InventorySlot0", "key Escape", "show", "key Escape", "show", "tap Back", "tap Back", "show" })));
            Assert.DoesNotContain("MessageBoxTitle", s[0]);
            Assert.Contains("CurrentEquipLabel: None", s[0]);
            Assert.StartsWith("Home_Equip_Phase_2", s[1]);
            Assert.DoesNotContain("MessageBoxTitle", s[1]);
            Assert.StartsWith("Home_Equip\n", s[2]);
            Assert.StartsWith("CityMapScene", s[3]);
            SaveData save = play.Saved();
            Assert.Equal(0, save.EquippedWeaponId);
            Assert.Contains(save.InventoryEntries, e => e.ItemId == 7001);

            // The next start of the game: the club is still off, and in the list.
            string[] next = Play.Shows(play.Run(SavedGames.Concat(ToHouse, new[] { "tap Equip", "tap Weapon", "show" })));
            Assert.Contains("CurrentEquipLabel: None", next[0]);
            Assert.DoesNotContain("Nothing to equip", next[0]);
        }
    }
}
