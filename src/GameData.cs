/*
 * Holds the game's shared state as static fields: the persisted progress in _SavedData, the
 * inventory and equipped items, player options, and scene-to-scene flags for encounters, the intro
 * and post-fight dialog. Content is pulled lazily from Unity Resources and cached in private
 * statics: story XML, character and NPC sprite sheets, textures cut from a sheet's first sprite,
 * the per-level monster pools and the equipment shop. Derived values such as attack, defense, gold
 * caps, XP and step costs are recomputed on every read from CurrentLevel, StepSetting and the
 * equipped slots. ResetGame rewrites everything for a new game and drops the character caches, and
 * PopulateLevelStoryMap has to run before LoadStoryPart can look up a level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Every member shown is static, so the class is used through its type name rather than through a
/// component instance.
/// </summary>
public class GameData : MonoBehaviour
{
    public static bool CrownFight = false;
    public static List<string> AvailableTips = new List<string>();
    public static DateTime TimeSynched = DateTime.MinValue;

    public static int INITIAL_STEPS = 2500;
    public static int _MAX_LEVEL = 50;
    public static int _LEVEL_RUN_IS_AVAILABLE = 1;
    public static int _LEVEL_ITEM_IS_AVAILABLE = 6;
    public static int _LEVEL_DEFEND_IS_AVAILABLE = 15;
    public static int _PCT_ITEM_DROP = 30;
    public static int _PCT_RARE_ITEM_DROP = 15;
    public static bool AbortSync = false;

    /// <summary>
    /// Steps between battles at the Normal setting are 145 + 5 × level; StepsForNextBattle scales
    /// this by 0.75 for Low or 1.25 for High.
    /// </summary>
    public static int _STEP_PER_BATTLE_BASE = 145;
    public static int _STEP_PER_BATTLE_INC = 5;
    /// <summary>
    /// Max HP is 900 + 100 × level through CalculateMaxHpForLevel, so it is 1000 at level 1.
    /// </summary>
    public static int _STAT_HP_BASE = 900;
    public static int _STAT_HP_INC = 100;
    public static double _STAT_ARMOR_MODIF = 0.6;
    public static double _STAT_WEAPON_MODIF = 0.6;
    public static double _STAT_DAMAGE_REDUCTION_BASE = 25;
    public static double _STAT_DAMAGE_REDUCTION_INC = 4;
    public static double _STAT_DAMAGE_RATING_BASE = 15;
    public static double _STAT_DAMAGE_RATING_INC = 7;

    /// <summary>
    /// The persisted progress record; the getters below read CurrentLevel, SelectedCharacter and
    /// LastCompletedLevelId from it on every call, so replacing this object changes every derived
    /// value read afterwards.
    /// </summary>
    public static SaveData _SavedData = new SaveData();
    public static System.Random RNG = new System.Random();
    public static int ResetButtonCounter = 0;
    public static bool IntroSkipped = false;

    public static List<string> PretextsAlreadyDisplayed = new List<string>();

    // player options
    // Difficulty and StepSetting stay ints; these name their values 0..3.
    public enum DifficultyEnum { Easy = 0, Normal = 1, Hard = 2, Hardcore = 3 }
    public enum StepSettingEnum { None = 0, Low = 1, Normal = 2, High = 3 }

    public static bool MusicEnabled = true;
    public static bool SoundEnabled = true;
    public static bool FlashEnabled = true;
    /// <summary>
    /// StepSetting is compared against the enum values: 0 turns step costs off, 1 multiplies them
    /// by 0.75, 2 leaves them unchanged, and 3 or any other value takes the ×1.25 branch.
    /// </summary>
    public static int StepSetting = (int)StepSettingEnum.Normal;
    public static int Difficulty = (int)DifficultyEnum.Normal;

    // player stuff
    public static Inventory CharacterInventory = new Inventory();
    /// <summary>
    /// A null slot means nothing is equipped there; the weapon-based getters fall back to the
    /// Unarmed values when this is null, and null armor slots are skipped in the sums.
    /// </summary>
    public static Weapon EquippedWeapon = null;
    public static Armor EquippedShield = null;
    public static Armor EquippedFootwear = null;
    public static Armor EquippedBodyArmor = null;
    public static Armor EquippedHelmet = null;
    /// <summary>
    /// EquippedRelic isn't part of any stat sum here or of the shop's owned-item removal.
    /// </summary>
    public static Relic EquippedRelic = null;

    /// <summary>
    /// Maps a level id to its story resource path; filled by PopulateLevelStoryMap for ids 0
    /// through 299 and read by LoadStoryPart.
    /// </summary>
    public static Dictionary<int, string> LevelIdMap = new Dictionary<int, string>();
    /// <summary>
    /// Parsed story document shared by LoadStoryPart and StoryXml; whichever of them last assigned
    /// it decides what StoryXml returns.
    /// </summary>
    private static XmlDocument _storyXml = null;
    private static string currentStoryPartLoaded = string.Empty;
    /// <summary>
    /// Character sprite cache built by getCharacterSprites; ResetCharacterSprites sets it to null
    /// to force a rebuild for a newly selected character.
    /// </summary>
    private static List<Sprite> _allCharacterSprites = null;
    /// <summary>
    /// Background sprites grouped under the lowercase part of their name before the first
    /// underscore, filled by LoadCurrentBattleBackgrounds.
    /// </summary>
    public static Dictionary<string, List<Sprite>> BattleBackgrounds = new Dictionary<string, List<Sprite>>();

    /// <summary>
    /// Cached copy of the character's first sprite; ResetGame sets it to null so the getter
    /// rebuilds it.
    /// </summary>
    public static Texture2D _characterTexture = null;
    /// <summary>
    /// Textures keyed by resource path; GetTextureFromSpritePath adds entries and nothing in this
    /// class removes them.
    /// </summary>
    private static Dictionary<string, Texture2D> _cachedTextures = new Dictionary<string, Texture2D>();

    private static List<Sprite> _allJazakSprites = null;
    private static List<Sprite> _allJazakGhostSprites = null;
    private static Texture2D _jazakTexture = null;
    private static Texture2D _jazakGhostTexture = null;

    // monster list
    private static Dictionary<int, List<Monster>> _availableMonsters = null;

    // shop stuff
    public static float Max_Scroll_Allowed = -10f;
    /// <summary>
    /// Built on first EquipmentStore access and kept until LoadEquipmentStore is called again, so a
    /// level-up doesn't refresh its stock by itself.
    /// </summary>
    private static Shop _equipmentstore = null;

    // movement
    public static float LastCityCameraPosition = 0f;
    public static bool WasShopping = true;

    // encounter
    public static int CurrentEncounterId = 0;
    public static int CurrentEncounterLevel = 0;
    public static bool CurrentEncounterIsMiniBoss = false;
    public static bool CurrentEncounterIsBoss = false;
    public static bool isGameOver = false;

    // intro
    public static int IntroPhase = 0;
    public static int IntroStep = 0;
    public static int FailedTutorialFightAttempts = 0;
    /// <summary>
    /// Loaded while the class's static fields are initialized, so the sheet must exist before any
    /// GameData member is touched; an empty sheet makes index 0 throw during type initialization.
    /// </summary>
    public static Sprite GreyLevelSprite = Resources.LoadAll<Sprite>("Graphics/levelComplete")[0];
    /// <summary>
    /// Used as an int divisor in the gold formulas; the cast truncates it, so only its whole part
    /// takes effect (3 here).
    /// </summary>
    public static float SellConstant = 3f;
    /// <summary>
    /// Exposed read-only through EquipmentCostConstant; scales the gold term shared by MaxGold,
    /// CalculateMaxGoldForLevel and CostForInn.
    /// </summary>
    private static float equipmentCostConstant = 1.3f;
    public static float CurrentLevelY = 0f;
    public static float NextLevelY = 0f;
    public static bool DisplayPassOutScreen = false;
    public static bool DisplayLevelupScreen = false;
    public static bool LoadFightOnYes = false;
    public static Sprite BattleBackground = null;
    public static Monster SpecificMonster = null;
    public static bool WonLastFight = false;
    public static bool ShouldLose = false;
    public static bool MultiBattle = false;
    public static List<Monster> MultiBattleMonsters = new List<Monster>();
    public static GameLevel LastGameLevelClicked = null;
    public static bool RegularInputsValueBeforePopup;

    // post-fight dialog
    public static bool hasPost;
    public static List<Texture2D> PostTextures;
    public static List<string> PostNames;
    public static List<string> PostVoices;
    public static List<string> PostDialog;
    public static List<DialogBoxHud.Position> PostPositions;

    // Google Fit data access
    public static Dictionary<string, int> GoogleSyncHistory = new Dictionary<string, int>();
    public static Dictionary<string, int> FitbitSyncHistory = new Dictionary<string, int>();

    /// <summary>
    /// Puts the statics back to new-game values: fresh saved stats, a starter inventory, empty
    /// equipment slots, seeded sync history, cleared flags and intro counters, and dropped
    /// character graphics. It writes into the existing _SavedData object rather than replacing it,
    /// so fields of it not assigned here keep their previous values.
    /// </summary>
    public static void ResetGame()
    {
        GameData.PretextsAlreadyDisplayed.Clear();
        GameData.CrownFight = false;
        GameData.isGameOver = false;

        // saved data
        GameData._SavedData.CurrentHP = 300;
        GameData._SavedData.CurrentLevel = 1;
        GameData._SavedData.CurrentSteps = 0;
        GameData._SavedData.CurrentGold = 0;
        GameData._SavedData.CurrentXP = 0;

        // character
        GameData.CharacterInventory.Clear();
        // The casts throw InvalidCastException if DataAccess returns an item of another class for
        // these ids.
        Reagent herbs = (Reagent)DataAccess.GetSpecificItem(ItemCategory.Reagent, 5016);
        Weapon stick = (Weapon)DataAccess.GetSpecificItem(ItemCategory.Weapons, 7001);
        GameData.CharacterInventory.Add(herbs, 2);
        GameData.CharacterInventory.Add(stick, 1);
        // With every slot null, the stat getters fall back to unarmed values and base defense
        // until something is equipped.
        GameData.EquippedWeapon = null;
        GameData.EquippedShield = null;
        GameData.EquippedHelmet = null;
        GameData.EquippedBodyArmor = null;
        GameData.EquippedFootwear = null;
        GameData.EquippedRelic = null;
		// A selection matching none of the known character keys makes getCharacterSprites fall
		// back to the Warrior_M sheets until a character is chosen.
		GameData._SavedData.SelectedCharacter = string.Empty;
        GameData._SavedData.LastCompletedLevelId = 0;
        GameData._SavedData.LastCompletedLevelLevel = 0;
		GameData._SavedData.MaxY = -3f;


        // Cleared first because Dictionary.Add throws on a key that is already present.
        GameData.GoogleSyncHistory.Clear();
        // Today starts at 0 and the two previous days at 999999; keys use the local date, not UTC.
        GameData.GoogleSyncHistory.Add(DateTime.Now.Date.ToString("yyyyMMdd"), 0);
        GameData.GoogleSyncHistory.Add(DateTime.Now.Date.AddDays(-1).ToString("yyyyMMdd"), 999999);
        GameData.GoogleSyncHistory.Add(DateTime.Now.Date.AddDays(-2).ToString("yyyyMMdd"), 999999);


        MusicPlayer.Instance.StopTrack();
        LastCityCameraPosition = -3f; // reset that variable


        // misc
		GameData.DisplayPassOutScreen = false;
		GameData.DisplayLevelupScreen = false;
        GameData.LoadFightOnYes = false;
        GameData.WonLastFight = false;
        GameData.hasPost = false;
        ShouldLose = false;
        GameData.MultiBattle = false;
        GameData.MultiBattleMonsters = new List<Monster>();
        GameData.IntroPhase = 1;
        GameData.IntroStep = 0;
        GameData.FailedTutorialFightAttempts = 0;
        GameData.ResetButtonCounter = 0;


        // LastSync is stored in UTC while the history keys above use the local date.
        GameData._SavedData.LastSync = DateTime.UtcNow;


        // Both caches are dropped so the next reads rebuild the portrait and sprite list for
        // whatever character is selected afterwards; the texture getter rebuilds through
        // getCharacterSprites, so it picks up the new sheets too.
        GameData._characterTexture = null;
        GameData.ResetCharacterSprites();
    }

    /// <summary>
    /// Maps every level id from 0 to 299 to one of nine story resources by range: 0–19 Story/001,
    /// 20–29 Story/020, 30–69 Story/030, 70–99 Story/070, 100–129 Story/100, 130–169 Story/130,
    /// 170–219 Story/170, 220–259 Story/220, 260–299 Story/260. Clearing first lets it run more
    /// than once without Add throwing on duplicate keys.
    /// </summary>
    public static void PopulateLevelStoryMap()
    {
        GameData.LevelIdMap.Clear();

        // Example: id 45 fails the ≤19 and ≤29 checks and lands in the ≤69 branch, so it maps to
        // Story/030.
        for (var i = 0; i < 300; i++)
        {
            if (i <= 19)
                GameData.LevelIdMap.Add(i, "Story/001");

            else if (i <= 29)
                GameData.LevelIdMap.Add(i, "Story/020");

            else if (i <= 69)
                GameData.LevelIdMap.Add(i, "Story/030");

            else if (i <= 99)
                GameData.LevelIdMap.Add(i, "Story/070");

            else if (i <= 129)
                GameData.LevelIdMap.Add(i, "Story/100");

            else if (i <= 169)
                GameData.LevelIdMap.Add(i, "Story/130");

            else if (i <= 219)
                GameData.LevelIdMap.Add(i, "Story/170");

            else if (i <= 259)
                GameData.LevelIdMap.Add(i, "Story/220");

            else if (i <= 300)
                GameData.LevelIdMap.Add(i, "Story/260");
        }
    }

    /// <summary>
    /// Looks up the level's story path and, when it differs from currentStoryPartLoaded, loads that
    /// TextAsset and parses it into _storyXml. An id missing from LevelIdMap throws
    /// KeyNotFoundException, so PopulateLevelStoryMap must have run and the id must lie within
    /// 0..299.
    /// </summary>
    public static void LoadStoryPart(int levelId)
    {
        string storyFile = GameData.LevelIdMap[levelId];
		if (storyFile != GameData.currentStoryPartLoaded)
        {
            // Resources.Load returns null for a path it can't find, which would surface as a
            // NullReferenceException on bindData.text below.
            TextAsset bindData = (TextAsset)Resources.Load(GameData.LevelIdMap[levelId]);
            // A fresh document replaces the previous one, so a caller still holding an earlier
            // StoryXml result keeps the old content.
            GameData._storyXml = new XmlDocument();
            GameData._storyXml.LoadXml(bindData.text);
        }
    }

    /// <summary>
    /// Returns the parsed story document, loading the single "story" resource only when nothing has
    /// been parsed yet; once LoadStoryPart has assigned a document, that one is returned instead.
    /// </summary>
    public static XmlDocument StoryXml()
    {
        if (GameData._storyXml == null)
        {
            TextAsset bindData = (TextAsset)Resources.Load("story");
            GameData._storyXml = new XmlDocument();
            GameData._storyXml.LoadXml(bindData.text);
        }
        return GameData._storyXml;
    }

    /// <summary>
    /// The next getCharacterSprites call reloads the sheets; _characterTexture is left alone here,
    /// so a character change also needs that field cleared, as ResetGame does.
    /// </summary>
    public static void ResetCharacterSprites()
    {
        GameData._allCharacterSprites = null;
    }

    /// <summary>
    /// Picks one battle-background folder from LastCompletedLevelId and files its non-boss sprites
    /// into BattleBackgrounds by name prefix. The thresholds are exclusive upper bounds: below 26
    /// Plains, 26–63 Forest, 64–78 Caverns, 79–109 Mines, 110–137 Keep, 138–173 Glacier, 174–213
    /// Desert, 214–265 Volcano, and 266 or above Lair.
    /// </summary>
    public static void LoadCurrentBattleBackgrounds(int lastEncounterCompleted)
    {
        Sprite[] sprites;
        // Example: LastCompletedLevelId 70 fails < 26 and < 64 but passes < 79, so the Caverns
        // sheet is loaded.
        if (GameData._SavedData.LastCompletedLevelId < 26)
        {
            sprites = Resources.LoadAll<Sprite>("Graphics/Backgrounds/Battle/Plains");

        }
        else if (GameData._SavedData.LastCompletedLevelId < 64)
        {
            sprites = Resources.LoadAll<Sprite>("Graphics/Backgrounds/Battle/Forest");

        }
        else if (GameData._SavedData.LastCompletedLevelId < 79)
        {
            sprites = Resources.LoadAll<Sprite>("Graphics/Backgrounds/Battle/Caverns");

        }
        else if (GameData._SavedData.LastCompletedLevelId < 110)
        {
            sprites = Resources.LoadAll<Sprite>("Graphics/Backgrounds/Battle/Mines");

        }
        else if (GameData._SavedData.LastCompletedLevelId < 138)
        {
            sprites = Resources.LoadAll<Sprite>("Graphics/Backgrounds/Battle/Keep");

        }
        else if (GameData._SavedData.LastCompletedLevelId < 174)
        {
            sprites = Resources.LoadAll<Sprite>("Graphics/Backgrounds/Battle/Glacier");

        }
        else if (GameData._SavedData.LastCompletedLevelId < 214)
        {
            sprites = Resources.LoadAll<Sprite>("Graphics/Backgrounds/Battle/Desert");

        }
        else if (GameData._SavedData.LastCompletedLevelId < 266)
        {
            sprites = Resources.LoadAll<Sprite>("Graphics/Backgrounds/Battle/Volcano");

        }
        else
        {
            sprites = Resources.LoadAll<Sprite>("Graphics/Backgrounds/Battle/Lair");
        }


        foreach (Sprite sprite in sprites)
        {
            // The check lowercases the name first, so "Boss_1" and "caveBOSS" are both skipped.
            if (sprite.name.ToLower().Contains("boss"))
                continue;


            // Split leaves the whole name in prefix[0] when there is no underscore, so "cave" and
            // "Cave_02" both end up under key "cave".
            string[] prefix = sprite.name.Split('_');
            // The prefix is lowercased for both the lookup and the insert so differently cased
            // names share one list.
            if (!GameData.BattleBackgrounds.ContainsKey(prefix[0].ToLower()))
            {
                GameData.BattleBackgrounds.Add(prefix[0].ToLower(), new List<Sprite>() { });
            }

            GameData.BattleBackgrounds[prefix[0].ToLower()].Add(sprite);

        }
    }

    /// <summary>
    /// Builds the selected character's sprite list on first use, or whenever the cached list is
    /// empty, from four sheets in a fixed order (base, then up, left and right) and returns it as
    /// an array. Index 0 is therefore the first sprite of the base sheet, which the portrait
    /// texture is cut from. A SelectedCharacter matching none of the six keys, including the value
    /// ResetGame assigns, gets the Warrior_M sheets.
    /// </summary>
    public static Sprite[] getCharacterSprites()
    {
        if ((GameData._allCharacterSprites == null) || (GameData._allCharacterSprites.Count == 0))
        {
            GameData._allCharacterSprites = new List<Sprite>();
            // The comparisons are exact and case-sensitive, so "thief_m" would take the fallback
            // branch.
            if (GameData._SavedData.SelectedCharacter == "THIEF_M")
            {
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Thief_M"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Thief_M_up"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Thief_M_left"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Thief_M_right"));
            }
            else if (GameData._SavedData.SelectedCharacter == "WARRIOR_M")
            {
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_M"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_M_up"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_M_left"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_M_right"));
            }
            else if (GameData._SavedData.SelectedCharacter == "PRIEST_M")
            {
                // The priest sheets have no _M suffix in their paths even though the selection key
                // has one.
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Priest"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Priest_up"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Priest_left"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Priest_right"));
            }
            else if (GameData._SavedData.SelectedCharacter == "THIEF_F")
            {
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Thief_F"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Thief_F_up"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Thief_F_left"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Thief_F_right"));
            }
            else if (GameData._SavedData.SelectedCharacter == "WARRIOR_F")
            {
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_F"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_F_up"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_F_left"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_F_right"));
            }
            else if (GameData._SavedData.SelectedCharacter == "PRIESTESS_F")
            {
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Priestess"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Priestess_up"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Priestess_left"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Priestess_right"));
            }
            else
            {
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_M"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_M_up"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_M_left"));
                GameData._allCharacterSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/Warrior_M_right"));
            }
            
        }
        // ToArray copies the list, so callers can't alter the cache through the returned array,
        // and each call allocates a new array.
        return GameData._allCharacterSprites.ToArray();
    }

    /// <summary>
    /// Cuts the first character sprite's rectangle out of its atlas into a standalone Texture2D and
    /// caches it until the field is nulled. The source texture has to allow pixel reads, since
    /// GetPixels is called on it. Each getCharacterSprites call in these expressions copies the
    /// list into a new array, but after the first none of them reloads sheets.
    /// </summary>
    public static Texture2D getCharacterTexture
    {
        get
        {
            if (GameData._characterTexture == null)
            {
                GameData._characterTexture = new Texture2D((int)GameData.getCharacterSprites()[0].rect.width, (int)GameData.getCharacterSprites()[0].rect.height);
                Color[] pixels = GameData.getCharacterSprites()[0].texture.GetPixels((int)GameData.getCharacterSprites()[0].rect.x, (int)GameData.getCharacterSprites()[0].rect.y, (int)GameData.getCharacterSprites()[0].rect.width, (int)GameData.getCharacterSprites()[0].rect.height);
                GameData._characterTexture.SetPixels(pixels);
                GameData._characterTexture.Apply();
            }
            return GameData._characterTexture;
        }
    }

    /// <summary>
    /// Returns a standalone texture holding the first sprite found at spritePath, creating and
    /// caching it the first time that path is requested. Later calls with the same path return the
    /// same Texture2D object, so changing its pixels affects every caller. A path with no sprites
    /// leaves LoadAll's array empty and the [0] index throws.
    /// </summary>
    public static Texture2D GetTextureFromSpritePath(string spritePath)
    {
        if (!GameData._cachedTextures.ContainsKey(spritePath))
        {
            Sprite sprite = Resources.LoadAll<Sprite>(spritePath)[0];
            // Width and height come from the sprite's rect, truncated to int, so the copy covers
            // only that sprite and not the whole atlas.
            Texture2D texture = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            Color[] pixels = sprite.texture.GetPixels((int)sprite.rect.x, (int)sprite.rect.y, (int)sprite.rect.width, (int)sprite.rect.height);
            texture.SetPixels(pixels);
            texture.Apply();
            GameData._cachedTextures.Add(spritePath, texture);
        }

        return GameData._cachedTextures[spritePath];
    }

    /*
     * Character Selection Stuff
     */
    public static string CharacterName { get; set; } = "Hero";

    /// <summary>
    /// Character: Draphylia
    /// </summary>
    /// <returns></returns>
    public static Texture2D getDraphyliaTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Characters/forest_sprite");
    }

    /// <summary>
    /// Character: Draphylia translucent
    /// </summary>
    /// <returns></returns>
    public static Texture2D getDraphyliaGhostTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Characters/forest_sprite_ghost");
    }

    /// <summary>
    /// Question Mark: ?
    /// </summary>
    /// <returns></returns>
    public static Texture2D getQuestionMarkTexture()
	{
        return GameData.GetTextureFromSpritePath("Graphics/Characters/mystery");
	}

    public static Texture2D getShopKeeperTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Characters/npc10");
    }

    /// <summary>
    /// Unlike the texture getters, this doesn't use _cachedTextures; it loads the npc10 sheet
    /// through Resources on each call and returns its first sprite, as the other Sprite getters
    /// below do.
    /// </summary>
    public static Sprite getShopKeeperSprite()
    {
        return Resources.LoadAll<Sprite>("Graphics/Characters/npc10")[0];
    }

    public static Texture2D getTemplePriestTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Characters/npc1");
    }

    public static Sprite getTemplePriestSprite()
    {
        return Resources.LoadAll<Sprite>("Graphics/Characters/npc1")[0];
    }

    public static Texture2D getArenaKeeperTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Characters/npc3");
    }

    public static Sprite getArenaKeeperSprite()
    {
        return Resources.LoadAll<Sprite>("Graphics/Characters/npc3")[0];
    }

    public static Texture2D getEvilNaratorTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Characters/npc13");
    }

    public static Texture2D getGoodNaratorTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Characters/npc17");
    }

    public static Texture2D getMorgothTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Monsters/monster_103");
    }

    public static Texture2D getCrownTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Monsters/monster_crown");
    }

    public static Texture2D getMorgothTexture2()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Monsters/monster_103_alt");
    }

    public static Texture2D getMorgothGhostTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Characters/morgoth_ghost");
    }

    public static Texture2D getHalbrathGhostTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Characters/halbrath_ghost");
    }

    public static Texture2D getKingEdgarGhostTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Characters/king_ghost");
    }

    public static Texture2D getZordakTexture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Monsters/monster_102");
    }

    public static Texture2D getImpPhase1Texture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Monsters/monster_48");
    }

    public static Texture2D getImpPhase2Texture()
    {
        return GameData.GetTextureFromSpritePath("Graphics/Monsters/monster_58");
    }

    /// <summary>
    /// Same lazy pattern as getCharacterSprites for the npc7 sheets: built when the list is null or
    /// empty, ordered base, up, left, right, and returned as a copy. Nothing in this class clears
    /// it once it is filled.
    /// </summary>
    public static Sprite[] GetJazakSprites()
    {
        if ((GameData._allJazakSprites == null) || (GameData._allJazakSprites.Count <= 0))
        {
            GameData._allJazakSprites = new List<Sprite>();
            GameData._allJazakSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/npc7"));
            GameData._allJazakSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/npc7_up"));
            GameData._allJazakSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/npc7_left"));
            GameData._allJazakSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/npc7_right"));
        }
        return GameData._allJazakSprites.ToArray();
    }

    /// <summary>
    /// Built the same way from the npc7_ghost sheets and held in its own field, so the ghost and
    /// normal sets never mix.
    /// </summary>
    public static Sprite[] GetJazakGhostSprites()
    {
        if ((GameData._allJazakGhostSprites == null) || (GameData._allJazakGhostSprites.Count <= 0))
        {
            GameData._allJazakGhostSprites = new List<Sprite>();
            GameData._allJazakGhostSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/npc7_ghost"));
            GameData._allJazakGhostSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/npc7_ghost_up"));
            GameData._allJazakGhostSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/npc7_ghost_left"));
            GameData._allJazakGhostSprites.AddRange(Resources.LoadAll<Sprite>("Graphics/Characters/npc7_ghost_right"));
        }
        return GameData._allJazakGhostSprites.ToArray();
    }

    /// <summary>
    /// Copies the first GetJazakSprites sprite's rect into a cached standalone texture, as
    /// getCharacterTexture does; with no method here that nulls the field, it stays fixed after the
    /// first read.
    /// </summary>
    public static Texture2D getJazakTexture
    {
        get
        {
            if (GameData._jazakTexture == null)
            {
                GameData._jazakTexture = new Texture2D((int)GameData.GetJazakSprites()[0].rect.width, (int)GameData.GetJazakSprites()[0].rect.height);
                Color[] pixels = GameData.GetJazakSprites()[0].texture.GetPixels((int)GameData.GetJazakSprites()[0].rect.x, (int)GameData.GetJazakSprites()[0].rect.y, (int)GameData.GetJazakSprites()[0].rect.width, (int)GameData.GetJazakSprites()[0].rect.height);
                GameData._jazakTexture.SetPixels(pixels);
                GameData._jazakTexture.Apply();
            }
            return GameData._jazakTexture;
        }
    }

    /// <summary>
    /// Same as getJazakTexture but cut from the first ghost sprite and cached in its own field.
    /// </summary>
    public static Texture2D getJazakGhostTexture
    {
        get
        {
            if (GameData._jazakGhostTexture == null)
            {
                GameData._jazakGhostTexture = new Texture2D((int)GameData.GetJazakGhostSprites()[0].rect.width, (int)GameData.GetJazakGhostSprites()[0].rect.height);
                Color[] pixels = GameData.GetJazakGhostSprites()[0].texture.GetPixels((int)GameData.GetJazakGhostSprites()[0].rect.x, (int)GameData.GetJazakGhostSprites()[0].rect.y, (int)GameData.GetJazakGhostSprites()[0].rect.width, (int)GameData.GetJazakGhostSprites()[0].rect.height);
                GameData._jazakGhostTexture.SetPixels(pixels);
                GameData._jazakGhostTexture.Apply();
            }
            return GameData._jazakGhostTexture;
        }
    }

    /*
     * Monster Pool Access
     */
    public static Dictionary<int, List<Monster>> AvailableMonsters
    {
        get
        {
            if (GameData._availableMonsters == null)
            {
                GameData.LoadMonsters();
            }
            return GameData._availableMonsters;
        }
    }

    /// <summary>
    /// Loads the pools for the previous and the current level plus the special list under key 99.
    /// Example: at CurrentLevel 5 the loop runs i = 4 and 5, leaving keys 4, 5 and 99; at level 1
    /// it loads 0 and 1. Keys from earlier loads stay in the dictionary, since nothing here removes
    /// them.
    /// </summary>
    public static void LoadMonsters()
    {
        for (int i = GameData._SavedData.CurrentLevel - 1; i <= (GameData._SavedData.CurrentLevel); i++)
        {
            GameData.LoadMonstersForLevel(i);
        }

        GameData.LoadMonstersForLevel(99); // special monsters
    }

    /// <summary>
    /// Fetches one level's monsters and stores them under that level, creating the dictionary if
    /// needed; an existing entry is replaced rather than appended to, so reloading a level doesn't
    /// duplicate monsters.
    /// </summary>
    public static void LoadMonstersForLevel(int level)
    {
        List<Monster> monstersForLevel = DataAccess.GetMonstersForLevel(level);
        if (GameData._availableMonsters == null)
        {
            GameData._availableMonsters = new Dictionary<int, List<Monster>>();
        }

        if (!GameData._availableMonsters.ContainsKey(level))
            GameData._availableMonsters.Add(level, monstersForLevel);
        else
            GameData._availableMonsters[level] = monstersForLevel;
    }

    /// <summary>
    /// Builds the store on first access only; LoadEquipmentStore has to be called to rebuild it for
    /// a new level or after inventory changes.
    /// </summary>
    public static Shop EquipmentStore
    {
        get
        {
            if (GameData._equipmentstore == null)
            {
                GameData.LoadEquipmentStore();
            }
            return GameData._equipmentstore;
        }
    }

    /// <summary>
    /// Creates the store for the current level and then strips out what the player already has; the
    /// removal must follow construction because it works on _equipmentstore.
    /// </summary>
    public static void LoadEquipmentStore()
    {
        GameData._equipmentstore = new Shop("Equipment Store", ItemCategory.Equipment, 1, GameData._SavedData.CurrentLevel);
        GameData.RemoveAlreadyOwnedItems();
    }

    /// <summary>
    /// Removes one copy from the store's stock for each item instance in every inventory
    /// subcategory list, then one copy for each of the five weapon and armor slots.
    /// </summary>
    private static void RemoveAlreadyOwnedItems()
    {
        foreach (KeyValuePair<int, List<Item>> pair in CharacterInventory.ItemsBySubCategory)
        {
            foreach (Item owned in pair.Value)
            {
                _equipmentstore.ShopInventory.Remove(owned, 1);
            }
        }

        _equipmentstore.ShopInventory.Remove(GameData.EquippedBodyArmor, 1);
        _equipmentstore.ShopInventory.Remove(GameData.EquippedHelmet, 1);
        _equipmentstore.ShopInventory.Remove(GameData.EquippedFootwear, 1);
        _equipmentstore.ShopInventory.Remove(GameData.EquippedShield, 1);
        _equipmentstore.ShopInventory.Remove(GameData.EquippedWeapon, 1);
    }

    /*
     * Stats and Leveling
     */
    public static int MaxHp
    {
        get
        {
            return GameData.CalculateMaxHpForLevel(GameData._SavedData.CurrentLevel);
        }
    }

    /// <summary>
    /// Example: level 10 gives 900 + 100 × 10 = 1900.
    /// </summary>
    public static int CalculateMaxHpForLevel(int level)
    {
        return GameData._STAT_HP_BASE + GameData._STAT_HP_INC * level;
    }

    /// <summary>
    /// Sums the gold term for the current level, ceil(battles × gold yield × 1.3), with a third of
    /// the previous level's term, then adds 25% and floors the result at 10. Example: at level 5 (6
    /// battles), if the level-5 term is 40 and the level-4 term is 31, the sum is 40 + 31 / 3 = 40
    /// + 10 = 50, and 50 × 1.25 = 62.5 truncates to 62.
    /// </summary>
    public static int MaxGold
    {
        get
        {
            // average earnings leading up to this point is exactly equal to the (X-1)th equipment set + X/(sellConstant)th, where X is the current level
            int maxGold = (int)Math.Ceiling(BattlesRequiredForNextLevel(GameData._SavedData.CurrentLevel) * Monster.CalculateGoldYield(GameData._SavedData.CurrentLevel) * GameData.EquipmentCostConstant);
            if (GameData._SavedData.CurrentLevel > 1)
                maxGold += (int)Math.Ceiling(BattlesRequiredForNextLevel(GameData._SavedData.CurrentLevel - 1) * Monster.CalculateGoldYield(GameData._SavedData.CurrentLevel - 1) * GameData.EquipmentCostConstant) / (int)GameData.SellConstant;

            // Math.Max(10d, ...) compares in double, and the outer cast truncates toward zero.
            return (int)Math.Max(10d, maxGold * 1.25);
        }
    }

    /// <summary>
    /// Same level term plus a third of the previous level's term as MaxGold, but divided by 1.95
    /// with a minimum of 8 instead of scaled by 1.25 with a minimum of 10. Example: a sum of 50
    /// gives 50 / 1.95 ≈ 25.6, truncated to 25.
    /// </summary>
    public static int CalculateMaxGoldForLevel(int level)
    {
        // average earnings leading up to this point is exactly equal to the (X-1)th equipment set + X/(sellConstant)th, where X is the current level
        int maxGold = (int)Math.Ceiling(BattlesRequiredForNextLevel(level) * Monster.CalculateGoldYield(level) * GameData.EquipmentCostConstant);
        if (level > 1)
            maxGold += (int)Math.Ceiling(BattlesRequiredForNextLevel(level - 1) * Monster.CalculateGoldYield(level - 1) * GameData.EquipmentCostConstant) / (int)GameData.SellConstant;

        // Sums under about 15.6 come out below 8 after the division, so they return 8.
        return (int)Math.Max(8, maxGold / 1.95);
    }

    /// <summary>
    /// Steps needed before the next battle at the given level: 145 + 5 × level, scaled by
    /// StepSetting. Example at level 10: Normal 195, Low 195 × 0.75 = 146.25 → 146, High 243.75 →
    /// 243, None 0. In the Windows editor it returns 0 whatever the setting.
    /// </summary>
    public static int StepsForNextBattle(int level)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
            return 0;

        if (StepSetting == (int)StepSettingEnum.None)
        {
            return 0;
        }
        else if (StepSetting == (int)StepSettingEnum.Low)
        {
            // The scaled forms multiply the int sum by a double and truncate toward zero.
            return (int)((GameData._STEP_PER_BATTLE_BASE + GameData._STEP_PER_BATTLE_INC * level) * 0.75);
        }
        else if (StepSetting == (int)StepSettingEnum.Normal)
        {
            return GameData._STEP_PER_BATTLE_BASE + GameData._STEP_PER_BATTLE_INC * level;
        }
        else // High
        {
            return (int)((GameData._STEP_PER_BATTLE_BASE + GameData._STEP_PER_BATTLE_INC * level) * 1.25);
        }
    }

    /// <summary>
    /// Step cap for the current level: 8000 + 500 × (level − 1) at Normal, scaled by 0.75 or 1.25.
    /// Example at level 3: Normal 9000, Low 6750, High 11250. Unlike StepsForNextBattle there is no
    /// editor shortcut here.
    /// </summary>
    public static int MaxSteps
    {
        get
        {
            if (StepSetting == (int)StepSettingEnum.None)
            {
                return 0;
            }
            else if (StepSetting == (int)StepSettingEnum.Low)
            {
                return (int)(0.75 * (8000 + 500 * (GameData._SavedData.CurrentLevel - 1)));
            }
            else if (StepSetting == (int)StepSettingEnum.Normal)
            {
                return (8000 + 500 * (GameData._SavedData.CurrentLevel - 1));
            }
            else // High
            {
                return (int)(1.25 * (8000 + 500 * (GameData._SavedData.CurrentLevel - 1)));
            }
        }
    }

    /// <summary>
    /// Same formula as MaxSteps for an arbitrary level, so the two must change together; level 1 at
    /// Normal gives 8000.
    /// </summary>
    public static int CalculateMaxStepsForLevel(int level)
    {
        if (StepSetting == (int)StepSettingEnum.None)
        {
            return 0;
        }
        else if (StepSetting == (int)StepSettingEnum.Low)
        {
            return (int)(0.75 * (8000 + 500 * (level - 1)));
        }
        else if (StepSetting == (int)StepSettingEnum.Normal)
        {
            return (8000 + 500 * (level - 1));
        }
        else // High
        {
            return (int)(1.25 * (8000 + 500 * (level - 1)));
        }
    }

    /// <summary>
    /// XP needed is the battles required at this level times one battle's XP yield at this level,
    /// so at level 10 it is 7 battles' worth.
    /// </summary>
    public static int XpToNextLevel
    {
        get
        {
            return GameData.BattlesRequiredForNextLevel(GameData._SavedData.CurrentLevel) * Monster.CalculateXpYield(GameData._SavedData.CurrentLevel);
        }
    }

    /// <summary>
    /// Base attack ceil(L(L+1)/4) plus the weapon's Attack, or UnarmedAttack with no weapon.
    /// Example at level 5: 30 / 4 = 7.5 rounds up to 8 before the weapon is added.
    /// </summary>
    public static int Attack
    {
        get
        {
            int attack = GameData.CalculateBaseAttackForLevel(GameData._SavedData.CurrentLevel);
            if (GameData.EquippedWeapon != null)
            {
                attack += GameData.EquippedWeapon.Attack;
            }
            else
            {
                attack += GameData.UnarmedAttack;
            }
            return attack;
        }
    }

    /// <summary>
    /// Three quarters of Weapon.CalculateMaxEquipmentAttackForLevel(1), truncated; it doesn't grow
    /// with level, unlike the base part of Attack.
    /// </summary>
    public static int UnarmedAttack
    {
        get
        {
            return (int)(Weapon.CalculateMaxEquipmentAttackForLevel(1) * 0.75);
        }
    }

    public static int UnarmedDexterity
    {
        get
        {
            return 85;
        }
    }

    /// <summary>
    /// Dexterity comes only from the weapon; with none equipped it is a flat 85.
    /// </summary>
    public static int Dexterity
    {
        get
        {
            if (GameData.EquippedWeapon != null)
            {
                return GameData.EquippedWeapon.Dexterity;
            }
            else
            {
                return GameData.UnarmedDexterity;
            }
        }
    }

    public static float UnarmedSpeed
    {
        get
        {
            return 1f;
        }
    }

    /// <summary>
    /// Speed comes only from the weapon; unarmed it is 1.
    /// </summary>
    public static float Speed
    {
        get
        {
            if (GameData.EquippedWeapon != null)
            {
                return GameData.EquippedWeapon.Speed;
            }
            else
            {
                return GameData.UnarmedSpeed;
            }
        }
    }

    public static int UnarmedCriticalChance
    {
        get
        {
            return 3;
        }
    }

    /// <summary>
    /// Critical chance here and the multiplier below come only from the weapon; unarmed they are 3
    /// and 2.
    /// </summary>
    public static int CriticalChance
    {
        get
        {
            if (GameData.EquippedWeapon != null)
            {
                return GameData.EquippedWeapon.CriticalPercentage;
            }
            else
                return GameData.UnarmedCriticalChance;
        }
    }

    public static int UnarmedCriticalMultiplier
    {
        get
        {
            return 2;
        }
    }

    public static int CriticalMultiplier
    {
        get
        {
            if (GameData.EquippedWeapon != null)
            {
                return GameData.EquippedWeapon.CriticalMultiplier;
            }
            else
            {
                return GameData.UnarmedCriticalMultiplier;
            }
        }
    }

    /// <summary>
    /// Integer division of total Evade by twice the level, so armor evade counts for less as the
    /// level rises. Example: Evade 50 at level 10 gives 50 / 20 = 2 (2.5 truncated). CurrentLevel
    /// must be at least 1 or this throws DivideByZeroException.
    /// </summary>
    public static int DodgePercentage
    {
        get
        {
            return GameData.Evade / (2 * GameData._SavedData.CurrentLevel);
        }
    }

    /// <summary>
    /// Sums Evade from shield, footwear, body armor and helmet; empty slots add nothing, and the
    /// weapon and relic don't count.
    /// </summary>
    public static int Evade
    {
        get
        {
            int evade = 0;
            if (GameData.EquippedShield != null)
            {
                evade += GameData.EquippedShield.Evade;
            }
            if (GameData.EquippedFootwear != null)
            {
                evade += GameData.EquippedFootwear.Evade;
            }
            if (GameData.EquippedBodyArmor != null)
            {
                evade += GameData.EquippedBodyArmor.Evade;
            }
            if (GameData.EquippedHelmet != null)
            {
                evade += GameData.EquippedHelmet.Evade;
            }
            return evade;
        }
    }

    /// <summary>
    /// Base defense ceil(L(L+1)/2) plus each equipped armor piece's Defense. Example: level 4 gives
    /// 20 / 2 = 10 before armor.
    /// </summary>
    public static int Defense
    {
        get
        {
            int defense = GameData.CalculateBaseDefenseForLevel(GameData._SavedData.CurrentLevel);
            if (GameData.EquippedShield != null)
            {
                defense += GameData.EquippedShield.Defense;
            }
            if (GameData.EquippedFootwear != null)
            {
                defense += GameData.EquippedFootwear.Defense;
            }
            if (GameData.EquippedBodyArmor != null)
            {
                defense += GameData.EquippedBodyArmor.Defense;
            }
            if (GameData.EquippedHelmet != null)
            {
                defense += GameData.EquippedHelmet.Defense;
            }
            return defense;
        }
    }

    /// <summary>
    /// Diminishing-returns reduction D / (2500 + D), which stays between 0 and 1 for non-negative
    /// defense. Example: defense 500 gives 500 / 3000 ≈ 0.167, and 2500 gives exactly 0.5.
    /// </summary>
    public static float EffectiveDamageReductionPct()
    {
        return GameData.Defense / (2500f + GameData.Defense);
    }

    /// <summary>
    /// Weights each armor piece's required level by slot (shield 25, footwear 20, body 15, helmet
    /// 10) and scales the sum by 2/70. The weights add up to 70, so a full set all requiring level
    /// L gives 2L, matching CalculateMaxFlatDamageReductionForLevel(L). Example: four level-7
    /// pieces give 7 × 70 = 490, then 2 × 490 / 70 = 14.
    /// </summary>
    public static float EffectiveFlatDamageReduction()
    {
        float damageReduction = 0;
        if (GameData.EquippedShield != null)
        {
            damageReduction += GameData.EquippedShield.CharacterLevelRequired * 25;
        }
        if (GameData.EquippedFootwear != null)
        {
            damageReduction += GameData.EquippedFootwear.CharacterLevelRequired * 20;
        }
        if (GameData.EquippedBodyArmor != null)
        {
            damageReduction += GameData.EquippedBodyArmor.CharacterLevelRequired * 15;
        }
        if (GameData.EquippedHelmet != null)
        {
            damageReduction += GameData.EquippedHelmet.CharacterLevelRequired * 10;
        }

        return (2f * damageReduction) / 70f;
    }

    /// <summary>
    /// Starts from the same level gold term MaxGold uses and charges a twentieth of it, or a
    /// fortieth for the two priest characters, never less than 1. Example: a term of 50 costs 50 /
    /// 20 = 2 normally and 50 / 40 = 1 for a priest, both by integer division.
    /// </summary>
    public static int CostForInn
    {
        get
        {
            int costForInn = (int)Math.Ceiling(GameData.BattlesRequiredForNextLevel(GameData._SavedData.CurrentLevel) * Monster.CalculateGoldYield(GameData._SavedData.CurrentLevel) * GameData.EquipmentCostConstant);
            if (GameData._SavedData.SelectedCharacter == "PRIEST_M" || GameData._SavedData.SelectedCharacter == "PRIESTESS_F")
            {
                return Math.Max(1, (costForInn / 40));
            }
            else
            {
                return Math.Max(1, (costForInn / 20));
            }
        }
    }

    /// <summary>
    /// Inn steps equal one battle's steps, halved for the priest characters; this inherits the 0
    /// that StepsForNextBattle returns for the None setting and in the Windows editor.
    /// </summary>
    public static int StepsForInn
    {
        get
        {
            if (GameData._SavedData.SelectedCharacter == "PRIEST_M" || GameData._SavedData.SelectedCharacter == "PRIESTESS_F")
            {
                return GameData.StepsForNextBattle(GameData._SavedData.CurrentLevel) / 2;
            }
            else
            {
                return GameData.StepsForNextBattle(GameData._SavedData.CurrentLevel);
            }
        }
    }

    /// <summary>
    /// Five battles plus one for every full five levels: levels 1–4 need 5, 5–9 need 6, 10–14 need
    /// 7.
    /// </summary>
    public static int BattlesRequiredForNextLevel(int level)
    {
        return 5 + (int)Math.Floor(level / 5f);
    }

    /// <summary>
    /// The int product L(L+1) is divided by 4d, so the division happens in double and the ceiling
    /// rounds fractions up (level 2 gives 6 / 4 = 1.5 → 2).
    /// </summary>
    public static int CalculateBaseAttackForLevel(int level)
    {
        return (int)Math.Ceiling((level * (level + 1)) / 4d);
    }

    /// <summary>
    /// Grows twice as fast as base attack: level 3 gives 12 / 2 = 6 and level 5 gives 30 / 2 = 15.
    /// </summary>
    public static int CalculateBaseDefenseForLevel(int level)
    {
        return (int)Math.Ceiling(((double)level * (level + 1)) / 2d);
    }

    /// <summary>
    /// Same D / (2500 + D) form as EffectiveDamageReductionPct, with D the base defense for the
    /// level plus Armor.CalculateMaxEquipmentDefenseForLevel(level).
    /// </summary>
    public static float CalculateMaxDamageReductionPctForLevel(int level)
    {
        return (float)(GameData.CalculateBaseDefenseForLevel(level) + Armor.CalculateMaxEquipmentDefenseForLevel(level)) / (2500f + GameData.CalculateBaseDefenseForLevel(level) + Armor.CalculateMaxEquipmentDefenseForLevel(level));
    }

    /// <summary>
    /// Equals what EffectiveFlatDamageReduction yields when all four armor slots hold items
    /// requiring this level.
    /// </summary>
    public static float CalculateMaxFlatDamageReductionForLevel(int level)
    {
        return level * 2;
    }

    public static float EquipmentCostConstant
    {
        get
        {
            return GameData.equipmentCostConstant;
        }
    }
}
