// The battle jobs through the player, each from a saved game: a map level fought and won, the battle actions,
// training in the arena, a level up, passing out and the hardcore game over. Then the battle
// rules they rest on, in-process on the player's Cavern_Battle scene with the dice scripted (BattleRuleTests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
    /// <summary>A saved THIEF_F at level 1 in normal play with the club, 1000 HP, 100 gold, 4000 steps (step cost on).</summary>
    internal static void Save(Play play, Action<SaveData> edit = null, string difficulty = "1")
    {
        SaveData save = new SaveData { SelectedCharacter = "THIEF_F", CurrentGold = 100, CurrentHP = 1000, CurrentSteps = 4000, EquippedWeaponId = 7001 };
        edit?.Invoke(save);
        play.Save(save, ("difficulty", difficulty));
    }

    /// <summary>Each `show` of a run, its wrapped lines joined again.</summary>
    static string[] Shows(string output) { return Play.Shows(output).Select(s => s.Replace("\r", "").Replace(" / ", " ")).ToArray(); }

    static readonly string[] Continue = { "button SceneLoad Go", "wait 3" };
    static readonly string[] ToTheArena = { "button SceneLoad Go", "wait 3", "tap Cavern", "wait 3" };

    /// <summary>Attack each time the bar is full (1.67 s unarmed or with the club), n times; taps after the win do nothing.</summary>
    static string[] Attacks(int n) { return Play.Repeat(n, "wait 1.7", "tap btnAttack"); }

    [Fact]
    public void AMapLevelIsOfferedFoughtThroughItsStoryAndWonForXpGoldAndTheNextNode()
    {
        using (Play play = new Play())
        {
            Save(play);
            string[] shows = Shows(play.Run(SavedGames.Concat(Continue,
                new[] { "tap 1", "show", "gui btnTexture_Yes", "wait 2", "show" },
                Play.Taps(3, "map_part1", "1"), new[] { "tap map_part1", "show" }, Attacks(40),
                new[] { "wait 1", "show", "tap battleDone", "wait 1", "show" }, Play.Taps(3, "map_part1", "1"), new[] { "tap map_part1", "show" })));
            Assert.Contains("gui label: Ready to Fight?", shows[0]);
            Assert.Contains("-Step Cost: 150", shows[0]);
            Assert.Contains("-Reward: 4 XP, 2 Gold", shows[0]);
            Assert.Contains("gui label: Something moves in the tall grass. Stay close.", shows[1]);
            Assert.StartsWith("Cavern_Battle", shows[2]);
            Assert.Contains("BattleText1: A Slime appears!", shows[2]);
            Assert.Contains("victoryText_desc: You defeated a Slime.", shows[3]);
            Assert.Contains("victoryText_XP: 4", shows[3]);
            Assert.Contains("victoryText_GP: 2", shows[3]);  // 2 x 1.08 for a thief, rounded
            Assert.Contains("gui label: I yield... the road is yours.", shows[4]);
            Assert.Contains("txtMoney: 102", shows[5]);
            Assert.Contains("txtXp: 16 XP to next", shows[5]);
            Assert.Contains("txtSteps: 3850/8000", shows[5]);
            Assert.Contains("levels: 1-1 grey (1), open 2", shows[5]);
            SaveData save = play.Saved();
            Assert.Equal((1, 4, 102), (save.LastCompletedLevelId, save.CurrentXP, save.CurrentGold));

            // Deeper nodes hold higher monsters (node 13: level 3), and an area's last node its boss (node 25: level 5).
            Save(play, s => s.LastCompletedLevelId = 12);
            Assert.Contains("-Reward: 9 XP, 5 Gold", Shows(play.Run(SavedGames.Concat(Continue, new[] { "tap 13", "show" })))[0]);
            Save(play, s => s.LastCompletedLevelId = 24);
            shows = Shows(play.Run(SavedGames.Concat(Continue, new[] { "tap 25", "show", "gui btnTexture_Yes", "wait 2", "show" })));
            Assert.Contains("-Boss encounter", shows[0]);
            Assert.Contains("LabelTitle: Slime King", shows[1]);
            Assert.Contains("music: B_Boss", shows[1]);
        }
    }

    [Fact]
    public void BattleActionsUseItemsAndSpellsDefendAndRunAwayWithNoReward()
    {
        using (Play play = new Play())
        {
            Save(play, s =>
            {
                s.LastCompletedLevelId = 15;  // run, item, magic and defend all open
                s.CurrentHP = 500;
                s.InventoryEntries.Add(new InventorySaveData { CategoryId = 4, ItemId = 4001, Quantity = 2 });
                s.InventoryEntries.Add(new InventorySaveData { CategoryId = 4, ItemId = 4011, Quantity = 1 });
            });
            string[] shows = Shows(play.Run(SavedGames.Concat(ToTheArena, new[]
            {
                "tap Button_Normal", "tap Button_Normal", "tap btnYes", "wait 2", "tap btnItem", "show", "tap BtnHealthPotion", "show",
                "wait 2", "tap btnMagic", "tap BtnFire", "show", "wait 2", "tap btnDefend", "show", "wait 5", "tap btnRun", "tap btnYes", "wait 1", "show",
            })));
            Assert.Contains("countHealthPotion: x 2", shows[0]);
            Assert.Matches(@"BattleText\d: Used the Health Potion to heal 200 HP\.", shows[1]);
            Assert.Matches(@"BattleText\d: Casted the Fire Scroll spell to cause \d+ damage\.", shows[2]);
            Assert.Matches(@"BattleText\d: You are now defending\.", shows[3]);
            Assert.Matches(@"BattleText\d: Prepared to counterattack\.", shows[3]);
            // (A monster turn may come between an action and the show, pushing its line down the log.)
            // (A block's counter attack empties the bar too: the wait covers a monster turn and a refill.)
            // Run at the monster's level always escapes: back on the map with nothing won.
            Assert.StartsWith("CityMapScene", shows[4]);
            Assert.Contains("txtMoney: 100", shows[4]);
            SaveData save = play.Saved();
            Assert.Equal((15, 0, 100), (save.LastCompletedLevelId, save.CurrentXP, save.CurrentGold));
            Assert.Equal(new[] { (4001, 1) }, save.InventoryEntries.Select(e => (e.ItemId, e.Quantity)));
        }
    }

    [Fact]
    public void TheArenaOffersTiersByLevelChargesStepsAndRefusesWhenShort()
    {
        using (Play play = new Play())
        {
            Save(play, s => s.CurrentLevel = 8);
            string[] shows = Shows(play.Run(SavedGames.Concat(ToTheArena, new[]
            {
                "show", "tap Button_Normal", "tap Button_Embarassing", "tap Button_Normal", "show", "tap btnNo", "wait 2",
                "tap Button_VeryEasy", "tap Button_VeryEasy", "show", "tap btnYes", "show",
            }, Attacks(25), new[] { "wait 1", "tap battleDone", "wait 1", "show" })));
            Assert.Contains("TextArea: Do you wish to train? (Cost: 185 steps) \t-Emb: LOCKED \t-V. Easy: Lvl.1 to Lvl.2 \t-Easy: Lvl.3 to Lvl.7 \t-Normal: Lvl.8", shows[0]);
            Assert.Contains("MessageBoxLabel: Fight a level 8 monster for 185 steps?", shows[1]);  // the locked tier took no tap
            Assert.Contains("MessageBoxLabel: Fight a monster between level 1 and 2 for 185 steps?", shows[2]);
            Assert.StartsWith("Cavern_Battle", shows[3]);
            Assert.Contains("txtSteps: 3815/11500", shows[4]);
            SaveData save = play.Saved();
            Assert.Equal(0, save.LastCompletedLevelId);  // training is no map progress
            Assert.Contains(save.CurrentXP, new[] { 4, 6 });  // a level 1 or 2 monster

            Save(play, s => s.CurrentSteps = 100);
            string[] shortOfSteps = Shows(play.Run(SavedGames.Concat(ToTheArena, new[] { "tap Button_Normal", "tap Button_Normal", "show" })));
            Assert.Contains("TextArea: Only 50 steps before you can train here.", shortOfSteps[0]);
            Assert.DoesNotContain("MessageBoxLabel", shortOfSteps[0]);
        }
    }

    [Fact]
    public void WinningPastTheXpThresholdLevelsUpWithTheStatGains()
    {
        using (Play play = new Play())
        {
            Save(play, s => s.CurrentXP = 18);
            string[] shows = Shows(play.Run(SavedGames.Concat(ToTheArena, new[] { "tap Button_Normal", "tap Button_Normal", "tap btnYes" },
                Attacks(40), new[] { "tap battleDone", "wait 1", "show" })));
            Assert.Contains("gui label: Level Up", shows[0]);
            Assert.Contains("-HP: +100 -ATK: +1 -DEF: +2 -Step Capacity: +500", shows[0].Replace("\n ", "").Replace("\n", " "));
            Assert.Contains("txtLevel: Lvl 2", shows[0]);
            Assert.Contains("txtHP: 1100/1100", shows[0]);
            Assert.Equal((2, 2), (play.Saved().CurrentLevel, play.Saved().CurrentXP));
        }
    }

    [Fact]
    public void PassingOutLeavesOneHpAndTakesATenthOfTheGoldOrOnHardcoreResetsTheGame()
    {
        string[] lose = SavedGames.Concat(ToTheArena, new[] { "tap Button_Normal", "tap Button_Normal", "tap btnYes", "wait 15", "show" });
        using (Play play = new Play())
        {
            Save(play, s => s.CurrentHP = 30);
            string shown = Shows(play.Run(lose))[0];
            Assert.Contains("gui label: Passed Out", shown);
            Assert.Contains("txtHP: 1/1000", shown);
            Assert.Contains("txtMoney: 90", shown);
            Assert.Equal((1, 90), (play.Saved().CurrentHP, play.Saved().CurrentGold));
        }
        using (Play play = new Play())
        {
            Save(play, s => s.CurrentHP = 30, difficulty: "3");
            string[] shows = Shows(play.Run(SavedGames.Concat(lose, Play.Taps(4, "map_part1", "1"), new[] { "show" })));
            Assert.Contains("gui label: Sadly, Hero and Jazak were never seen again...", shows[0]);
            Assert.StartsWith("_Splash", shows[1]);
            Assert.Equal("", play.Saved().SelectedCharacter);
        }
    }
}

