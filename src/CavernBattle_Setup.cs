/*
 * Runs one cavern battle as a per-frame loop. Start picks the monster, music and button layout
 * from GameData; Update then fills the player and monster ATB gauges, fires the monster's attack
 * on the frame its gauge fills, and redraws HP bars only when HP changes. Player actions arrive
 * through the public methods (CharacterAttack, Defend, UseBattleItem, the two run coroutines and
 * the two overlay boxes), which change currentEnemyHp, the saved CurrentHP or the per-battle stat
 * modifiers and then empty the player's gauge. CheckForWinOrLose, started from Update each frame,
 * turns a zero HP into a loss, the next monster of a multi-battle, or rewards and a scene change.
 * isBattleDone and isPaused gate the loop, and LoadComponents must run before any method that
 * touches the scene references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Most public fields can be wired in the inspector; LoadComponents fills any that are still null
/// by looking up scene objects by name.
/// </summary>
public class CavernBattle_Setup : MonoBehaviour
{
	#region Control GameObjects
	/// <summary>
	/// Shown only at the end of a won single fight, by ShowVictoryScreen.
	/// </summary>
	GameObject VictoryPanel;
	#endregion

	/// <summary>
	/// Scales both gauge fill rates. With GameData.Speed at 3 and no speed item, the player gains
	/// 0.6 / 3 = 0.2 of a gauge per second, which is one full turn every 5 seconds.
	/// </summary>
	public const float BATTLE_SPEED_MODIFIER = 0.6f;
	public static Sprite Background;

	/// <summary>
	/// Set while a confirmation box or message box is open. Update then stops filling both gauges,
	/// so neither side can act, but the HP bars and the win/lose check keep running.
	/// </summary>
	private bool isPaused = false;
	/// <summary>
	/// Frames indexed by fill fraction through GetAtbSprite and GetHpSprite. They are loaded in
	/// Start, so neither getter may run before Start.
	/// </summary>
	private Sprite[] atbSprites;
	private Sprite[] hpSprites;
	/// <summary>
	/// Gauge fill in the range 0 to 1. The Update*Atb methods clamp it at 1 and the Reset*Atb
	/// methods set it back to 0. CharacterATBPercentage also scales attack damage in
	/// CharacterAttack.
	/// </summary>
	private float CharacterATBPercentage;
	private float MonsterATBPercentage;
	/// <summary>
	/// Copied from GameData.CurrentEncounterLevel in Start; it picks which level's monster pool a
	/// random encounter draws from.
	/// </summary>
	private int encounterLevel = 1;

	public Monster monster;

	/// <summary>
	/// Count of each battle item in the inventory, keyed by type id 1 to 16 in the way
	/// populateQuantities maps them to labels: 1 health potion, 2 XP potion, 3 to 9 the stat and
	/// gold items, 10 to 16 the spells. A missing key counts as zero.
	/// </summary>
	private Dictionary<int, int> battleItemsByType = new Dictionary<int, int>();
	/// <summary>
	/// HP of the monster on screen. It starts at monster.MaxHp and may drop below zero;
	/// CheckForWinOrLose treats that the same as zero.
	/// </summary>
	private int currentEnemyHp;
	/// <summary>
	/// Last HP values that Update has seen. A bar is redrawn only on a frame where its HP differs
	/// from these. Both start at 0 so that the first frame draws the bars.
	/// </summary>
	private int lastCharacterHp;
	private int lastEnemyHp;
	/// <summary>
	/// Previous ready states of the two gauges, used by Update for edge detection. Start sets them
	/// to true while the ready flags are false, so the first frame counts as a falling edge and
	/// greys the run, item and magic buttons.
	/// </summary>
	private bool lastCharacterAtbStatus;
	private bool lastEnemyAtbStatus;
	private bool isCharacterAtbReady;
	private bool isEnemyAtbReady;
	/// <summary>
	/// Once true, Update returns after its Escape check and before the gauges and the win/lose
	/// check, and CharacterAttack does nothing. It is true for one second between monsters of a
	/// multi-battle and stays true after the final outcome.
	/// </summary>
	private bool isBattleDone;

	/// <summary>
	/// Per-battle multipliers. All start at 1.0 and only UseBattleItem raises them. Spd speeds the
	/// gauge; Atk, Crit and Dex feed CharacterAttack; Agi feeds dodging and blocking; Def divides
	/// HP lost; Xp and Gold scale the victory rewards.
	/// </summary>
	private float SpdModifier = 1.0f;
	private float AtkModifier = 1.0f;
	private float GoldModifier = 1.0f;
	private float CritModifier = 1.0f;
	private float DexModifier = 1.0f;
	private float DefModifier = 1.0f;
	private float AgiModifier = 1.0f;
	private float XpModifier = 1.0f;

	#region Control Elements
	public SpriteRenderer monsterSprite;
	public Animator monsterAnimation;
	public string spriteSheetName;

	public GUIText hpLabel;
	public GUIText powLabel;
	public GUIText battleText1;
	public GUIText battleText2;
	public GUIText battleText3;
	public GUIText battleText4;
	public GUIText battleText5;
	public GUIText currentHpLabel;
	public GUIText monsterTitle;

	public SpriteRenderer flash;

	public SpriteRenderer characterAtbBar;
	public SpriteRenderer characterHpBar;
	public SpriteRenderer monsterAtbBar;
	public SpriteRenderer monsterHpBar;

	public BoxCollider2D attackButtonCollider;

	public GUIText itemButtonText;
	public SpriteRenderer itemButtonSpriteRenderer;
	public BoxCollider2D itemButtonCollider;
	public SpriteRenderer itemButtonIconSpriteRenderer;

	public GUIText runButtonText;
	public SpriteRenderer runButtonSpriteRenderer;
	public BoxCollider2D runButtonCollider;
	public SpriteRenderer runButtonIconSpriteRenderer;

	public GUIText magicButtonText;
	public SpriteRenderer magicButtonSpriteRenderer;
	public BoxCollider2D magicButtonCollider;
	public SpriteRenderer magicButtonIconSpriteRenderer;

	public SpriteRenderer confirmationBoxFrame;
	public SpriteRenderer greyOverlay2;
	public GUIText confirmationText;
	public BoxCollider2D btnYesCollider;
	public BoxCollider2D btnNoCollider;
	public SpriteRenderer btnYesRenderer;
	public SpriteRenderer btnNoRenderer;

	public SpriteRenderer messageBoxFrame;
	public SpriteRenderer greyOverlay;
	public BoxCollider2D btnCloseMessageBoxCollider;
	public SpriteRenderer btnCloseMessageBoxRenderer;

	public SpriteRenderer btnAtkRenderer;
	public SpriteRenderer BtnDefRenderer;
	public SpriteRenderer BtnDexRenderer;
	public SpriteRenderer BtnAgiRenderer;
	public SpriteRenderer BtnCritRenderer;
	public SpriteRenderer BtnSpdRenderer;
	public SpriteRenderer BtnHealthPotionRenderer;
	public SpriteRenderer BtnXpPotionRenderer;
	public SpriteRenderer BtnGoldRenderer;

	public BoxCollider2D btnAtkCollider;
	public BoxCollider2D BtnDefCollider;
	public BoxCollider2D BtnDexCollider;
	public BoxCollider2D BtnAgiCollider;
	public BoxCollider2D BtnCritCollider;
	public BoxCollider2D BtnSpdCollider;
	public BoxCollider2D BtnHealthPotionCollider;
	public BoxCollider2D BtnXpPotionCollider;
	public BoxCollider2D BtnGoldCollider;

	public SpriteRenderer BtnHealRenderer;
	public SpriteRenderer BtnRageRenderer;
	public SpriteRenderer BtnEarthRenderer;
	public SpriteRenderer BtnIceRenderer;
	public SpriteRenderer BtnFireRenderer;
	public SpriteRenderer BtnSparkRenderer;
	public SpriteRenderer BtnHolyRenderer;

	public BoxCollider2D BtnHealCollider;
	public BoxCollider2D BtnRageCollider;
	public BoxCollider2D BtnEarthCollider;
	public BoxCollider2D BtnIceCollider;
	public BoxCollider2D BtnFireCollider;
	public BoxCollider2D BtnSparkCollider;
	public BoxCollider2D BtnHolyCollider;

	public GUIText descAtk;
	public GUIText descDef;
	public GUIText descDex;
	public GUIText descAgi;
	public GUIText descCrit;
	public GUIText descSpd;
	public GUIText descHealthPotion;
	public GUIText descXpPotion;
	public GUIText descGold;
	public GUIText descHeal;
	public GUIText descRage;
	public GUIText descEarth;
	public GUIText descIce;
	public GUIText descFire;
	public GUIText descSpark;
	public GUIText descHoly;

	public GUIText countAtk;
	public GUIText countDef;
	public GUIText countDex;
	public GUIText countAgi;
	public GUIText countCrit;
	public GUIText countSpd;
	public GUIText countHealthPotion;
	public GUIText countXpPotion;
	public GUIText countGold;
	public GUIText countHeal;
	public GUIText countRage;
	public GUIText countEarth;
	public GUIText countIce;
	public GUIText countFire;
	public GUIText countSpark;
	public GUIText countHoly;
	/// <summary>
	/// Set by Defend. It is cleared when a block triggers the counter-attack or when the player's
	/// gauge next fills (SetActionsReady). While set, the monster's turn uses the wider block roll
	/// instead of the dodge roll.
	/// </summary>
	private bool isDefending = false;
	private List<Text> PopUpTexts = new List<Text>();
	/// <summary>
	/// True while FlashMonster toggles the monster renderer. LateUpdate then leaves the renderers'
	/// enabled state alone so the blink is not overwritten.
	/// </summary>
	private bool isMonsterFlashing;
	private int crownDialogIndex = 0;
	/// <summary>
	/// Set by ShowVictoryScreen. It makes Escape in Update apply any level-up, save, and return to
	/// the city map.
	/// </summary>
	public bool isVictoryScreen = false;
	#endregion

	#region crown dialog
	private List<string> CrownDialog = new List<string>();
	#endregion

	#region MultiBattle
	/// <summary>
	/// Monsters still queued in a multi-battle, taken from the front one at a time; empty for
	/// single fights.
	/// </summary>
	List<Monster> MonstersLeftToFight = new List<Monster>();
	#endregion

	// Use this for initialization
	void Start()
	{
		// In the crown fight the log shows a scripted sequence of seven lines, one per monster
		// turn, in place of normal combat messages (see EnemyAttack).
		if (GameData.CrownFight)
		{
			CrownDialog.Add(GameData.CharacterName + "...");
			CrownDialog.Add("I can grant you my powers...");
			CrownDialog.Add("Wear me...");
			CrownDialog.Add("Don't be scared...");
			CrownDialog.Add("Don't resist...");
			CrownDialog.Add("Yes, that's it...");
			CrownDialog.Add("You did it! We are now one...");
		}
		#region music
		// Encounter ids of 289 and above get C_FinalBoss even when the boss flags are also set,
		// because this test comes first.
		if (GameData.CurrentEncounterId >= 289)
		{
			MusicPlayer.Instance.PlayTrack("Sound/C_FinalBoss", true);
		}
		else if (GameData.CurrentEncounterIsBoss || GameData.CurrentEncounterIsMiniBoss)
		{
			MusicPlayer.Instance.PlayTrack("Sound/B_Boss", true);
		}
		else
		{
			MusicPlayer.Instance.PlayTrack("Sound/A_Battle", true);
		}
		#endregion
		// Found by name while it is still active and then hidden. ShowVictoryScreen reactivates it
		// through this reference, because GameObject.Find skips inactive objects and could not
		// locate it later.
		VictoryPanel = GameObject.Find("VictoryFrame");
		VictoryPanel.SetActive(false);
		// Four mutually exclusive button layouts. Intro, training (ShouldLose) and crown fights
		// force layout 1. Otherwise LastCompletedLevelId is tested against the unlock thresholds
		// from the defend threshold down to the run threshold, and the first one reached picks the
		// layout; below all three, layout 1 is used.
		GameObject buttonMode1 = GameObject.Find("ButtonMode1");
		GameObject buttonMode2 = GameObject.Find("ButtonMode2");
		GameObject buttonMode3 = GameObject.Find("ButtonMode3");
		GameObject buttonMode4 = GameObject.Find("ButtonMode4");
		if (GameData.IntroPhase > 0 || GameData.ShouldLose || GameData.CrownFight)
		{
			buttonMode1.SetActive(true);
			buttonMode2.SetActive(false);
			buttonMode3.SetActive(false);
			buttonMode4.SetActive(false);
		}
		else if (GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_DEFEND_IS_AVAILABLE)
		{
			buttonMode1.SetActive(false);
			buttonMode2.SetActive(false);
			buttonMode3.SetActive(false);
			buttonMode4.SetActive(true);
		}
		else if (GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_ITEM_IS_AVAILABLE)
		{
			buttonMode1.SetActive(false);
			buttonMode2.SetActive(false);
			buttonMode3.SetActive(true);
			buttonMode4.SetActive(false);
		}
		else if (GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_RUN_IS_AVAILABLE)
		{
			buttonMode1.SetActive(false);
			buttonMode2.SetActive(true);
			buttonMode3.SetActive(false);
			buttonMode4.SetActive(false);
		}
		else
		{
			buttonMode1.SetActive(true);
			buttonMode2.SetActive(false);
			buttonMode3.SetActive(false);
			buttonMode4.SetActive(false);
		}
		// Cleared at the start; only the win paths and a lost training fight set it back to true.
		GameData.WonLastFight = false;
		encounterLevel = GameData.CurrentEncounterLevel;

		// Must come before HideMessageBox and HideConfirmationBox, which use the references it
		// fills. GameObject.Find skips inactive objects, so the ButtonMode activation above
		// decides which button parts can be found.
		LoadComponents();

		// Both calls reset the overlays to their closed state and unpause. Each also runs
		// SetActionsReady with the still-false ready flag, so the run, item and magic buttons
		// start greyed.
		HideMessageBox();
		HideConfirmationBox();

		flash.enabled = false;
		// Without a BattleBackground the scene keeps its own battleBg sprite.
		if (GameData.BattleBackground != null)
		{
			GameObject.Find("battleBg").GetComponent<SpriteRenderer>().sprite = GameData.BattleBackground;
		}

		// The monster is chosen by priority: the head of a multi-battle queue, then a fixed
		// SpecificMonster, then a random pick from the encounter level's pool.
		if (GameData.MultiBattleMonsters.Count > 0)
		{
			MonstersLeftToFight = GameData.MultiBattleMonsters;
			monster = MonstersLeftToFight[0];
			MonstersLeftToFight.RemoveAt(0);
		}
		else if (GameData.SpecificMonster != null)
		{
			monster = GameData.SpecificMonster;
		}
		else
		{
			List<Monster> possibleMonsters = new List<Monster>();
			// Loads the level's pool only when AvailableMonsters has no entry for that level yet.
			if (!GameData.AvailableMonsters.ContainsKey(encounterLevel))
			{
				GameData.LoadMonstersForLevel(encounterLevel);
			}
			if (GameData.AvailableMonsters[encounterLevel] != null)
			{
				foreach (Monster m in GameData.AvailableMonsters[encounterLevel])
				{
					// Boss and mini-boss encounters draw only monsters flagged isBoss; ordinary
					// encounters draw only the rest.
					if (GameData.CurrentEncounterIsMiniBoss || GameData.CurrentEncounterIsBoss)
					{
						if (m.isBoss)
						{
							possibleMonsters.Add(m);
						}
					}
					else if (!GameData.CurrentEncounterIsMiniBoss && !GameData.CurrentEncounterIsBoss && !m.isBoss)
					{
						possibleMonsters.Add(m);
					}
				}
			}
			// Next(0, Count) yields 0 to Count−1, so the pool must hold at least one monster of
			// the matching kind. With three candidates, the index is 0, 1 or 2.
			int Rand = GameData.RNG.Next(0, possibleMonsters.Count);
			monster = possibleMonsters[Rand];
		}

		if (!GameData.CrownFight)
		{
			// The intro text and the victory text pass it and its negation to PrettyPrint the same way.
			bool isOrdinaryEncounter = !GameData.CurrentEncounterIsBoss && !GameData.CurrentEncounterIsMiniBoss;
			AddText(StringFormatter.PrettyPrint(monster.Name, !isOrdinaryEncounter, isOrdinaryEncounter, true) + " appears!");
		}
		else
		{
			AddText(CrownDialog[crownDialogIndex]);
			crownDialogIndex++;
		}

		monsterTitle.text = StringFormatter.PrettyPrint(monster.Name);
		// GetAtbSprite and GetHpSprite treat index 0 as the emptiest frame and the last index as
		// full.
		atbSprites = Resources.LoadAll<Sprite>("Graphics/ATB_Bar");
		hpSprites = Resources.LoadAll<Sprite>("Graphics/HP_Bar");

		lastEnemyHp = 0;
		lastCharacterHp = 0;
		currentEnemyHp = monster.MaxHp;

		lastCharacterAtbStatus = true;
		lastEnemyAtbStatus = true;
		isCharacterAtbReady = false;
		isEnemyAtbReady = false;

		// Fills the count labels. The same dictionary later decides which buttons ShowMessageBox
		// enables.
		populateQuantities();
	}

	#region public methods

	/// <summary>
	/// Reloads battleItemsByType from the inventory and writes each of the 16 count labels as "x
	/// N", with "x 0" for types the inventory lacks. UseBattleItem calls it again after removing an
	/// item so the labels keep up with the inventory.
	/// </summary>
	public void populateQuantities()
	{
		battleItemsByType = GameData.CharacterInventory.GetBattleItemCountsPerType();

		// Type ids map to the same items here, in ShowMessageBox and in the usage switch of
		// UseBattleItem; changing an id means changing all three places.
		if (battleItemsByType.ContainsKey(1))
		{
			countHealthPotion.text = "x " + battleItemsByType[1];
		}
		else
		{
			countHealthPotion.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(2))
		{
			countXpPotion.text = "x " + battleItemsByType[2];
		}
		else
		{
			countXpPotion.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(3))
		{
			countAtk.text = "x " + battleItemsByType[3];
		}
		else
		{
			countAtk.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(4))
		{
			countAgi.text = "x " + battleItemsByType[4];
		}
		else
		{
			countAgi.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(5))
		{
			countDex.text = "x " + battleItemsByType[5];
		}
		else
		{
			countDex.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(6))
		{
			countSpd.text = "x " + battleItemsByType[6];
		}
		else
		{
			countSpd.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(7))
		{
			countDef.text = "x " + battleItemsByType[7];
		}
		else
		{
			countDef.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(8))
		{
			countCrit.text = "x " + battleItemsByType[8];
		}
		else
		{
			countCrit.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(9))
		{
			countGold.text = "x " + battleItemsByType[9];
		}
		else
		{
			countGold.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(10))
		{
			countHeal.text = "x " + battleItemsByType[10];
		}
		else
		{
			countHeal.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(11))
		{
			countFire.text = "x " + battleItemsByType[11];
		}
		else
		{
			countFire.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(12))
		{
			countIce.text = "x " + battleItemsByType[12];
		}
		else
		{
			countIce.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(13))
		{
			countEarth.text = "x " + battleItemsByType[13];
		}
		else
		{
			countEarth.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(14))
		{
			countSpark.text = "x " + battleItemsByType[14];
		}
		else
		{
			countSpark.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(15))
		{
			countHoly.text = "x " + battleItemsByType[15];
		}
		else
		{
			countHoly.text = "x 0";
		}
		if (battleItemsByType.ContainsKey(16))
		{
			countRage.text = "x " + battleItemsByType[16];
		}
		else
		{
			countRage.text = "x 0";
		}
	}

	#endregion
	#region Private methods

	/// <summary>
	/// Enables or greys the item button. It returns early when the collider was never found, which
	/// LoadComponents leaves null when items are not unlocked or in intro, training and crown
	/// fights. The color setters expect the text and renderers to have been found along with the
	/// collider.
	/// </summary>
	private void SetItemButtonState(bool Enabled)
	{
		if (itemButtonCollider == null)
		{
			return;
		}
		itemButtonCollider.enabled = Enabled;
		if (Enabled)
		{
			itemButtonText.color = Color.blue;
			itemButtonSpriteRenderer.color = Color.cyan;
			itemButtonIconSpriteRenderer.color = Color.white;
		}
		else
		{
			itemButtonText.color = Color.black;
			itemButtonSpriteRenderer.color = Color.grey;
			itemButtonIconSpriteRenderer.color = Color.grey;
		}
	}

	/// <summary>
	/// Same pattern as SetItemButtonState for the run button; its enabled text color is a dark red
	/// (0.25, 0, 0).
	/// </summary>
	private void SetRunButtonState(bool Enabled)
	{
		if (runButtonCollider == null)
		{
			return;
		}
		runButtonCollider.enabled = Enabled;
		if (Enabled)
		{
			runButtonText.color = new Color(0.25f, 0.0f, 0.0f);
			runButtonSpriteRenderer.color = Color.red;
			runButtonIconSpriteRenderer.color = Color.white;
		}
		else
		{
			runButtonText.color = Color.black;
			runButtonSpriteRenderer.color = Color.grey;
			runButtonIconSpriteRenderer.color = Color.grey;
		}
	}

	/// <summary>
	/// Same pattern for the magic button, whose parts are found only once the defend threshold is
	/// reached; its enabled text is a dark purple.
	/// </summary>
	private void SetMagicButtonState(bool Enabled)
	{
		if (magicButtonCollider == null)
		{
			return;
		}
		magicButtonCollider.enabled = Enabled;
		if (Enabled)
		{
			magicButtonText.color = new Color(0.25f, 0.0f, 0.25f);
			magicButtonSpriteRenderer.color = Color.magenta;
			magicButtonIconSpriteRenderer.color = Color.white;
		}
		else
		{
			magicButtonText.color = Color.black;
			magicButtonSpriteRenderer.color = Color.grey;
			magicButtonIconSpriteRenderer.color = Color.grey;
		}
	}

	/// <summary>
	/// Maps a fill fraction to a frame with index = floor(steps × pct) − 1, raised to 0 if lower.
	/// With 10 frames, pct 0.55 gives 5 − 1 = 4, pct 1 gives 9 (the last frame), and anything below
	/// 0.2 gives 0. pct must not exceed 1; both gauge updaters clamp it.
	/// </summary>
	private Sprite GetAtbSprite(float pct)
	{
		var steps = atbSprites.Length;
		var index = Math.Max(0, ((int)(steps * pct))-1);
		return atbSprites[index];
	}

	/// <summary>
	/// Like GetAtbSprite, but the lowest result is 1, so frame 0 is reserved for pct ≤ 0. With 10
	/// frames, 3 HP out of 100 gives floor(0.3) − 1 = −1, raised to 1, so a living fighter never
	/// shows the empty frame, while negative monster HP shows frame 0. pct must stay at or below 1;
	/// the heals in this class cap CurrentHP at MaxHp.
	/// </summary>
	private Sprite GetHpSprite(float pct)
	{
		var steps = hpSprites.Length;
		var index = Math.Max(1, ((int)(steps * pct))-1);
		if(pct <= 0)
		{
			index = 0;
		}
		return hpSprites[index];
	}

	#endregion

	// Update is called once per frame
	void Update()
	{
		// This check sits before the isBattleDone return so that it still runs on the victory
		// screen, where isBattleDone is already true.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (isVictoryScreen)
			{
				// Applies at most one level per exit: XpToNextLevel is subtracted once and the
				// rest carries over. The new level's equipment goes into the equipment shop with a
				// count of 1 each, that level's monster pool is loaded, and HP is refilled before
				// the save below.
				if (GameData._SavedData.CurrentXP >= GameData.XpToNextLevel
					&& GameData._SavedData.CurrentLevel < GameData._MAX_LEVEL)
				{
					int Atk = GameData.CalculateBaseAttackForLevel(GameData._SavedData.CurrentLevel);
					int Def = GameData.CalculateBaseDefenseForLevel(GameData._SavedData.CurrentLevel);
					int Steps = GameData.MaxSteps;
					int maxHp = GameData.MaxHp;
					GameData._SavedData.CurrentXP = GameData._SavedData.CurrentXP - GameData.XpToNextLevel;
					GameData._SavedData.CurrentLevel = GameData._SavedData.CurrentLevel + 1;
					List<Item> NewEquipment = DataAccess.GetEquipmentForLevel(GameData._SavedData.CurrentLevel);
					foreach(Item item in NewEquipment)
					{
						GameData.EquipmentStore.ShopInventory.Add(item, 1);
					}
					GameData.LoadMonstersForLevel(GameData._SavedData.CurrentLevel);
					GameData._SavedData.CurrentHP = GameData.MaxHp;
					GameData.DisplayLevelupScreen = true;
				}
				SaveDataManager.Instance.Save();
				MusicPlayer.Instance.StopTrack();
				SceneManager.LoadScene("CityMapScene");
			}
			else
			{
				// Outside the victory screen, Escape closes whichever box is open and resumes the
				// gauges.
				HideMessageBox();
				HideConfirmationBox();
			}
		}
		// Reset every frame. EnemyAttack sets it to true, so the attack flag stays true only from
		// the monster's attack until the next Update.
		monsterAnimation.SetBool("isAttacking", false);
		if (isBattleDone)
		{
			return;
		}
		// The gauges freeze while a box is open. Each ready flag is compared with its previous
		// value, so SetActionsReady runs only on a change and EnemyAttack runs only on the frame
		// the monster's gauge becomes full. EnemyAttack empties that gauge at once, and the next
		// frame records the falling edge without attacking.
		if (!isPaused)
		{
			UpdateCharacterAtb();
			if (lastCharacterAtbStatus != isCharacterAtbReady)
			{
				lastCharacterAtbStatus = isCharacterAtbReady;
				SetActionsReady(isCharacterAtbReady);
			}
			UpdateEnemyAtb();
			if (lastEnemyAtbStatus != isEnemyAtbReady)
			{
				lastEnemyAtbStatus = isEnemyAtbReady;
				if (isEnemyAtbReady)
				{
					EnemyAttack();
				}
			}
		}
		// HP bars are redrawn only when HP changes, and this runs even while paused.
		if (lastCharacterHp != GameData._SavedData.CurrentHP)
		{
			lastCharacterHp = GameData._SavedData.CurrentHP;
			UpdateCharacterHpBar();
		}
		if (lastEnemyHp != currentEnemyHp)
		{
			lastEnemyHp = currentEnemyHp;
			UpdateEnemyHpBar();
		}
		// A new check is started on every frame that reaches this line. Each outcome in
		// CheckForWinOrLose sets isBattleDone before its first wait, and the return above then
		// stops further checks, so a pending outcome is not started twice.
		StartCoroutine(CheckForWinOrLose());
	}

	/// <summary>
	/// Runs after animation each frame. While the battle runs, it loads the sprites at
	/// monster.SpriteLocation and gives every SpriteRenderer under the monster object, the root
	/// included, the sprite whose name matches the root's current frame. The Animator's frame names
	/// therefore select frames from this monster's own sheet. Parts with no matching name keep
	/// their sprite.
	/// </summary>
	private void LateUpdate()
	{
		if (!isBattleDone)
		{
			if (monsterHpBar != null)
			{
				monsterHpBar.enabled = true;
			}
			Sprite[] sprites = Resources.LoadAll<Sprite>(monster.SpriteLocation);
			foreach (SpriteRenderer monsterPart in monsterSprite.GetComponentsInChildren<SpriteRenderer>())
			{
				if (!isMonsterFlashing)
				{
					monsterPart.enabled = true;
				}
				// The root's sprite name is read inside the loop, but the root's replacement
				// carries the same name, so every part matches the same frame.
				string spriteName = monsterSprite.sprite.name;
				Sprite newsprite = Array.Find(sprites, item => item.name == spriteName);
				if (newsprite)
				{
					monsterPart.sprite = newsprite;
				}
				if (!isMonsterFlashing)
				{
					monsterPart.enabled = true;
				}
			}
		}
		else
		{
			// When the battle has ended with the monster at zero HP, the bar and all parts are
			// hidden. This also covers the one-second gap between monsters in a multi-battle,
			// after which the first branch shows the new monster again.
			if (currentEnemyHp <= 0)
			{
				if (monsterHpBar != null)
				{
					monsterHpBar.enabled = false;
				}
				foreach (SpriteRenderer monsterPart in monsterSprite.GetComponentsInChildren<SpriteRenderer>())
				{
					if (!isMonsterFlashing)
					{
						monsterPart.enabled = false;
					}
				}
			}
		}
	}
	/// <summary>
	/// Fills every scene reference that is still null by calling GameObject.Find on fixed object
	/// names. Each named object must exist and be active, apart from the item, run and magic button
	/// parts. Those are looked up only when their unlock threshold is met and the fight is not
	/// intro, training or crown; otherwise they stay null, and the methods that use them check for
	/// null.
	/// </summary>
	private void LoadComponents()
	{
		if (attackButtonCollider == null)
		{
			attackButtonCollider = GameObject.Find("btnAttack").GetComponent<BoxCollider2D>();
		}

		// The conditions repeat the ones Start uses to choose the button layout.
		if (itemButtonText == null
		    && GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_ITEM_IS_AVAILABLE
		    && GameData.IntroPhase <= 0
		    && !GameData.ShouldLose
		    && !GameData.CrownFight)
		{
			itemButtonText = GameObject.Find("txtItem").GetComponent<GUIText>();
		}
		if (itemButtonSpriteRenderer == null
			&& GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_ITEM_IS_AVAILABLE
			&& GameData.IntroPhase <= 0
			&& !GameData.ShouldLose
			&& !GameData.CrownFight)
		{
			itemButtonSpriteRenderer = GameObject.Find("btnItem").GetComponent<SpriteRenderer>();
		}
		if (itemButtonCollider == null
			&& GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_ITEM_IS_AVAILABLE
			&& GameData.IntroPhase <= 0
			&& !GameData.ShouldLose
			&& !GameData.CrownFight)
		{
			itemButtonCollider = GameObject.Find("btnItem").GetComponent<BoxCollider2D>();
		}
		if (itemButtonIconSpriteRenderer == null
			&& GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_ITEM_IS_AVAILABLE
			&& GameData.IntroPhase <= 0
			&& !GameData.ShouldLose
			&& !GameData.CrownFight)
		{
			itemButtonIconSpriteRenderer = GameObject.Find("itemIcon").GetComponent<SpriteRenderer>();
		}
		if (runButtonText == null
			&& GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_RUN_IS_AVAILABLE
			&& GameData.IntroPhase <= 0
			&& !GameData.ShouldLose
			&& !GameData.CrownFight)
		{
			runButtonText = GameObject.Find("txtRun").GetComponent<GUIText>();
		}
		if (runButtonSpriteRenderer == null
			&& GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_RUN_IS_AVAILABLE
			&& GameData.IntroPhase <= 0
			&& !GameData.ShouldLose
			&& !GameData.CrownFight)
		{
			runButtonSpriteRenderer = GameObject.Find("btnRun").GetComponent<SpriteRenderer>();
		}
		if (runButtonCollider == null
			&& GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_RUN_IS_AVAILABLE
			&& GameData.IntroPhase <= 0
			&& !GameData.ShouldLose
			&& !GameData.CrownFight)
		{
			runButtonCollider = GameObject.Find("btnRun").GetComponent<BoxCollider2D>();
		}
		if (runButtonIconSpriteRenderer == null
			&& GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_RUN_IS_AVAILABLE
			&& GameData.IntroPhase <= 0
			&& !GameData.ShouldLose
			&& !GameData.CrownFight)
		{
			runButtonIconSpriteRenderer = GameObject.Find("runIcon").GetComponent<SpriteRenderer>();
		}
		// The magic parts are gated by _LEVEL_DEFEND_IS_AVAILABLE, the same threshold that selects
		// ButtonMode4 in Start.
		if (magicButtonText == null
			&& GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_DEFEND_IS_AVAILABLE
			&& GameData.IntroPhase <= 0
			&& !GameData.ShouldLose
			&& !GameData.CrownFight)
		{
			magicButtonText = GameObject.Find("txtMagic").GetComponent<GUIText>();
		}
		if (magicButtonSpriteRenderer == null
			&& GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_DEFEND_IS_AVAILABLE
			&& GameData.IntroPhase <= 0
			&& !GameData.ShouldLose
			&& !GameData.CrownFight)
		{
			magicButtonSpriteRenderer = GameObject.Find("btnMagic").GetComponent<SpriteRenderer>();
		}
		if (magicButtonCollider == null
			&& GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_DEFEND_IS_AVAILABLE
			&& GameData.IntroPhase <= 0
			&& !GameData.ShouldLose
			&& !GameData.CrownFight)
		{
			magicButtonCollider = GameObject.Find("btnMagic").GetComponent<BoxCollider2D>();
		}
		if (magicButtonIconSpriteRenderer == null
			&& GameData._SavedData.LastCompletedLevelId >= GameData._LEVEL_DEFEND_IS_AVAILABLE
			&& GameData.IntroPhase <= 0
			&& !GameData.ShouldLose
			&& !GameData.CrownFight)
		{
			magicButtonIconSpriteRenderer = GameObject.Find("magicIcon").GetComponent<SpriteRenderer>();
		}
		// Every lookup from here on is unconditional.
		if (confirmationBoxFrame == null)
		{
			confirmationBoxFrame = GameObject.Find("ConfirmationBoxBackground").GetComponent<SpriteRenderer>();
		}
		if (confirmationText == null)
		{
			confirmationText = GameObject.Find("confirmationText").GetComponent<GUIText>();
		}
		if (btnYesCollider == null)
		{
			btnYesCollider = GameObject.Find("btnYes").GetComponent<BoxCollider2D>();
		}
		if (btnNoCollider == null)
		{
			btnNoCollider = GameObject.Find("btnNo").GetComponent<BoxCollider2D>();
		}
		if (btnYesRenderer == null)
		{
			btnYesRenderer = GameObject.Find("btnYes").GetComponent<SpriteRenderer>();
		}
		if (btnNoRenderer == null)
		{
			btnNoRenderer = GameObject.Find("btnNo").GetComponent<SpriteRenderer>();
		}
		if (messageBoxFrame == null)
		{
			messageBoxFrame = GameObject.Find("MessageBoxFrame").GetComponent<SpriteRenderer>();
		}
		if (greyOverlay == null)
		{
			greyOverlay = GameObject.Find("GreyOverlay").GetComponent<SpriteRenderer>();
		}
		if (greyOverlay2 == null)
		{
			greyOverlay2 = GameObject.Find("GreyOverlay2").GetComponent<SpriteRenderer>();
		}
		if (btnCloseMessageBoxCollider == null)
		{
			btnCloseMessageBoxCollider = GameObject.Find("btnCloseMessageBox").GetComponent<BoxCollider2D>();
		}
		if (btnCloseMessageBoxRenderer == null)
		{
			btnCloseMessageBoxRenderer = GameObject.Find("btnCloseMessageBox").GetComponent<SpriteRenderer>();
		}
		if (btnAtkRenderer == null)
		{
			btnAtkRenderer = GameObject.Find("BtnAtk").GetComponent<SpriteRenderer>();
		}
		if (btnAtkCollider == null)
		{
			btnAtkCollider = GameObject.Find("BtnAtk").GetComponent<BoxCollider2D>();
		}
		if (BtnDefRenderer == null)
		{
			BtnDefRenderer = GameObject.Find("BtnDef").GetComponent<SpriteRenderer>();
		}
		if (BtnDefCollider == null)
		{
			BtnDefCollider = GameObject.Find("BtnDef").GetComponent<BoxCollider2D>();
		}
		if (BtnDexRenderer == null)
		{
			BtnDexRenderer = GameObject.Find("BtnDex").GetComponent<SpriteRenderer>();
		}
		if (BtnDexCollider == null)
		{
			BtnDexCollider = GameObject.Find("BtnDex").GetComponent<BoxCollider2D>();
		}
		if (BtnAgiRenderer == null)
		{
			BtnAgiRenderer = GameObject.Find("BtnAgi").GetComponent<SpriteRenderer>();
		}
		if (BtnAgiCollider == null)
		{
			BtnAgiCollider = GameObject.Find("BtnAgi").GetComponent<BoxCollider2D>();
		}
		if (BtnCritRenderer == null)
		{
			BtnCritRenderer = GameObject.Find("BtnCrit").GetComponent<SpriteRenderer>();
		}
		if (BtnCritCollider == null)
		{
			BtnCritCollider = GameObject.Find("BtnCrit").GetComponent<BoxCollider2D>();
		}
		if (BtnSpdRenderer == null)
		{
			BtnSpdRenderer = GameObject.Find("BtnSpd").GetComponent<SpriteRenderer>();
		}
		if (BtnSpdCollider == null)
		{
			BtnSpdCollider = GameObject.Find("BtnSpd").GetComponent<BoxCollider2D>();
		}
		if (BtnHealthPotionRenderer == null)
		{
			BtnHealthPotionRenderer = GameObject.Find("BtnHealthPotion").GetComponent<SpriteRenderer>();
		}
		if (BtnHealthPotionCollider == null)
		{
			BtnHealthPotionCollider = GameObject.Find("BtnHealthPotion").GetComponent<BoxCollider2D>();
		}
		if (BtnXpPotionRenderer == null)
		{
			BtnXpPotionRenderer = GameObject.Find("BtnXpPotion").GetComponent<SpriteRenderer>();
		}
		if (BtnXpPotionCollider == null)
		{
			BtnXpPotionCollider = GameObject.Find("BtnXpPotion").GetComponent<BoxCollider2D>();
		}
		if (BtnGoldRenderer == null)
		{
			BtnGoldRenderer = GameObject.Find("BtnGold").GetComponent<SpriteRenderer>();
		}
		if (BtnGoldCollider == null)
		{
			BtnGoldCollider = GameObject.Find("BtnGold").GetComponent<BoxCollider2D>();
		}

		if (descAtk == null)
		{
			descAtk = GameObject.Find("descAtk").GetComponent<GUIText>();
		}
		if (descDef == null)
		{
			descDef = GameObject.Find("descDef").GetComponent<GUIText>();
		}
		if (descDex == null)
		{
			descDex = GameObject.Find("descDex").GetComponent<GUIText>();
		}
		if (descAgi == null)
		{
			descAgi = GameObject.Find("descAgi").GetComponent<GUIText>();
		}
		if (descCrit == null)
		{
			descCrit = GameObject.Find("descCrit").GetComponent<GUIText>();
		}
		if (descSpd == null)
		{
			descSpd = GameObject.Find("descSpd").GetComponent<GUIText>();
		}
		if (descHealthPotion == null)
		{
			descHealthPotion = GameObject.Find("descHealthPotion").GetComponent<GUIText>();
		}
		if (descXpPotion == null)
		{
			descXpPotion = GameObject.Find("descXpPotion").GetComponent<GUIText>();
		}
		if (descGold == null)
		{
			descGold = GameObject.Find("descGold").GetComponent<GUIText>();
		}
		if (descHeal == null)
		{
			descHeal = GameObject.Find("descHeal").GetComponent<GUIText>();
		}
		if (descRage == null)
		{
			descRage = GameObject.Find("descRage").GetComponent<GUIText>();
		}
		if (descEarth == null)
		{
			descEarth = GameObject.Find("descEarth").GetComponent<GUIText>();
		}
		if (descIce == null)
		{
			descIce = GameObject.Find("descIce").GetComponent<GUIText>();
		}
		if (descFire == null)
		{
			descFire = GameObject.Find("descFire").GetComponent<GUIText>();
		}
		if (descSpark == null)
		{
			descSpark = GameObject.Find("descSpark").GetComponent<GUIText>();
		}
		if (descHoly == null)
		{
			descHoly = GameObject.Find("descHoly").GetComponent<GUIText>();
		}

		if (countAtk == null)
		{
			countAtk = GameObject.Find("countAtk").GetComponent<GUIText>();
		}
		if (countDef == null)
		{
			countDef = GameObject.Find("countDef").GetComponent<GUIText>();
		}
		if (countDex == null)
		{
			countDex = GameObject.Find("countDex").GetComponent<GUIText>();
		}
		if (countAgi == null)
		{
			countAgi = GameObject.Find("countAgi").GetComponent<GUIText>();
		}
		if (countCrit == null)
		{
			countCrit = GameObject.Find("countCrit").GetComponent<GUIText>();
		}
		if (countSpd == null)
		{
			countSpd = GameObject.Find("countSpd").GetComponent<GUIText>();
		}
		if (countHealthPotion == null)
		{
			countHealthPotion = GameObject.Find("countHealthPotion").GetComponent<GUIText>();
		}
		if (countXpPotion == null)
		{
			countXpPotion = GameObject.Find("countXpPotion").GetComponent<GUIText>();
		}
		if (countGold == null)
		{
			countGold = GameObject.Find("countGold").GetComponent<GUIText>();
		}
		if (countHeal == null)
		{
			countHeal = GameObject.Find("countHeal").GetComponent<GUIText>();
		}
		if (countRage == null)
		{
			countRage = GameObject.Find("countRage").GetComponent<GUIText>();
		}
		if (countEarth == null)
		{
			countEarth = GameObject.Find("countEarth").GetComponent<GUIText>();
		}
		if (countIce == null)
		{
			countIce = GameObject.Find("countIce").GetComponent<GUIText>();
		}
		if (countFire == null)
		{
			countFire = GameObject.Find("countFire").GetComponent<GUIText>();
		}
		if (countSpark == null)
		{
			countSpark = GameObject.Find("countSpark").GetComponent<GUIText>();
		}
		if (countHoly == null)
		{
			countHoly = GameObject.Find("countHoly").GetComponent<GUIText>();
		}

		if (BtnHealRenderer == null)
		{
			BtnHealRenderer = GameObject.Find("BtnHeal").GetComponent<SpriteRenderer>();
		}
		if (BtnHealCollider == null)
		{
			BtnHealCollider = GameObject.Find("BtnHeal").GetComponent<BoxCollider2D>();
		}
		if (BtnRageRenderer == null)
		{
			BtnRageRenderer = GameObject.Find("BtnRage").GetComponent<SpriteRenderer>();
		}
		if (BtnRageCollider == null)
		{
			BtnRageCollider = GameObject.Find("BtnRage").GetComponent<BoxCollider2D>();
		}
		if (BtnEarthRenderer == null)
		{
			BtnEarthRenderer = GameObject.Find("BtnEarth").GetComponent<SpriteRenderer>();
		}
		if (BtnEarthCollider == null)
		{
			BtnEarthCollider = GameObject.Find("BtnEarth").GetComponent<BoxCollider2D>();
		}
		if (BtnIceRenderer == null)
		{
			BtnIceRenderer = GameObject.Find("BtnIce").GetComponent<SpriteRenderer>();
		}
		if (BtnIceCollider == null)
		{
			BtnIceCollider = GameObject.Find("BtnIce").GetComponent<BoxCollider2D>();
		}
		if (BtnFireRenderer == null)
		{
			BtnFireRenderer = GameObject.Find("BtnFire").GetComponent<SpriteRenderer>();
		}
		if (BtnFireCollider == null)
		{
			BtnFireCollider = GameObject.Find("BtnFire").GetComponent<BoxCollider2D>();
		}
		if (BtnSparkRenderer == null)
		{
			BtnSparkRenderer = GameObject.Find("BtnSpark").GetComponent<SpriteRenderer>();
		}
		if (BtnSparkCollider == null)
		{
			BtnSparkCollider = GameObject.Find("BtnSpark").GetComponent<BoxCollider2D>();
		}
		if (BtnHolyRenderer == null)
		{
			BtnHolyRenderer = GameObject.Find("BtnHoly").GetComponent<SpriteRenderer>();
		}
		if (BtnHolyCollider == null)
		{
			BtnHolyCollider = GameObject.Find("BtnHoly").GetComponent<BoxCollider2D>();
		}

		if (hpLabel == null)
		{
			hpLabel = GameObject.Find("HP").GetComponent<GUIText>();
		}
		if (powLabel == null)
		{
			powLabel = GameObject.Find("POW").GetComponent<GUIText>();
		}
		if (monsterAtbBar == null)
		{
			monsterAtbBar = GameObject.Find("8bitMonsterATB").GetComponent<SpriteRenderer>();
		}
		if (characterAtbBar == null)
		{
			characterAtbBar = GameObject.Find("8bitCharATB").GetComponent<SpriteRenderer>();
		}
		if (monsterAnimation == null)
		{
			monsterAnimation = GameObject.Find("monster").GetComponent<Animator>();
		}
		if (monsterSprite == null)
		{
			monsterSprite = GameObject.Find("monster").GetComponent<SpriteRenderer>();
		}
		if (flash == null)
		{
			flash = GameObject.Find("Flash").GetComponent<SpriteRenderer>();
		}
		if (currentHpLabel == null)
		{
			currentHpLabel = GameObject.Find("HPLeft").GetComponent<GUIText>();
		}
		if (monsterTitle == null)
		{
			monsterTitle = GameObject.Find("LabelTitle").GetComponent<GUIText>();
		}
		if (battleText1 == null)
		{
			battleText1 = GameObject.Find("BattleText1").GetComponent<GUIText>();
		}
		if (battleText2 == null)
		{
			battleText2 = GameObject.Find("BattleText2").GetComponent<GUIText>();
		}
		if (battleText3 == null)
		{
			battleText3 = GameObject.Find("BattleText3").GetComponent<GUIText>();
		}
		if (battleText4 == null)
		{
			battleText4 = GameObject.Find("BattleText4").GetComponent<GUIText>();
		}
		if (battleText5 == null)
		{
			battleText5 = GameObject.Find("BattleText5").GetComponent<GUIText>();
		}
		if (characterHpBar == null)
		{
			characterHpBar = GameObject.Find("8bitCharHP").GetComponent<SpriteRenderer>();
		}
		if (monsterHpBar == null)
		{
			monsterHpBar = GameObject.Find("8bitMonsterHP").GetComponent<SpriteRenderer>();
		}
	}
	/// <summary>
	/// Empties the player's gauge after any action: attack, defend, item or failed run. Update sees
	/// the ready flag drop on the next frame and greys the run, item and magic buttons.
	/// </summary>
	private void ResetCharacterAtb()
	{
		isCharacterAtbReady = false;
		CharacterATBPercentage = 0;
	}

	/// <summary>
	/// Called at the end of every EnemyAttack, so the monster acts once per full gauge.
	/// </summary>
	private void ResetEnemyAtb()
	{
		isEnemyAtbReady = false;
		MonsterATBPercentage = 0;
	}

	/// <summary>
	/// Adds 0.6 × deltaTime × SpdModifier / GameData.Speed each frame and clamps at 1, which sets
	/// the ready flag. Example: Speed 3 with one speed item (SpdModifier 1.15) fills 0.23 per
	/// second, about 4.3 seconds per turn. Once ready, the gauge and its bar sprite stay as they
	/// are until reset.
	/// </summary>
	private void UpdateCharacterAtb()
	{
		if (!isCharacterAtbReady)
		{
			CharacterATBPercentage += BATTLE_SPEED_MODIFIER * Time.deltaTime * SpdModifier / GameData.Speed;
			if (CharacterATBPercentage >= 1)
			{
				CharacterATBPercentage = 1;
				isCharacterAtbReady = true;
			}
			characterAtbBar.sprite = GetAtbSprite(CharacterATBPercentage);

		}
	}

	/// <summary>
	/// Same fill without a speed multiplier, divided by monster.AttackSpeed: AttackSpeed 2 fills
	/// 0.3 per second, one attack about every 3.3 seconds of unpaused time.
	/// </summary>
	private void UpdateEnemyAtb()
	{
		if (!isEnemyAtbReady)
		{
			MonsterATBPercentage += BATTLE_SPEED_MODIFIER * Time.deltaTime / monster.AttackSpeed;
			if (MonsterATBPercentage >= 1)
			{
				MonsterATBPercentage = 1;
				isEnemyAtbReady = true;
			}
			monsterAtbBar.sprite = GetAtbSprite(MonsterATBPercentage);
		}
	}

	/// <summary>
	/// Also writes the numeric "current / max" label; the monster's bar has no such label.
	/// </summary>
	private void UpdateCharacterHpBar()
	{
		characterHpBar.sprite = GetHpSprite((float)GameData._SavedData.CurrentHP / (float)GameData.MaxHp);
		currentHpLabel.text = "" + GameData._SavedData.CurrentHP + " / " + GameData.MaxHp;
	}

	private void UpdateEnemyHpBar()
	{
		// The fraction goes negative once overkill damage pushes currentEnemyHp below zero;
		// GetHpSprite maps that to frame 0.
		monsterHpBar.sprite = GetHpSprite((float)currentEnemyHp / (float)monster.MaxHp);
	}

	/// <summary>
	/// Turns the run, item and magic buttons on or off with the player's gauge. The attack button
	/// is not touched here; CharacterAttack scales down an early attack instead. A full gauge also
	/// ends Defend, so defending lasts at most until the next turn.
	/// </summary>
	private void SetActionsReady(bool ready)
	{
		if (ready && isDefending)
		{
			AddText("You are no longer defending.");
			isDefending = false;
		}
		SetRunButtonState(ready);
		SetItemButtonState(ready);
		SetMagicButtonState(ready);
	}

	/// <summary>
	/// Resolves one player attack. A single roll of 1 to 99 is tested against the crit threshold
	/// and then the dexterity threshold to pick a critical hit, a normal hit or a miss, and then
	/// the gauge is emptied. Example: CriticalChance 10 and Dexterity 80 make rolls 1–10 crits,
	/// 11–80 hits and 81–99 misses. A counter-attack from a block skips the roll and always lands
	/// as a full-strength critical.
	/// </summary>
	public void CharacterAttack(bool isCounterAttack)
	{
		if (isBattleDone)
		{
			return;
		}
		// Gauge strength factor 100^pct / 100: a full gauge gives 1, half a gauge gives 10 / 100 =
		// 0.1, and an empty one gives 0.01, so attacking early deals a small fraction of full
		// damage.
		float atkPctModifier = (float)Math.Pow(100, CharacterATBPercentage) / 100;
		if (isCounterAttack)
		{
			atkPctModifier = 1;
		}
		// Truncated to int. Example: Attack 50, a full gauge and one strength item (AtkModifier
		// 1.15) give 57.
		int attack = (int)(GameData.Attack * atkPctModifier * AtkModifier);
		// Next(1, 100) returns 1 to 99. Training fights force 100, which misses unless a threshold
		// reaches 100; the crown fight forces 0, which always passes the crit test.
		int rand = GameData.RNG.Next(1, 100);
		if (GameData.ShouldLose)
		{
			rand = 100;
		}
		else if (GameData.CrownFight)
		{
			rand = 0;
		}
		if (rand <= (GameData.CriticalChance * CritModifier) || isCounterAttack)
		{
			// A spread of −15 to +14 percent, because the upper bound of Next is exclusive.
			// Example: attack 57, CriticalMultiplier 2 and rand −10 give 57 × 2 × 90 / 100 =
			// 102.6, rounded to 103; a warrior then gets 103 × 1.12 = 115.36, truncated to 115.
			rand = GameData.RNG.Next(-15, 15);
			int DamageOutput = (int)Mathf.Round((float)(attack * GameData.CriticalMultiplier) * (100 + rand) / 100f);
			if (GameData._SavedData.SelectedCharacter == "WARRIOR_M"
				|| GameData._SavedData.SelectedCharacter == "WARRIOR_F")
			{
				DamageOutput = (int)(DamageOutput * 1.12);
			}
			else if (GameData._SavedData.SelectedCharacter == "PRIEST_M"
				|| GameData._SavedData.SelectedCharacter == "PRIESTESS_F")
			{
				DamageOutput = (int)(DamageOutput * 0.9);
			}
			// Training crits deal a quarter. The crown fight replaces the value with 9999 before
			// difficulty scaling, so on Hard it becomes 8999.
			if (GameData.ShouldLose)
			{
				DamageOutput = DamageOutput / 4;
			}
			else if (GameData.CrownFight)
			{
				DamageOutput = 9999;
			}

			// Difficulty scales outgoing damage: Easy ×1.1, Normal unchanged, Hard and Hardcore
			// ×0.9, each truncated. Any other value leaves the damage as is.
			switch (GameData.Difficulty)
			{
				case (int)GameData.DifficultyEnum.Easy:
					DamageOutput = (int)(DamageOutput * 1.1f);
					break;
				case (int)GameData.DifficultyEnum.Normal:
					DamageOutput = DamageOutput * 1;
					break;
				case (int)GameData.DifficultyEnum.Hard:
					DamageOutput = (int)(DamageOutput * 0.9f);
					break;
				case (int)GameData.DifficultyEnum.Hardcore:
					DamageOutput = (int)(DamageOutput * 0.9f);
					break;
			}

			// Two blinks for a crit, with 2 as the popup's numeric argument; Critical_1 to
			// Critical_4 play at random.
			StartCoroutine(FlashMonster(true));
			GameObject.Find("PopupCanvas").GetComponent<BattlePopup>().Add("" + DamageOutput + "!", 2, new Color(0.75f, 0, 0));
			SfxPlayer.Instance.PlayTrack("Sound/Sfx/Critical_" + GameData.RNG.Next(1, 5));
			// No clamp: overkill leaves currentEnemyHp negative until the win check.
			currentEnemyHp -= DamageOutput;
			if (isCounterAttack)
			{
				AddText("COUNTER ATTACK!");
			}
			else
			{
				AddText("CRITICAL HIT!");
			}
			AddText("Attacked for " + DamageOutput + " damage");
		}//if (rand <= GameData.CriticalChance)
		else if (rand <= (GameData.Dexterity * DexModifier))
		{
			// A normal hit uses the same ±15 percent spread without the crit multiplier. Warriors
			// get ×1.1 here instead of ×1.12, priests ×0.9, and training halves the damage instead
			// of quartering it.
			rand = GameData.RNG.Next(-15, 15);
			int DamageOutput = (int)Mathf.Round(attack * (100 + rand) / 100f);
			if (GameData._SavedData.SelectedCharacter == "WARRIOR_M"
				|| GameData._SavedData.SelectedCharacter == "WARRIOR_F")
			{
				DamageOutput = (int)(DamageOutput * 1.1);
			}
			else if (GameData._SavedData.SelectedCharacter == "PRIEST_M"
				|| GameData._SavedData.SelectedCharacter == "PRIESTESS_F")
			{
				DamageOutput = (int)(DamageOutput * 0.9);
			}
			if (GameData.ShouldLose)
			{
				DamageOutput = DamageOutput / 2;
			}
			else if (GameData.CrownFight)
			{
				DamageOutput = 9999;
			}
			switch (GameData.Difficulty)
			{
				case (int)GameData.DifficultyEnum.Easy:
					DamageOutput = (int)(DamageOutput * 1.1f);
					break;
				case (int)GameData.DifficultyEnum.Normal:
					DamageOutput = DamageOutput * 1;
					break;
				case (int)GameData.DifficultyEnum.Hard:
					DamageOutput = (int)(DamageOutput * 0.9f);
					break;
				case (int)GameData.DifficultyEnum.Hardcore:
					DamageOutput = (int)(DamageOutput * 0.9f);
					break;
			}

			StartCoroutine(FlashMonster(false));
			// The popup's numeric argument is max(0.85, gauge factor), so it lies between 0.85 and
			// 1. Hit_1 to Hit_10 play at random.
			GameObject.Find("PopupCanvas").GetComponent<BattlePopup>().Add("" + DamageOutput, Math.Max(0.85f, atkPctModifier), Color.red);
			SfxPlayer.Instance.PlayTrack("Sound/Sfx/Hit_" + GameData.RNG.Next(1, 11));
			currentEnemyHp -= DamageOutput;
			AddText("Attacked for " + DamageOutput + " damage");
		}
		else
		{
			// A miss still empties the gauge below.
			GameObject.Find("PopupCanvas").GetComponent<BattlePopup>().Add("Miss", 0.75f, Color.cyan);
			SfxPlayer.Instance.PlayTrack("Sound/Sfx/Miss");
			AddText("You missed...");
		}
		ResetCharacterAtb();
	}

	/// <summary>
	/// Blinks only the root monster renderer, 0.02 s per phase: one off/on blink for a hit and two
	/// for a crit. In the crown fight it only clears isMonsterFlashing. While the flag is set,
	/// LateUpdate does not re-enable the renderers.
	/// </summary>
	public IEnumerator FlashMonster(bool critical)
	{
		if (!GameData.CrownFight)
		{
			isMonsterFlashing = true;
			if (critical)
			{
				monsterSprite.enabled = false;
				yield return new WaitForSeconds(0.02f);
				monsterSprite.enabled = true;
				yield return new WaitForSeconds(0.02f);
				monsterSprite.enabled = false;
				yield return new WaitForSeconds(0.02f);
				monsterSprite.enabled = true;
			}
			else
			{
				monsterSprite.enabled = false;
				yield return new WaitForSeconds(0.02f);
				monsterSprite.enabled = true;
			}
		}
		isMonsterFlashing = false;
	}

	/// <summary>
	/// When flashing is enabled, nudges the main camera 0.1 units in one of four directions and
	/// shows the flash overlay for 0.05 s, then sets the camera back to x 0, y 0 and keeps its z.
	/// The roll is 0–99: 0–25 up, 26–50 down, 51–75 right, 76–99 left.
	/// </summary>
	public IEnumerator FlashRed()
	{
		if (GameData.FlashEnabled)
		{
			int random = GameData.RNG.Next(0, 100);
			if (random <= 25)
			{
				Camera.main.transform.position = new Vector3(0, 0.1f, Camera.main.transform.position.z);
			}
			else if (random <= 50)
			{
				Camera.main.transform.position = new Vector3(0, -0.1f, Camera.main.transform.position.z);
			}
			else if (random <= 75)
			{
				Camera.main.transform.position = new Vector3(0.1f, 0, Camera.main.transform.position.z);
			}
			else
			{
				Camera.main.transform.position = new Vector3(-0.1f, 0, Camera.main.transform.position.z);
			}
			flash.enabled = true;
			yield return new WaitForSeconds(0.05f);
			flash.enabled = false;
			Camera.main.transform.position = new Vector3(0, 0, Camera.main.transform.position.z);
		}
	}

	/// <summary>
	/// Neither run coroutine rolls for success; the caller starts one or the other. This one clears
	/// CrownFight, hides the confirmation box, logs the escape, waits 0.01 s, then saves and loads
	/// the city map.
	/// </summary>
	public IEnumerator CharacterRun()
	{
		GameData.TimeSynched = DateTime.Now;
		GameData.CrownFight = false;
		SfxPlayer.Instance.PlayTrack("Sound/Sfx/Run");
		HideConfirmationBox();
		AddText("Ran away...");
		yield return new WaitForSeconds(0.01f);
		SaveDataManager.Instance.Save();
		MusicPlayer.Instance.StopTrack();
		SceneManager.LoadScene("CityMapScene");
	}

	/// <summary>
	/// A failed escape costs the turn: the gauge is emptied, and closing the confirmation box
	/// unpauses the gauges.
	/// </summary>
	public IEnumerator CharacterFailedRun()
	{
		SfxPlayer.Instance.PlayNoBeep();
		HideConfirmationBox();
		ResetCharacterAtb();
		AddText("Failed to run away...");
		yield return new WaitForSeconds(0.01f);
	}

	/// <summary>
	/// Resolves the monster's turn in order: crown-fight dialogue, then a dodge when not defending,
	/// then a block when defending, and otherwise a hit. One 1–99 roll serves both the dodge and
	/// the block test. The monster's gauge is emptied at the end in every case.
	/// </summary>
	private void EnemyAttack()
	{
		monsterAnimation.SetBool("isAttacking", true);
		int rand = GameData.RNG.Next(1, 100);

		// In the crown fight the monster never deals damage. Start shows the first line, monster
		// turns one to six show the other six, and the seventh turn sets isGameOver and loads
		// BadEnding.
		if (GameData.CrownFight)
		{
			if (CrownDialog.Count > crownDialogIndex)
			{
				AddText(CrownDialog[crownDialogIndex]);
				crownDialogIndex++;
			}
			else
			{
				GameData.isGameOver = true;
				MusicPlayer.Instance.StopTrack();
				SceneManager.LoadScene("BadEnding");
			}
		}
		else if (!isDefending && rand <= (GameData.DodgePercentage*AgiModifier))
		{
			// Dodged Attack
			SfxPlayer.Instance.PlayTrack("Sound/Sfx/Defend");
			// Dodge chance is DodgePercentage × AgiModifier out of 99 rolls. An agility item adds
			// 1 to the modifier, so a chance of 10 becomes 20.
			AddText("Ennemy attacks, but you dodged!");
		}
		else if (isDefending && rand <= Math.Max(33, GameData.DodgePercentage * AgiModifier * 10))
		{
			// Defended Attack
			// Prepared to counterattack then defended fully
			AddText("Ennemy attacks, but you blocked!");
			// Block chance is max(33, DodgePercentage × AgiModifier × 10): a dodge value of 5
			// gives 50, and a value of 2 falls back to the floor of 33. A block ends defending and
			// calls CharacterAttack(true), which also empties the player's gauge.
			isDefending = false;
			CharacterAttack(true);
		}
		else
		{
			// Attack connected, damage should be calculated and displayed
			StartCoroutine(FlashRed());
			rand = GameData.RNG.Next(-15, 15);
			// Flat reduction comes first, then a percentage of the remainder rounded up, then the
			// ±15 percent spread, with a floor of 0. Example: Damage 40, flat 10 and 20 percent
			// give ceil(30 × 0.2) = 6 and 40 − 6 − 10 = 24; rand +5 gives 25.2, rounded to 25.
			int damage = monster.Damage;
			float flatReduction = GameData.EffectiveFlatDamageReduction();
			float pctReduction = (int)Math.Ceiling((damage - flatReduction) * GameData.EffectiveDamageReductionPct());
			float totalReduction = damage - pctReduction - flatReduction;
			int DamageReceived = (int)Mathf.Max(0, Mathf.Round((totalReduction * (100 + rand)) / 100));
			// Difficulty scales incoming damage the opposite way: Easy ×0.9, Hard ×1.1, Hardcore
			// ×1.15, each truncated; training then doubles it.
			switch (GameData.Difficulty)
			{
				case (int)GameData.DifficultyEnum.Easy:
					DamageReceived = (int)(DamageReceived * 0.9f);
					break;
				case (int)GameData.DifficultyEnum.Normal:
					DamageReceived = DamageReceived * 1;
					break;
				case (int)GameData.DifficultyEnum.Hard:
					DamageReceived = (int)(DamageReceived * 1.1f);
					break;
				case (int)GameData.DifficultyEnum.Hardcore:
					DamageReceived = (int)(DamageReceived * 1.15f);
					break;
			}
			if (GameData.ShouldLose)
			{
				DamageReceived *= 2;
			}
			// DefModifier divides the HP actually lost. The log line below reports DamageReceived
			// before that scaling.
			GameData._SavedData.CurrentHP -= (int)Math.Round((double)(DamageReceived / DefModifier), 0);
			SfxPlayer.Instance.PlayTrack("Sound/Sfx/Hurt_" + GameData.RNG.Next(1, 4));
			if (GameData._SavedData.CurrentHP < 0)
			{
				GameData._SavedData.CurrentHP = 0;
			}
			AddText("Got hit for " + DamageReceived + " damage");
		}
		ResetEnemyAtb();
	}

	/// <summary>
	/// Switches to the victory overlay. The log is hidden, labels are dimmed, action colliders are
	/// disabled, and the panel shows XP, gold and the dropped item, or "Nothing". From here only
	/// Update's Escape branch runs, and it saves and leaves.
	/// </summary>
	public void ShowVictoryScreen(int xpyield, int goldyield, Item itemDropped)
	{
		isVictoryScreen = true;
		MusicPlayer.Instance.PlayTrack("Sound/D_Victory", true);
		battleText1.color = Color.clear;
		battleText2.color = Color.clear;
		battleText3.color = Color.clear;
		battleText4.color = Color.clear;
		battleText5.color = Color.clear;
		confirmationText.color = Color.clear;
		powLabel.color = new Color(0.25f, 0.25f, 0.25f);
		hpLabel.color = new Color(0.25f, 0.25f, 0.25f);
		currentHpLabel.color = new Color(0.25f, 0.25f, 0.25f);
		monsterTitle.color = new Color(0.25f, 0.25f, 0.25f);
		if (runButtonCollider != null)
		{
			runButtonCollider.enabled = false;
		}
		if (itemButtonCollider != null)
		{
			itemButtonCollider.enabled = false;
		}
		if (magicButtonCollider != null)
		{
			magicButtonCollider.enabled = false;
		}
		attackButtonCollider.enabled = false;

		VictoryPanel.SetActive(true);
		bool isOrdinaryEncounter = !GameData.CurrentEncounterIsBoss && !GameData.CurrentEncounterIsMiniBoss;
		GameObject.Find("victoryText_desc").GetComponent<GUIText>().text = "You defeated " + StringFormatter.PrettyPrint(monster.Name, !isOrdinaryEncounter, isOrdinaryEncounter, false) + ".";
		GameObject.Find("victoryText_XP").GetComponent<GUIText>().text = "" + xpyield;
		GameObject.Find("victoryText_GP").GetComponent<GUIText>().text = "" + goldyield;
		if (itemDropped != null)
		{
			GameObject.Find("victoryItem").GetComponent<SpriteRenderer>().sprite = itemDropped.ItemSprite;
			GameObject.Find("victoryText_ITEM").GetComponent<GUIText>().text = StringFormatter.PrettyPrint(itemDropped.Name);
			GameObject.Find("victoryText_NOitem").GetComponent<GUIText>().text = string.Empty;
		}
		else
		{
			GameObject.Find("victoryItem").GetComponent<SpriteRenderer>().sprite = null;
			GameObject.Find("victoryText_ITEM").GetComponent<GUIText>().text = string.Empty;
			GameObject.Find("victoryText_NOitem").GetComponent<GUIText>().text = "Nothing";
		}
	}

	/// <summary>
	/// Pauses the gauges and the monster animation, hides the log, dims the labels, disables every
	/// action collider and shows the yes/no buttons. HideConfirmationBox undoes each step.
	/// </summary>
	public void ShowConfirmationBox()
	{
		isPaused = true;
		monsterAnimation.enabled = false;
		powLabel.color = Color.clear;
		battleText1.color = Color.clear;
		battleText2.color = Color.clear;
		battleText3.color = Color.clear;
		battleText4.color = Color.clear;
		battleText5.color = Color.clear;
		hpLabel.color = new Color(0.25f, 0.25f, 0.25f);
		currentHpLabel.color = new Color(0.25f, 0.25f, 0.25f);
		monsterTitle.color = new Color(0.25f, 0.25f, 0.25f);
		if (runButtonCollider != null)
		{
			runButtonCollider.enabled = false;
		}
		if (itemButtonCollider != null)
		{
			itemButtonCollider.enabled = false;
		}
		if (magicButtonCollider != null)
		{
			magicButtonCollider.enabled = false;
		}
		attackButtonCollider.enabled = false;
		confirmationText.color = Color.white;
		btnYesRenderer.enabled = true;
		btnYesCollider.enabled = true;
		btnNoRenderer.enabled = true;
		btnNoCollider.enabled = true;
		greyOverlay2.enabled = true;
		confirmationBoxFrame.enabled = true;
	}

	/// <summary>
	/// Unpauses and restores the log and labels. The attack button is enabled outright, while run,
	/// item and magic follow the gauge through SetActionsReady; if the gauge is full and the player
	/// is defending, that call also ends defending.
	/// </summary>
	public void HideConfirmationBox()
	{
		isPaused = false;
		monsterAnimation.enabled = true;
		powLabel.color = Color.white;
		battleText1.color = Color.white;
		battleText2.color = Color.white;
		battleText3.color = Color.white;
		battleText4.color = Color.white;
		battleText5.color = Color.white;
		hpLabel.color = Color.white;
		currentHpLabel.color = Color.white;
		monsterTitle.color = Color.white;
		attackButtonCollider.enabled = true;
		SetActionsReady(isCharacterAtbReady);
		confirmationText.color = Color.clear;
		btnYesRenderer.enabled = false;
		btnYesCollider.enabled = false;
		btnNoRenderer.enabled = false;
		btnNoCollider.enabled = false;
		greyOverlay2.enabled = false;
		confirmationBoxFrame.enabled = false;
	}

	/// <summary>
	/// Does the same restore as HideConfirmationBox, then hides the message frame and disables and
	/// hides all sixteen item and spell buttons and their texts, whichever panel was shown. Start
	/// calls it so the battle begins with everything closed.
	/// </summary>
	public void HideMessageBox()
	{
		isPaused = false;
		monsterAnimation.enabled = true;
		powLabel.color = Color.white;
		battleText1.color = Color.white;
		battleText2.color = Color.white;
		battleText3.color = Color.white;
		battleText4.color = Color.white;
		battleText5.color = Color.white;
		hpLabel.color = Color.white;
		currentHpLabel.color = Color.white;
		monsterTitle.color = Color.white;

		attackButtonCollider.enabled = true;
		SetActionsReady(isCharacterAtbReady);

		messageBoxFrame.enabled = false;
		btnCloseMessageBoxRenderer.enabled = false;
		btnCloseMessageBoxCollider.enabled = false;
		greyOverlay.enabled = false;

		btnAtkCollider.enabled = false;
		BtnDefCollider.enabled = false;
		BtnDexCollider.enabled = false;
		BtnAgiCollider.enabled = false;
		BtnCritCollider.enabled = false;
		BtnSpdCollider.enabled = false;
		BtnHealthPotionCollider.enabled = false;
		BtnXpPotionCollider.enabled = false;
		BtnGoldCollider.enabled = false;

		btnAtkRenderer.enabled = false;
		BtnDefRenderer.enabled = false;
		BtnDexRenderer.enabled = false;
		BtnAgiRenderer.enabled = false;
		BtnCritRenderer.enabled = false;
		BtnSpdRenderer.enabled = false;
		BtnHealthPotionRenderer.enabled = false;
		BtnXpPotionRenderer.enabled = false;
		BtnGoldRenderer.enabled = false;

		BtnHealCollider.enabled = false;
		BtnRageCollider.enabled = false;
		BtnEarthCollider.enabled = false;
		BtnIceCollider.enabled = false;
		BtnFireCollider.enabled = false;
		BtnSparkCollider.enabled = false;
		BtnHolyCollider.enabled = false;

		BtnHealRenderer.enabled = false;
		BtnRageRenderer.enabled = false;
		BtnEarthRenderer.enabled = false;
		BtnIceRenderer.enabled = false;
		BtnFireRenderer.enabled = false;
		BtnSparkRenderer.enabled = false;
		BtnHolyRenderer.enabled = false;

		descAtk.color = Color.clear;
		descDef.color = Color.clear;
		descDex.color = Color.clear;
		descAgi.color = Color.clear;
		descCrit.color = Color.clear;
		descSpd.color = Color.clear;
		descHealthPotion.color = Color.clear;
		descXpPotion.color = Color.clear;
		descGold.color = Color.clear;
		descHeal.color = Color.clear;
		descRage.color = Color.clear;
		descEarth.color = Color.clear;
		descIce.color = Color.clear;
		descFire.color = Color.clear;
		descSpark.color = Color.clear;
		descHoly.color = Color.clear;

		countAtk.color = Color.clear;
		countDef.color = Color.clear;
		countDex.color = Color.clear;
		countAgi.color = Color.clear;
		countCrit.color = Color.clear;
		countSpd.color = Color.clear;
		countHealthPotion.color = Color.clear;
		countXpPotion.color = Color.clear;
		countGold.color = Color.clear;
		countHeal.color = Color.clear;
		countRage.color = Color.clear;
		countEarth.color = Color.clear;
		countIce.color = Color.clear;
		countFire.color = Color.clear;
		countSpark.color = Color.clear;
		countHoly.color = Color.clear;
	}

	/// <summary>
	/// Costs the turn; the defending flag lasts until the gauge refills or a block triggers a
	/// counter-attack.
	/// </summary>
	public void Defend()
	{
		isDefending = true;
		AddText("Prepared to counterattack.");
		AddText("You are now defending.");
		ResetCharacterAtb();
	}

	/// <summary>
	/// Opens the item panel (ids 1–9), or the spell panel (ids 10–16) when item is false; with both
	/// true, only items show. A button is white and clickable when battleItemsByType holds a count
	/// above 0, and grey without a collider otherwise. Pauses like ShowConfirmationBox and disables
	/// the main action colliders.
	/// </summary>
	public void ShowMessageBox(bool item, bool magic)
	{
		isPaused = true;
		monsterAnimation.enabled = false;
		powLabel.color = Color.clear;
		battleText1.color = Color.clear;
		battleText2.color = Color.clear;
		battleText3.color = Color.clear;
		battleText4.color = Color.clear;
		battleText5.color = Color.clear;
		hpLabel.color = new Color(0.25f, 0.25f, 0.25f);
		currentHpLabel.color = new Color(0.25f, 0.25f, 0.25f);
		monsterTitle.color = new Color(0.25f, 0.25f, 0.25f);
		greyOverlay.enabled = true;
		btnCloseMessageBoxRenderer.enabled = true;
		btnCloseMessageBoxCollider.enabled = true;
		messageBoxFrame.enabled = true;

		if (item)
		{
			if (battleItemsByType.ContainsKey(1) && battleItemsByType[1] > 0)
			{
				BtnHealthPotionCollider.enabled = true;
				BtnHealthPotionRenderer.enabled = true;
				BtnHealthPotionRenderer.color = Color.white;
				descHealthPotion.color = Color.white;
				countHealthPotion.color = Color.white;
			}
			else
			{
				BtnHealthPotionCollider.enabled = false;
				BtnHealthPotionRenderer.enabled = true;
				BtnHealthPotionRenderer.color = Color.gray;
				descHealthPotion.color = Color.gray;
				countHealthPotion.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(2) && battleItemsByType[2] > 0)
			{
				BtnXpPotionCollider.enabled = true;
				BtnXpPotionRenderer.enabled = true;
				BtnXpPotionRenderer.color = Color.white;
				descXpPotion.color = Color.white;
				countXpPotion.color = Color.white;
			}
			else
			{
				BtnXpPotionCollider.enabled = false;
				BtnXpPotionRenderer.enabled = true;
				BtnXpPotionRenderer.color = Color.gray;
				descXpPotion.color = Color.gray;
				countXpPotion.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(3) && battleItemsByType[3] > 0)
			{
				btnAtkCollider.enabled = true;
				btnAtkRenderer.enabled = true;
				btnAtkRenderer.color = Color.white;
				descAtk.color = Color.white;
				countAtk.color = Color.white;
			}
			else
			{
				btnAtkCollider.enabled = false;
				btnAtkRenderer.enabled = true;
				btnAtkRenderer.color = Color.gray;
				descAtk.color = Color.gray;
				countAtk.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(4) && battleItemsByType[4] > 0)
			{
				BtnAgiCollider.enabled = true;
				BtnAgiRenderer.enabled = true;
				BtnAgiRenderer.color = Color.white;
				descAgi.color = Color.white;
				countAgi.color = Color.white;
			}
			else
			{
				BtnAgiCollider.enabled = false;
				BtnAgiRenderer.enabled = true;
				BtnAgiRenderer.color = Color.gray;
				descAgi.color = Color.gray;
				countAgi.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(5) && battleItemsByType[5] > 0)
			{
				BtnDexCollider.enabled = true;
				BtnDexRenderer.enabled = true;
				BtnDexRenderer.color = Color.white;
				descDex.color = Color.white;
				countDex.color = Color.white;
			}
			else
			{
				BtnDexCollider.enabled = false;
				BtnDexRenderer.enabled = true;
				BtnDexRenderer.color = Color.gray;
				descDex.color = Color.gray;
				countDex.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(6) && battleItemsByType[6] > 0)
			{
				BtnSpdCollider.enabled = true;
				BtnSpdRenderer.enabled = true;
				BtnSpdRenderer.color = Color.white;
				descSpd.color = Color.white;
				countSpd.color = Color.white;
			}
			else
			{
				BtnSpdCollider.enabled = false;
				BtnSpdRenderer.enabled = true;
				BtnSpdRenderer.color = Color.gray;
				descSpd.color = Color.gray;
				countSpd.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(7) && battleItemsByType[7] > 0)
			{
				BtnDefCollider.enabled = true;
				BtnDefRenderer.enabled = true;
				BtnDefRenderer.color = Color.white;
				descDef.color = Color.white;
				countDef.color = Color.white;
			}
			else
			{
				BtnDefCollider.enabled = false;
				BtnDefRenderer.enabled = true;
				BtnDefRenderer.color = Color.gray;
				descDef.color = Color.gray;
				countDef.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(8) && battleItemsByType[8] > 0)
			{
				BtnCritCollider.enabled = true;
				BtnCritRenderer.enabled = true;
				BtnCritRenderer.color = Color.white;
				descCrit.color = Color.white;
				countCrit.color = Color.white;
			}
			else
			{
				BtnCritCollider.enabled = false;
				BtnCritRenderer.enabled = true;
				BtnCritRenderer.color = Color.gray;
				descCrit.color = Color.gray;
				countCrit.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(9) && battleItemsByType[9] > 0)
			{
				BtnGoldCollider.enabled = true;
				BtnGoldRenderer.enabled = true;
				BtnGoldRenderer.color = Color.white;
				descGold.color = Color.white;
				countGold.color = Color.white;
			}
			else
			{
				BtnGoldCollider.enabled = false;
				BtnGoldRenderer.enabled = true;
				BtnGoldRenderer.color = Color.gray;
				descGold.color = Color.gray;
				countGold.color = Color.gray;
			}
		}
		else if (magic)
		{
			if (battleItemsByType.ContainsKey(10) && battleItemsByType[10] > 0)
			{
				BtnHealCollider.enabled = true;
				BtnHealRenderer.enabled = true;
				BtnHealRenderer.color = Color.white;
				descHeal.color = Color.white;
				countHeal.color = Color.white;
			}
			else
			{
				BtnHealCollider.enabled = false;
				BtnHealRenderer.enabled = true;
				BtnHealRenderer.color = Color.gray;
				descHeal.color = Color.gray;
				countHeal.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(11) && battleItemsByType[11] > 0)
			{
				BtnFireCollider.enabled = true;
				BtnFireRenderer.enabled = true;
				BtnFireRenderer.color = Color.white;
				descFire.color = Color.white;
				countFire.color = Color.white;
			}
			else
			{
				BtnFireCollider.enabled = false;
				BtnFireRenderer.enabled = true;
				BtnFireRenderer.color = Color.gray;
				descFire.color = Color.gray;
				countFire.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(12) && battleItemsByType[12] > 0)
			{
				BtnIceCollider.enabled = true;
				BtnIceRenderer.enabled = true;
				BtnIceRenderer.color = Color.white;
				descIce.color = Color.white;
				countIce.color = Color.white;
			}
			else
			{
				BtnIceCollider.enabled = false;
				BtnIceRenderer.enabled = true;
				BtnIceRenderer.color = Color.gray;
				descIce.color = Color.gray;
				countIce.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(13) && battleItemsByType[13] > 0)
			{
				BtnEarthCollider.enabled = true;
				BtnEarthRenderer.enabled = true;
				BtnEarthRenderer.color = Color.white;
				descEarth.color = Color.white;
				countEarth.color = Color.white;
			}
			else
			{
				BtnEarthCollider.enabled = false;
				BtnEarthRenderer.enabled = true;
				BtnEarthRenderer.color = Color.gray;
				descEarth.color = Color.gray;
				countEarth.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(14) && battleItemsByType[14] > 0)
			{
				BtnSparkCollider.enabled = true;
				BtnSparkRenderer.enabled = true;
				BtnSparkRenderer.color = Color.white;
				descSpark.color = Color.white;
				countSpark.color = Color.white;
			}
			else
			{
				BtnSparkCollider.enabled = false;
				BtnSparkRenderer.enabled = true;
				BtnSparkRenderer.color = Color.gray;
				descSpark.color = Color.gray;
				countSpark.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(15) && battleItemsByType[15] > 0)
			{
				BtnHolyCollider.enabled = true;
				BtnHolyRenderer.enabled = true;
				BtnHolyRenderer.color = Color.white;
				descHoly.color = Color.white;
				countHoly.color = Color.white;
			}
			else
			{
				BtnHolyCollider.enabled = false;
				BtnHolyRenderer.enabled = true;
				BtnHolyRenderer.color = Color.gray;
				descHoly.color = Color.gray;
				countHoly.color = Color.gray;
			}
			if (battleItemsByType.ContainsKey(16) && battleItemsByType[16] > 0)
			{
				BtnRageCollider.enabled = true;
				BtnRageRenderer.enabled = true;
				BtnRageRenderer.color = Color.white;
				descRage.color = Color.white;
				countRage.color = Color.white;
			}
			else
			{
				BtnRageCollider.enabled = false;
				BtnRageRenderer.enabled = true;
				BtnRageRenderer.color = Color.gray;
				descRage.color = Color.gray;
				countRage.color = Color.gray;
			}
		}
		if (runButtonCollider != null)
		{
			runButtonCollider.enabled = false;
		}
		if (itemButtonCollider != null)
		{
			itemButtonCollider.enabled = false;
		}
		if (magicButtonCollider != null)
		{
			magicButtonCollider.enabled = false;
		}
		attackButtonCollider.enabled = false;

	}

	/// <summary>
	/// Applies one item or spell by usage id. It closes the panel, removes one of the item from the
	/// inventory, refreshes the counts, applies the effect and empties the gauge. Stat items raise
	/// this battle's modifiers; spells deal damage without any roll, crit or difficulty scaling.
	/// </summary>
	public void UseBattleItem(int usageId)
	{
		HideMessageBox();
		BattleItem battleItem = DataAccess.GetBattleItemForUsage(usageId);
		GameData.CharacterInventory.Remove(battleItem, 1);
		populateQuantities();

		SfxPlayer.Instance.PlayTrack("Sound/Sfx/Item");
		switch (usageId)
		{
			case 1:
				// A potion heals 20 percent of MaxHp, rounded, so 100 max HP heals 20, capped at
				// MaxHp. The log reports the full amount even when the cap cuts it.
				int heal = (int)Math.Round(GameData.MaxHp * 0.2, 0);
				GameData._SavedData.CurrentHP += heal;
				if (GameData._SavedData.CurrentHP > GameData.MaxHp)
				{
					GameData._SavedData.CurrentHP = GameData.MaxHp;
				}
				AddText("Used " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + " to heal " + heal + " HP.");
				break;
			case 2:
				XpModifier += 0.15f;
				AddText("Used " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + ". You feel smarter.");
				break;
			case 3:
				AtkModifier += 0.15f;
				AddText("Used " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + ". You feel stronger.");
				break;
			case 4:
				// Agility and crit items add a whole 1, doubling the base dodge or crit chance on
				// first use. The other stat items add 0.15, or 0.05 for dexterity.
				AgiModifier += 1;
				AddText("Used " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + ". You feel more nimble.");
				break;
			case 5:
				DexModifier += 0.05f;
				AddText("Used " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + ". You feel more accurate.");
				break;
			case 6:
				SpdModifier += 0.15f;
				AddText("Used " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + ". You feel faster.");
				break;
			case 7:
				DefModifier += 0.15f;
				AddText("Used " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + ". You feel tougher.");
				break;
			case 8:
				CritModifier += 1;
				AddText("Used " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + ". You feel ruthless.");
				break;
			case 9:
				GoldModifier += 0.15f;
				AddText("Used " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + ". You feel lucky.");
				break;
			case 10:
				// The heal spell restores 30 percent of MaxHp, for example 30 of 100.
				heal = (int)Math.Round(GameData.MaxHp * 0.3, 0);
				GameData._SavedData.CurrentHP += heal;
				if (GameData._SavedData.CurrentHP > GameData.MaxHp)
				{
					GameData._SavedData.CurrentHP = GameData.MaxHp;
				}
				AddText("Casted " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + " to restore " + heal + " HP.");
				break;
			case 11:
				// Damage is a flat multiple of GameData.Attack and ignores the gauge: Attack 50
				// deals 100 with ids 11–14 and 16, and 150 with id 15.
				int damage = GameData.Attack * 2;
				currentEnemyHp -= damage;
				AddText("Casted " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + " spell to cause " + damage + " damage.");
				break;
			case 12:
				damage = GameData.Attack * 2;
				currentEnemyHp -= damage;
				AddText("Casted " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + " spell to cause " + damage + " damage.");
				break;
			case 13:
				damage = GameData.Attack * 2;
				currentEnemyHp -= damage;
				AddText("Casted " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + " spell to cause " + damage + " damage.");
				break;
			case 14:
				damage = GameData.Attack * 2;
				currentEnemyHp -= damage;
				AddText("Casted " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + " spell to cause " + damage + " damage.");
				break;
			case 15:
				damage = GameData.Attack * 3;
				currentEnemyHp -= damage;
				AddText("Casted " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + " spell to cause " + damage + " damage.");
				break;
			case 16:
				damage = GameData.Attack * 2;
				currentEnemyHp -= damage;
				AddText("Casted " + StringFormatter.PrettyPrint(battleItem.Name, true, true, false) + " spell to cause " + damage + " damage.");
				break;
		}
		ResetCharacterAtb();
	}

	/// <summary>
	/// Tests the player first, so a frame with both sides at zero HP counts as a loss. Each outcome
	/// sets isBattleDone before its first wait.
	/// </summary>
	private IEnumerator CheckForWinOrLose()
	{
		if (GameData._SavedData.CurrentHP <= 0)
		{
			GameData.CrownFight = false;
			GameData.TimeSynched = DateTime.Now;
			// ShouldLose is read before being cleared, because a lost training fight counts as
			// completed: HP is refilled, WonLastFight is set and the encounter is recorded.
			bool IsTraining = GameData.ShouldLose;
			GameData.SpecificMonster = null;
			GameData.ShouldLose = false;
			GameData.MultiBattle = false;
			GameData.MultiBattleMonsters = new List<Monster>();
			flash.enabled = false;
			monsterAnimation.enabled = false;
			isBattleDone = true;
			AddText("You passed out...");
			if (IsTraining)
			{
				GameData._SavedData.CurrentHP = GameData.MaxHp;
				GameData.WonLastFight = true;
				GameData._SavedData.LastCompletedLevelId = GameData.CurrentEncounterId;
				SaveDataManager.Instance.Save();
				MusicPlayer.Instance.StopTrack();
				SceneManager.LoadScene("CityMapScene");
			}
			else
			{
				// A real loss leaves 1 HP and 90 percent of the gold, truncated, so 155 gold
				// becomes 139.
				GameData._SavedData.CurrentHP = 1;
				GameData._SavedData.CurrentGold = (int)(GameData._SavedData.CurrentGold * 0.9);
				if (GameData.IntroPhase <= 0)
				{
					yield return new WaitForSeconds(0.7f);
					// Hardcore sets isGameOver and leaves without saving; other difficulties save
					// and flag the pass-out screen.
					if (GameData.Difficulty == (int)GameData.DifficultyEnum.Hardcore)
					{
						GameData.isGameOver = true;
						MusicPlayer.Instance.StopTrack();
						SceneManager.LoadScene("CityMapScene");
					}
					else
					{
						SaveDataManager.Instance.Save();
						GameData.DisplayPassOutScreen = true;
						MusicPlayer.Instance.StopTrack();
						SceneManager.LoadScene("CityMapScene");
					}
				}
				else
				{
					// Tutorial losses advance IntroPhase. Reaching 10 counts a failed attempt and
					// returns to Cavern_Main; any other value advances IntroStep and goes to the
					// city map.
					GameData.IntroPhase++;
					if (GameData.IntroPhase == 10)
					{
						GameData.FailedTutorialFightAttempts++;
						MusicPlayer.Instance.StopTrack();
						SceneManager.LoadScene("Cavern_Main");
					}
					else
					{
						GameData.IntroStep++;
						MusicPlayer.Instance.StopTrack();
						SceneManager.LoadScene("CityMapScene");
					}
				}
			}
		}
		else if (currentEnemyHp <= 0)
		{
			GameData.TimeSynched = DateTime.Now;
			if (GameData.CurrentEncounterIsBoss || GameData.CurrentEncounterIsMiniBoss)
			{
				SfxPlayer.Instance.PlayTrack("Sound/Sfx/Boss_Dead");
			}
			else
			{
				SfxPlayer.Instance.PlayTrack("Sound/Sfx/Monster_Dead");
			}
			// In a multi-battle, the next queued monster takes over after one second at full HP,
			// and the player regains 10 percent of MaxHp, truncated and capped (85 max HP gives
			// +8). Both gauges keep their fill, and clearing isBattleDone lets Update resume.
			if (MonstersLeftToFight.Count > 0)
			{
				flash.enabled = false;
				isBattleDone = true;
				AddText("You defeated " + StringFormatter.PrettyPrint(monster.Name));
				yield return new WaitForSeconds(1f);
				monster = MonstersLeftToFight[0];
				monsterTitle.text = StringFormatter.PrettyPrint(monster.Name);
				currentEnemyHp = monster.MaxHp;
				MonstersLeftToFight.RemoveAt(0);
				AddText("But " + StringFormatter.PrettyPrint(monster.Name) + " took its place");
				GameData._SavedData.CurrentHP += (int)(GameData.MaxHp * 0.1);
				if (GameData._SavedData.CurrentHP > GameData.MaxHp)
				{
					GameData._SavedData.CurrentHP = GameData.MaxHp;
				}
				AddText("A mysterious force heals you");
				isBattleDone = false;
			}
			else
			{
				// Clears the one-shot encounter settings so the next battle picks its monster
				// normally.
				GameData.SpecificMonster = null;
				GameData.ShouldLose = false;
				GameData.MultiBattleMonsters = new List<Monster>();
				flash.enabled = false;
				monsterAnimation.enabled = false;
				isBattleDone = true;
				// Encounter ids above 0 lower MaxY to at most NextLevelY and store the result as
				// the city camera position.
				if (GameData.CurrentEncounterId > 0)
				{
					GameData._SavedData.MaxY = Math.Min(GameData._SavedData.MaxY, GameData.NextLevelY);
					GameData.LastCityCameraPosition = GameData._SavedData.MaxY;
				}
				AddText("You win!");
				yield return new WaitForSeconds(0.7f);
				if (GameData.CurrentEncounterId > 0)
				{
					GameData.LoadStoryPart(GameData.CurrentEncounterId + 1);
				}
				// A crown fight goes to GoodEnding. A normal fight either pays rewards and shows
				// the victory screen or, for a multi-battle, records progress and returns without
				// one. A tutorial fight advances IntroPhase.
				if (GameData.CrownFight)
				{
					MusicPlayer.Instance.StopTrack();
					SceneManager.LoadScene("GoodEnding");
				}
				else if (GameData.IntroPhase <= 0)
				{
					GameData.WonLastFight = true;
					if (GameData.MultiBattle)
					{
						if (GameData.CurrentEncounterId != 0)
						{
							GameData._SavedData.LastCompletedLevelId = GameData.CurrentEncounterId;
						}
						GameData.MultiBattle = false;
						SaveDataManager.Instance.Save();
						MusicPlayer.Instance.StopTrack();
						SceneManager.LoadScene("CityMapScene");
					}
					else
					{
						GameData.MultiBattle = false;
						Item itemDropped = null;
						// The drop roll is 0–99 and is compared against the percentage
						// inclusively, so a 20 percent setting drops on 21 of 100 rolls. A dropped
						// item whose Usage is 10 or more uses the rare percentage instead.
						int dropChances = GameData._PCT_ITEM_DROP;
						if (monster.ItemDropped != null && monster.ItemDropped.Usage >= 10)
						{
							dropChances = GameData._PCT_RARE_ITEM_DROP;
						}
						if (GameData.RNG.Next(0, 100) <= dropChances && monster.ItemDropped != null)
						{
							GameData.CharacterInventory.Add(monster.ItemDropped, 1);
							itemDropped = monster.ItemDropped;
						}

						int goldyield;
						// An XP yield of 40 with one XP potion (1.15) gives 46, truncated. A class
						// name containing THIEF earns 8 percent more gold: 50 × 1.08 × 1.15 =
						// 62.1, rounded to 62.
						int xpyield = (int)(monster.XpYield * XpModifier);
						GameData._SavedData.CurrentXP += xpyield;
						if (GameData._SavedData.SelectedCharacter.Contains("THIEF"))
						{
							goldyield = (int)Math.Round(monster.GoldYield * 1.08f * GoldModifier, 0);
						}
						else
						{
							goldyield = (int)Math.Round(monster.GoldYield * GoldModifier, 0);
						}
						GameData._SavedData.CurrentGold += goldyield;
						if (GameData.CurrentEncounterId != 0)
						{
							GameData._SavedData.LastCompletedLevelId = GameData.CurrentEncounterId;
						}
						ShowVictoryScreen(xpyield, goldyield, itemDropped);
					}
				}
				else
				{
					GameData.IntroPhase++;
					MusicPlayer.Instance.StopTrack();
					SceneManager.LoadScene("Cavern_Main");
				}
			}
		}
	}

	/// <summary>
	/// Scrolls the five-line log: each line moves down one slot, the oldest line falls off, and the
	/// new message goes into battleText1. All five lines are then reformatted through their
	/// StringFormatter components, because every text changed.
	/// </summary>
	private void AddText(string s)
	{
		battleText5.text = battleText4.text;
		battleText4.text = battleText3.text;
		battleText3.text = battleText2.text;
		battleText2.text = battleText1.text;
		battleText1.text = s;
		battleText1.GetComponent<StringFormatter>().FormatText();
		battleText2.GetComponent<StringFormatter>().FormatText();
		battleText3.GetComponent<StringFormatter>().FormatText();
		battleText4.GetComponent<StringFormatter>().FormatText();
		battleText5.GetComponent<StringFormatter>().FormatText();
	}
}