/// <summary>The battle rules, on the player's Cavern_Battle scene run in-process, with the dice scripted.</summary>
[Collection("engine")]
public class BattleRuleTests : IDisposable
{
    /// <summary>The hit, block and escape rolls (1..99, 1..100) give Roll; any other range its middle (no damage spread).</summary>
    sealed class Dice : System.Random
    {
        public int Roll = 50;
        public override int Next(int min, int max) { return min == 1 && (max == 100 || max == 101) ? Roll : (min + max) / 2; }
        public override int Next(int max) { return max / 2; }
    }

    readonly Dice dice = new Dice();
    readonly string folder = Directory.CreateTempSubdirectory("battle").FullName;
    readonly string previous = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");

    public BattleRuleTests() { Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder); }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", previous);
        GameData.RNG = new System.Random();
        GameData.SpecificMonster = null;
        Engine.Reset();
        Directory.Delete(folder, true);
    }

    /// <summary>A level 1 thief, unarmed, 1000 HP, against a level 1 slime of 10000 HP that attacks every attackSpeed/0.6 s.</summary>
    Monster Battle(int progress = 15, float attackSpeed = 1000, int difficulty = 1, params (int id, int count)[] items)
    {
        Engine.Reset();
        Engine.Paced = false;
        SceneTable.Register();
        GameData.RNG = dice;
        GameData._SavedData = new SaveData { SelectedCharacter = "THIEF_F", CurrentHP = 1000, CurrentGold = 100, LastCompletedLevelId = progress };
        GameData.CharacterInventory.Clear();
        foreach (var (id, count) in items) GameData.CharacterInventory.Add(DataAccess.GetBattleItemForUsage(id - 4000), count);
        GameData.EquippedWeapon = null;
        GameData.EquippedHelmet = null;
        GameData.IntroPhase = 0;
        GameData.Difficulty = difficulty;
        GameData.ShouldLose = GameData.CrownFight = GameData.MultiBattle = false;
        GameData.MultiBattleMonsters = new List<Monster>();
        GameData.CurrentEncounterId = 0;
        GameData.CurrentEncounterIsBoss = GameData.CurrentEncounterIsMiniBoss = false;
        GameData.BattleBackground = null;
        Monster monster = DataAccess.GetSpecificMonster(1);
        monster.MaxHp = 10000;
        monster.AttackSpeed = attackSpeed;
        GameData.SpecificMonster = monster;
        Engine.Start("Cavern_Battle");
        new GameObject("SaveDataManager").AddComponent<SaveDataManager>();
        new GameObject("MusicPlayer").AddComponent<AudioSource>().gameObject.AddComponent<MusicPlayer>();
        new GameObject("SfxPlayer").AddComponent<AudioSource>().gameObject.AddComponent<SfxPlayer>();
        Engine.Frame();
        return monster;
    }

    static void Wait(float seconds) { for (int i = 0; i < seconds * 30; i++) Engine.Frame(); }

    /// <summary>A touch on the button, unless its collider is off; Tap runs the frame after it.</summary>
    static void Touch(string name)
    {
        GameObject button = GameObject.Find(name);
        if (button.GetComponent<BoxCollider2D>().enabled) Engine.SendToAll(button, "OnMouseUp");
    }

    static void Tap(string name) { Touch(name); Engine.Frame(); }

    static string Line(int i) { return GameObject.Find("BattleText" + i).GetComponent<GUIText>().text.Replace("\n", " "); }
    /// <summary>The damage the last line reports the monster dealt.</summary>
    static int Blow() { return int.Parse(System.Text.RegularExpressions.Regex.Match(Line(1), @"^Got hit for (\d+) damage$").Groups[1].Value); }
    static string Count(string name) { return GameObject.Find("count" + name).GetComponent<GUIText>().text; }

    [Fact]
    public void AnAttackRollsCriticalThenHitThenMissAndAnEmptyBarHitsForAlmostNothing()
    {
        Battle();
        int attack = GameData.Attack;
        Assert.Equal((3, 85, 2), (GameData.CriticalChance, GameData.Dexterity, GameData.CriticalMultiplier));  // unarmed

        Wait(2);
        dice.Roll = 3;
        Tap("btnAttack");
        Assert.Equal(("Attacked for " + attack * 2 + " damage", "CRITICAL HIT!"), (Line(1), Line(2)));
        Wait(2);
        dice.Roll = 4;
        Tap("btnAttack");
        Assert.Equal("Attacked for " + attack + " damage", Line(1));
        Wait(2);
        dice.Roll = 86;
        Tap("btnAttack");
        Assert.Equal("You missed...", Line(1));
        // Straight after an action the bar is empty: 100^charge/100 of the attack.
        dice.Roll = 4;
        Tap("btnAttack");
        Assert.Equal("Attacked for 0 damage", Line(1));

        // Hard difficulty takes a tenth off what the hero deals.
        Battle(difficulty: 2);
        Wait(2);
        Tap("btnAttack");
        Assert.Equal("Attacked for " + (int)(attack * 0.9f) + " damage", Line(1));
    }

    [Fact]
    public void TheMonsterHitsOrIsDodgedAndADefenderBlocksAndCountersUntilTheBarFillsAgain()
    {
        // A monster turn every 0.83 s; the hero's bar takes 1.67 s.
        Monster monster = Battle(attackSpeed: 0.5f);
        monster.Damage = 100;
        dice.Roll = 99;
        Wait(1);
        int blow = Blow();
        Assert.InRange(blow, 1, 100);  // less the hero's defense
        Assert.Equal(1000 - blow, GameData._SavedData.CurrentHP);

        GameData.EquippedHelmet = (Armor)DataAccess.GetSpecificItem(ItemCategory.Helmets, 8001);
        int dodge = GameData.DodgePercentage;
        Assert.True(dodge > 0);
        dice.Roll = dodge;
        Wait(0.85f);
        Assert.Equal("Ennemy attacks, but you dodged!", Line(1));

        // Defending: a roll up to max(33, dodge x 10) blocks and counters with a full-strength critical.
        int attack = GameData.Attack;
        Tap("btnDefend");
        Assert.Equal(("You are now defending.", "Prepared to counterattack."), (Line(1), Line(2)));
        dice.Roll = Math.Max(33, dodge * 10);
        Wait(0.85f);
        Assert.Equal(("Attacked for " + attack * 2 + " damage", "COUNTER ATTACK!", "Ennemy attacks, but you blocked!"), (Line(1), Line(2), Line(3)));

        // A defender who rolls above that is hit (no dodge while defending); the stance ends when the bar fills.
        Tap("btnDefend");
        dice.Roll = Math.Max(33, dodge * 10) + 1;
        int hp = GameData._SavedData.CurrentHP;
        Wait(0.85f);
        Assert.StartsWith("Got hit for ", Line(1));
        Assert.True(GameData._SavedData.CurrentHP < hp);
        Wait(1);
        Assert.Contains("You are no longer defending.", Enumerable.Range(1, 5).Select(Line));
    }

    [Fact]
    public void RunningEscapesByLevelGapAndDifficultyAndOnlyUnlocksAfterTheFirstLevel()
    {
        // The layouts: Attack alone before level 1 is won, Run from 1, Item from 6, Magic and Defend from 15.
        Battle(progress: 0);
        Assert.Null(GameObject.Find("btnRun"));
        Battle(progress: 5);
        Assert.Null(GameObject.Find("btnItem"));
        Assert.NotNull(GameObject.Find("btnRun"));

        // Seven levels above the hero: 100 - 70, floored at 35 (normal), 25 on hardcore.
        foreach (var (difficulty, chance) in new[] { (1, 35), (3, 25) })
        {
            Battle(progress: 5, difficulty: difficulty).Level = 8;
            Wait(2);
            dice.Roll = chance + 1;
            Tap("btnRun");
            Tap("btnYes");
            Assert.Equal("Failed to run away...", Line(1));
            Wait(2);
            dice.Roll = chance;
            Tap("btnRun");
            Touch("btnYes");
            Assert.Equal("Ran away...", Line(1));
            Engine.Frame();
            Assert.Equal("CityMapScene", Engine.SceneName);
            Assert.Equal((0, 100, 5), (GameData._SavedData.CurrentXP, GameData._SavedData.CurrentGold, GameData._SavedData.LastCompletedLevelId));
        }
    }

    [Fact]
    public void AnEmptySpellCannotBePickedAndTonicsRaiseTheAttackAndTheDefense()
    {
        Battle(items: new[] { (4003, 1) });
        int attack = GameData.Attack;
        Assert.Equal(("x 1", "x 0"), (Count("Atk"), Count("Fire")));

        Wait(2);
        string before = Line(1);
        Tap("btnMagic");
        Tap("BtnFire");  // greyed out: no touch
        Assert.Equal(before, Line(1));
        Tap("btnCloseMessageBox");

        // A strength tonic: +15% attack for the rest of the fight.
        Tap("btnItem");
        Tap("BtnAtk");
        Assert.Equal("Used the Strength Tonic. You feel stronger.", Line(1));
        Wait(2);
        dice.Roll = 4;
        Tap("btnAttack");
        Assert.Equal("Attacked for " + (int)(attack * 1.15f) + " damage", Line(1));
        Assert.Empty(GameData.CharacterInventory.ItemQuantities);

        // A stone tonic: a blow takes 15% less HP than the damage it reports.
        Battle(attackSpeed: 0.5f, items: new[] { (4007, 1) }).Damage = 100;
        dice.Roll = 99;
        Wait(2);
        Tap("btnItem");
        Tap("BtnDef");
        int hp = GameData._SavedData.CurrentHP;
        Wait(0.85f);
        int blow = Blow();
        Assert.Equal(hp - (int)Math.Round(blow / 1.15f), GameData._SavedData.CurrentHP);
    }
}
