/*
 * Runs the city map scene. On Start it finds scene objects, builds fixed walking routes, and uses
 * GameData's game-over flag and IntroPhase to stage a scripted intro scene or normal map play. It
 * then shows a post-battle dialog, a level-up or pass-out popup, or just plays the area music.
 * IntroNextStep is called once per dialog advance; it moves GameData.IntroStep/IntroPhase forward,
 * loads scenes, or picks an AnimationToPlay that Update plays through AnimateSprites, which walks
 * the character and the Npc along waypoints and opens the next dialog on arrival. Dialog content
 * goes into the DialogBoxHud through SetupDialog. OnGUI draws the dialog, the skip-intro button, a
 * yes/no popup and the map buttons from flags shared on this object and in GameData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Reads and writes the static GameData heavily. The instance fields below only track what this
/// screen is showing and animating right now, and Start sets them up again each time the component
/// starts.
/// </summary>
public class CityMapScreenSetup : MonoBehaviour {
	//private variables

	//hud
	private DialogBoxHud dialog;
	//main camera
	private Camera mainCamera;

	//time
	public DateTime timeOfLoad;
	/// <summary>
	/// Holds whole seconds since timeOfLoad, which Start sets last. Update stops refreshing it once
	/// it passes 15, and OnGUI uses it to time the skip-intro fade.
	/// </summary>
	public float elapsedSeconds;

	//inputs
	public bool RegularInputsEnabled = true;
	/// <summary>
	/// IntroInputsEnabled is only written in this class, and RegularInputsEnabled is only read by
	/// DisplayPopUp to save it. Intro scenes switch the regular flag off and the intro flag on, and
	/// DisplayPopUp/HidePopup save and restore the regular flag through
	/// GameData.RegularInputsValueBeforePopup.
	/// </summary>
	public bool IntroInputsEnabled = false;

	//animations to play
	public AnimationToPlay animationPlaying;
	/// <summary>
	/// Selects which route AnimateSprites advances every frame. IntroNextStep sets it right after
	/// resetting the waypoint indexes, and None makes AnimateSprites do nothing.
	/// </summary>
	public enum AnimationToPlay{ None, HouseToMeeting, MeetingToField, FieldToShop, ShopToField }

	//Character
	private SpriteRenderer CharacterRenderer;
	private Animator CharacterAnimator;
	//Character Animation waypoints
	private bool isCharacterMovingLeft = false;
	/// <summary>
	/// Set by MoveCharacterTo for the current segment and read by HasReachedNextWaypoint to pick
	/// which axis decides arrival.
	/// </summary>
	private bool isCharacterMovingRight = false;
	/// <summary>
	/// The up and down flags are set alongside the horizontal ones. A segment that changed both x
	/// and y would set two flags and arrive as soon as either axis reached its target.
	/// </summary>
	private bool isCharacterMovingUp =false;
	private bool isCharacterMovingDown=false;

	//Npc
	private SpriteRenderer NpcRenderer;
	private Animator NpcAnimator;
	//Npc Animation waypoints
	private bool isNpcMovingLeft = false;
	/// <summary>
	/// The Npc flags mirror the character flags and are only touched when the npc/jazak argument is
	/// true and the character one is false.
	/// </summary>
	private bool isNpcMovingRight= false;
	private bool isNpcMovingUp= false;
	private bool isNpcMovingDown= false;

	//Animal
	private SpriteRenderer HurtAnimal;

	//tutorial arrows shown
	private SpriteRenderer TutorialArrow_Home;
	/// <summary>
	/// All four arrows start hidden in SetupForTutorial, and each intro phase handled there turns
	/// on at most one to point at the next destination.
	/// </summary>
	private SpriteRenderer TutorialArrow_Church;
	private SpriteRenderer TutorialArrow_Store;
	private SpriteRenderer TutorialArrow_Arena;
	//all waypoint animations(meeting point of jazak(npc), meeting point to field, shop to field, field to shop, home to meeting, npc to meeting, npc to field)
	List<Vector3> NpcToMeetingPoint_Waypoints = new List<Vector3>();
	/// <summary>
	/// Route points are in world units. In every list, consecutive points differ on one axis only,
	/// so each segment sets one direction flag. A route's first point is where its walker is
	/// snapped when the route starts; for example, HomeToMeetingPoint ends at (1.2, 0.6), the same
	/// point MeetingPointToField starts from.
	/// </summary>
	List<Vector3> HomeToMeetingPoint_Waypoints = new List<Vector3>();
	List<Vector3> MeetingPointToField_Waypoints = new List<Vector3>();
	List<Vector3> NpcToField_Waypoints = new List<Vector3>();
	List<Vector3> FieldToShop_Waypoints = new List<Vector3>();
	List<Vector3> ShopToField_Waypoints = new List<Vector3>();
	//current & next waypoint
	private int currentCharacterWaypoint = -1;
	/// <summary>
	/// An index of -1 means the route has not started. The first AnimateCharacterAlongWaypoints
	/// call then sets current to 0 and next to 1; after that only next advances, while current
	/// stays 0.
	/// </summary>
	private int nextCharacterWaypoint = -1;
	private bool isCharacterDoneMoving = true;
	private int currentNpcWaypoint = -1;
	private int nextNpcWaypoint = -1;
	private bool isNpcDoneMoving = true;
	//animation speed
	private float AnimationSpeed = 1f;

	//prebattle
	public bool blockEscape = false;
	/// <summary>
	/// Chooses the branch IntroNextStep takes when a dialog finishes outside the intro: true starts
	/// the battle, false returns to map input. blockEscape is set together with it and disables
	/// Escape and the navigation buttons until then.
	/// </summary>
	public bool isPreBattleDialog = false;

	//popup text
	private string popupText = string.Empty;
	/// <summary>
	/// OnGUI draws popupTitle in the upper strip of the popup and popupText in the larger area
	/// below it. The title also decides the background texture.
	/// </summary>
	private string popupTitle = string.Empty;
	private bool showNoButton = true;
	/// <summary>
	/// Both default to true, but Start calls HidePopup, which sets them to false, before anything
	/// is drawn.
	/// </summary>
	private bool showYesButton = true;

	//refresh buttons enabled
	private bool showRefreshAndNavigationButtons = true;

	//is gameover
	private bool isgameover = false;

	// GUI Buttons
	//textures
	public Texture btnTexture_No;
	/// <summary>
	/// These textures are only read in this class, by OnGUI and by PrepareGuiStyles for the skip
	/// button background.
	/// </summary>
	public Texture btnTexture_Yes;
	public Texture btnTexture_Refresh;
	public Texture btnTexture_NavUp;
	public Texture btnTexture_NavDown;
	public Texture popUpTexture;
	public Texture popUpTextureRed;
	public Texture dialogTexture;
	public Texture skipTutorialButtonTexture;
	//gui styles
	private GUIStyle dialogTextStyle;
	/// <summary>
	/// PrepareGuiStyles creates each style on first use and keeps it, so font sizes follow the
	/// screen width at that moment.
	/// </summary>
	private GUIStyle nameTagTextStyle;
	private GUIStyle nameTagTextStyleSmall;
	private GUIStyle popupTextStyle;
	private GUIStyle popupTitleStyle;
	private GUIStyle skipTutorialStyle;
	//skip tutorial
	private bool displaySkip = false;
	/// <summary>
	/// Each OnGUI call moves skipButtonAlpha by Time.deltaTime / FadeTimeForSkip. With 6 and one
	/// call per frame, reaching the 0.5 ceiling takes about 3 seconds. OnGUI can run more than once
	/// per frame, which shortens the fade.
	/// </summary>
	private float FadeTimeForSkip = 6f;
	private float skipButtonAlpha = 0f;
	//flags
	private bool displayPopup = false;
	/// <summary>
	/// displayDialog is the only switch for the dialog box. The popup is drawn while displayPopup
	/// or either button flag is set.
	/// </summary>
	private bool displayDialog = false;
	/// <summary>
	/// Set by PlayLevelUp and PlayPassedOut. The next yes or no press on the popup clears it and
	/// calls PlayBGM, so the area music replaces the jingle.
	/// </summary>
	private bool justLeveledupOrDied = false;

	/// <summary>
	/// Appends to the route lists rather than replacing them, so it must run once per instance;
	/// Start is the only caller here. The lookups below use GameObject.Find by exact object name. A
	/// missing object makes the chained GetComponent call throw a NullReferenceException, which
	/// would stop Start before SetupForTutorial.
	/// </summary>
	void LoadComponents ()
	{
		//waypoints--------------------------------------------

		//home to meeting
		HomeToMeetingPoint_Waypoints.Add (new Vector3 (-0.5f, 1.75f, 0f));
		HomeToMeetingPoint_Waypoints.Add (new Vector3 (0.55f, 1.75f, 0f));
		HomeToMeetingPoint_Waypoints.Add (new Vector3 (0.55f, 0.6f, 0f));
		HomeToMeetingPoint_Waypoints.Add (new Vector3 (1.2f, 0.6f, 0f));

		//meeting to field
		MeetingPointToField_Waypoints.Add (new Vector3 (1.2f, 0.6f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (0.55f, 0.6f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (0.55f, -0.4f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (0.9f, -0.4f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (0.9f, -2.5f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (-2.3f, -2.5f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (-2.3f, -3.9f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (-1.9f, -3.9f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (-1.9f, -4.3f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (-1.6f, -4.3f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (-1.6f, -5.0f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (-0.5f, -5.0f, 0f));
		MeetingPointToField_Waypoints.Add (new Vector3 (-0.5f, -5.43f, 0f));

		//npc to meeting
		NpcToMeetingPoint_Waypoints.Add (new Vector3 (4f, 1f, 0f));
		NpcToMeetingPoint_Waypoints.Add (new Vector3 (1.95f, 1f, 0f));
		NpcToMeetingPoint_Waypoints.Add (new Vector3 (1.95f, 0.6f, 0f));
		NpcToMeetingPoint_Waypoints.Add (new Vector3 (1.55f, 0.6f, 0f));

		//npc to field
		NpcToField_Waypoints.Add (new Vector3 (1.55f, 0.6f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (0.55f, 0.6f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (0.55f, -0.4f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (0.9f, -0.4f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (0.9f, -2.5f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (-2.3f, -2.5f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (-2.3f, -3.9f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (-1.9f, -3.9f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (-1.9f, -4.3f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (-1.6f, -4.3f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (-1.6f, -5.0f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (-0.15f, -5.0f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (-0.15f, -5.82f, 0f));
		NpcToField_Waypoints.Add (new Vector3 (-0.2f, -5.82f, 0f));

		//field to shop
		FieldToShop_Waypoints.Add (new Vector3 (-0.5f, -5.43f, 0f));
		FieldToShop_Waypoints.Add (new Vector3 (-0.5f, -5.0f, 0f));
		FieldToShop_Waypoints.Add (new Vector3 (-1.6f, -5.0f, 0f));
		FieldToShop_Waypoints.Add (new Vector3 (-1.6f, -4.3f, 0f));
		FieldToShop_Waypoints.Add (new Vector3 (-1.9f, -4.3f, 0f));
		FieldToShop_Waypoints.Add (new Vector3 (-1.9f, -3.9f, 0f));
		FieldToShop_Waypoints.Add (new Vector3 (-2.3f, -3.9f, 0f));
		FieldToShop_Waypoints.Add (new Vector3 (-2.3f, -2.5f, 0f));
		FieldToShop_Waypoints.Add (new Vector3 (-0.9f, -2.5f, 0f));
		FieldToShop_Waypoints.Add (new Vector3 (-0.9f, -2.45f, 0f));

		//shop to field
		ShopToField_Waypoints.Add (new Vector3 (-0.9f, -2.5f, 0f));
		ShopToField_Waypoints.Add (new Vector3 (-2.3f, -2.5f, 0f));
		ShopToField_Waypoints.Add (new Vector3 (-2.3f, -3.9f, 0f));
		ShopToField_Waypoints.Add (new Vector3 (-1.9f, -3.9f, 0f));
		ShopToField_Waypoints.Add (new Vector3 (-1.9f, -4.3f, 0f));
		ShopToField_Waypoints.Add (new Vector3 (-1.6f, -4.3f, 0f));
		ShopToField_Waypoints.Add (new Vector3 (-1.6f, -5.0f, 0f));
		ShopToField_Waypoints.Add (new Vector3 (-0.5f, -5.0f, 0f));
		ShopToField_Waypoints.Add (new Vector3 (-0.5f, -5.43f, 0f));

		TutorialArrow_Home = GameObject.Find ("HomeArrow").GetComponent<SpriteRenderer> ();
		TutorialArrow_Church = GameObject.Find ("ChurchArrow").GetComponent<SpriteRenderer> ();
		TutorialArrow_Store = GameObject.Find ("ShopArrow").GetComponent<SpriteRenderer> ();
		TutorialArrow_Arena = GameObject.Find ("ArenaArrow").GetComponent<SpriteRenderer> ();

		CharacterRenderer = GameObject.Find ("Character").GetComponent<SpriteRenderer> ();
		CharacterAnimator = GameObject.Find ("Character").GetComponent<Animator> ();

		NpcRenderer = GameObject.Find ("Npc").GetComponent<SpriteRenderer> ();
		NpcAnimator = GameObject.Find ("Npc").GetComponent<Animator> ();

		HurtAnimal = GameObject.Find ("Mouse").GetComponent<SpriteRenderer> ();

		dialog = GameObject.Find("DialogWindow").GetComponent<DialogBoxHud> ();
		mainCamera = GameObject.Find("Main Camera").GetComponent<Camera> ();
	}

	/// <summary>
	/// Runs once from Start, after LoadComponents has found the renderers. It first hides every
	/// actor and arrow. A game over takes priority; otherwise GameData.IntroPhase picks what to
	/// stage. Phases 2, 4, 7 and 10 match but do nothing. Any phase outside 1 to 13, such as 0 for
	/// normal play, falls to the final else, which re-enables map input and restores the camera
	/// height.
	/// </summary>
	void SetupForTutorial ()
	{
		//regular game (default)
		CharacterRenderer.enabled = false;
		CharacterAnimator.enabled = false;
		NpcRenderer.enabled = false;
		NpcAnimator.enabled = false;
		HurtAnimal.enabled = false;

		TutorialArrow_Home.enabled = false;
		TutorialArrow_Church.enabled = false;
		TutorialArrow_Store.enabled = false;
		TutorialArrow_Arena.enabled = false;

		//after death
		if (GameData.isGameOver == true) {
			MusicPlayer.Instance.PlayTrack ("Sound/E_Lose", true);
			string gameoverName = GameData.CharacterName;

			isgameover = true;
			RegularInputsEnabled = false;
			GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;
			//reset game
			GameData.ResetGame ();
			SaveDataManager.Instance.Save ();
			StartCoroutine (GameOverScene(gameoverName));
		}
		//start of game
		else if (GameData.IntroPhase == 1) {
			// Phase 1 starts the intro. The skip button begins its timed fade, and the two
			// coroutines show the character and the Npc about a second later; the character's
			// coroutine also opens the first dialog.
			displaySkip = true;
			//regular inputs disabled
			RegularInputsEnabled = false;
			//the mouse
			HurtAnimal.enabled = true;
			StartCoroutine (PopCharacterOutsideOfHouse ());			
			StartCoroutine (PopNpcOutsideOfScreen ());
		}
		//field knocked out from mouse
		else if (GameData.IntroPhase == 2) {

		}
		//woke up in store
		else if (GameData.IntroPhase == 3) {
			// Phase 3 moves the camera to the height of the first ShopToField point (y = -2.5), so
			// the character placed outside the shop is on screen.
			IntroInputsEnabled = true;
			RegularInputsEnabled = false;
			HurtAnimal.enabled = false;

			//get camera to field
			mainCamera.transform.position = new Vector3 (mainCamera.transform.position.x, ShopToField_Waypoints [0].y, mainCamera.transform.position.z);

			//character outside of shop
			StartCoroutine (PopCharacterOutsideOfShop ());
		}
		//out of store after injuries
		else if (GameData.IntroPhase == 4) {
		}
		//post store visit
		else if (GameData.IntroPhase == 5) {
			// Phase 5 uses the last ShopToField point instead (y = -5.43), where
			// PopCharacterAtField lays the character down.
			IntroInputsEnabled = true;
			RegularInputsEnabled = false;
			HurtAnimal.enabled = false;

			//get camera to field
			mainCamera.transform.position = new Vector3 (mainCamera.transform.position.x, ShopToField_Waypoints [ShopToField_Waypoints.Count - 1].y, mainCamera.transform.position.z);

			//character outside of shop
			StartCoroutine (PopCharacterAtField ());			
		}
		//passed out from no exp no gold
		else if (GameData.IntroPhase == 6) {
			//inputs
			RegularInputsEnabled = false;

			// The black screen hides the map while IntroPassoutScene waits two seconds and then
			// opens the wake-up dialog.
			GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;
			StartCoroutine (IntroPassoutScene ());
		} 
		//game death dialog
		else if (GameData.IntroPhase == 7) {
		}
		//post death, go save
		else if (GameData.IntroPhase == 8) {
			// Phases 8, 9 and 11 hand control back to the map with one arrow showing where to go
			// next. Phases 9 and 11 also refill current HP to GameData.MaxHp.
			RegularInputsEnabled = true;
			TutorialArrow_Church.enabled = true;
		}
		//post save dialog, go fight
		else if (GameData.IntroPhase == 9) {
			GameData._SavedData.CurrentHP = GameData.MaxHp;
			RegularInputsEnabled = true;
			TutorialArrow_Arena.enabled = true;
		}
		//loss dialog
		else if (GameData.IntroPhase == 10) {
		}
		//win dialog
		else if (GameData.IntroPhase == 11) {
			GameData._SavedData.CurrentHP = GameData.MaxHp;
			// LastSync is stamped with the current UTC time. The new GoogleSyncHistory gets three
			// yyyyMMdd keys built from the local date: today maps to 0, and the two previous days
			// map to 99999. The dictionary is replaced just before, so each ContainsKey check
			// takes the Add path.
			GameData._SavedData.LastSync = System.DateTime.UtcNow;
			RegularInputsEnabled = true;
			TutorialArrow_Home.enabled = true;
			//clear history
			GameData.GoogleSyncHistory = new Dictionary<string, int> ();
			if (!GameData.GoogleSyncHistory.ContainsKey (System.DateTime.Now.Date.ToString ("yyyyMMdd")))
				GameData.GoogleSyncHistory.Add (System.DateTime.Now.Date.ToString ("yyyyMMdd"), 0);
			else
				GameData.GoogleSyncHistory [System.DateTime.Now.Date.ToString ("yyyyMMdd")] = 0;

			if (!GameData.GoogleSyncHistory.ContainsKey (System.DateTime.Now.Date.AddDays (-1).ToString ("yyyyMMdd")))
				GameData.GoogleSyncHistory.Add (System.DateTime.Now.Date.AddDays (-1).ToString ("yyyyMMdd"), 99999);
			else
				GameData.GoogleSyncHistory [System.DateTime.Now.Date.AddDays (-1).ToString ("yyyyMMdd")] = 99999;

			if (!GameData.GoogleSyncHistory.ContainsKey (System.DateTime.Now.Date.AddDays (-2).ToString ("yyyyMMdd")))
				GameData.GoogleSyncHistory.Add (System.DateTime.Now.Date.AddDays (-2).ToString ("yyyyMMdd"), 99999);
			else
				GameData.GoogleSyncHistory [System.DateTime.Now.Date.AddDays (-2).ToString ("yyyyMMdd")] = 99999;
			
			// RefreshData then requests step data in the background when step tracking is on. With
			// tracking off it only acts if GameData.IntroSkipped is set.
			StartCoroutine (RefreshData (true));
		} 
		//tutorial passed scene
		else if (GameData.IntroPhase == 12) {
			RegularInputsEnabled = false;

			// Phase 12 shows the tutorial-passed dialog. Its IntroNextStep branch then zeroes the
			// intro counters, saves, and reloads this scene.
			StartCoroutine (TutorialPassedScene ());
		}
		//game exit
		else if (GameData.IntroPhase == 13) {
			RegularInputsEnabled = false;
			GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;
			// Phase 13 shows the failed-tutorial dialog behind a black screen. Finishing it resets
			// and saves the game and loads _Splash.
			StartCoroutine (TutorialFailedScene ());
		} else {
			//regular inputs
			RegularInputsEnabled = true;
			// In normal play, returning from the shop puts the camera at the top of the map (y =
			// 0); otherwise it goes back to GameData.LastCityCameraPosition.
			if (GameData.WasShopping) {
				mainCamera.transform.position = new Vector3 (mainCamera.transform.position.x, 0, mainCamera.transform.position.z);
			} else {
				mainCamera.transform.position = new Vector3 (mainCamera.transform.position.x, GameData.LastCityCameraPosition, mainCamera.transform.position.z);
			}
		}
	}

	//called on touch of any portion non-black part of the dialog
	public void IntroNextStep()
	{
		//before next battle
		if (GameData.IntroStep == 0 && GameData.IntroPhase <= 0) {
			//need to show the post battle dialog
			if ((dialog.IsDone() && isPreBattleDialog)) {
				//subtract steps
				GameData._SavedData.CurrentSteps -= GameData.StepsForNextBattle (GameData.CurrentEncounterLevel);
				// Reached when a pre-battle dialog finishes outside the intro, after the
				// encounter's steps were just deducted. The background comes from the clicked
				// level if it has one. Otherwise it is a random pick from
				// GameData.BattleBackgrounds, keyed by the lowercase name of the level's parent
				// object; if that key is missing, the table is first loaded for the level after
				// the last completed one. If the key is still absent or its list is empty,
				// GameData.BattleBackground keeps its previous value.
				if (GameData.LastGameLevelClicked.BattleBackground == null) {
					if (!GameData.BattleBackgrounds.ContainsKey (GameData.LastGameLevelClicked.transform.parent.name.ToLower ())) {
						GameData.LoadCurrentBattleBackgrounds (GameData._SavedData.LastCompletedLevelId + 1);
					}
					if (GameData.BattleBackgrounds.ContainsKey (GameData.LastGameLevelClicked.transform.parent.name.ToLower ())) {
						List<Sprite> backgrounds = GameData.BattleBackgrounds [GameData.LastGameLevelClicked.transform.parent.name.ToLower ()];
						if (backgrounds.Count > 0) {
							GameData.BattleBackground = GameData.BattleBackgrounds [GameData.LastGameLevelClicked.transform.parent.name.ToLower ()] [GameData.RNG.Next (backgrounds.Count)];
						}
					}
				} else {
					GameData.BattleBackground = GameData.LastGameLevelClicked.BattleBackground;
				}
				SceneManager.LoadScene("Cavern_Battle");
			}
			//need to continue with train selection
			else if ((dialog.IsDone() && !isPreBattleDialog)) {
				dialog.Reset();
				HideDialogWindow ();
				IntroInputsEnabled = false;
				RegularInputsEnabled = true;
				showRefreshAndNavigationButtons = true;
				blockEscape = false;
				if (GameData.DisplayLevelupScreen && !GameData.CrownFight) {
					GameData.DisplayLevelupScreen = false;

					// Each gain is the current-level value minus the value for the level below.
					// For example, if CalculateMaxHpForLevel gives 50 for the old level and
					// GameData.MaxHp is now 62, the line reads "-HP: +12". For HP the new value is
					// taken from GameData.MaxHp rather than recalculated.
					int oldHp = GameData.CalculateMaxHpForLevel (GameData._SavedData.CurrentLevel - 1);
					int oldAtk = GameData.CalculateBaseAttackForLevel (GameData._SavedData.CurrentLevel - 1);
					int oldDef = GameData.CalculateBaseDefenseForLevel (GameData._SavedData.CurrentLevel - 1);
					int oldMaxSteps = GameData.CalculateMaxStepsForLevel (GameData._SavedData.CurrentLevel - 1);

					string displayText = "Congratulations! You should check the store for new equipment. Stats boosted:" +
					"\n  -HP: +" + (GameData.MaxHp - oldHp) +
					"\n  -ATK: +" + (GameData.CalculateBaseAttackForLevel (GameData._SavedData.CurrentLevel) - oldAtk) +
					"\n  -DEF: +" + (GameData.CalculateBaseDefenseForLevel (GameData._SavedData.CurrentLevel) - oldDef);
					// The step capacity line is only added when step tracking is on.
					if (GameData.StepSetting > (int)GameData.StepSettingEnum.None) {
						displayText += "\n  -Step Capacity: +" + (GameData.MaxSteps - oldMaxSteps);
					}

					PlayLevelUp ();
					DisplayPopUp ("Level Up", displayText, true, false);
				}
			}
			// intro default
			else
			{
				// An unfinished dialog advances by one dialog.Action call per IntroNextStep call.
				dialog.Action();
			}
		}
		//gameover battle or tut failed battle
		if (GameData.isGameOver || isgameover) {
			if (dialog.IsDone()) {
				dialog.Reset();
				HideDialogWindow ();
				MusicPlayer.Instance.StopTrack ();
				SceneManager.LoadScene("_Splash");
			}
			else
			{
				dialog.Action();
			}
		} 
		//game intro spot 1
		else if (GameData.IntroStep == 0 && GameData.IntroPhase > 0) {
			if (dialog.IsDone()) {
				dialog.Reset();
				HideDialogWindow ();
				GameData.IntroStep += 1;

				// All four indexes go back to -1, so the next AnimateCharacterAlongWaypoints call
				// snaps each walker to the first point of the new route instead of continuing with
				// old indexes.
				currentCharacterWaypoint = -1;
				currentNpcWaypoint = -1;
				nextCharacterWaypoint = -1;
				nextNpcWaypoint = -1;

				isCharacterDoneMoving = false;
				// The Npc's route still runs: its first AnimateCharacterAlongWaypoints call sees
				// index -1 and sets isNpcDoneMoving to false.
				isNpcDoneMoving = true;

				animationPlaying = AnimationToPlay.HouseToMeeting;
			}
			else
			{
				dialog.Action();
			}
		} 
		//game intro spot 2 naam
		else if (GameData.IntroStep == 1) { 
		}
		//game intro spot 2
		else if (GameData.IntroStep == 2) {
			if (dialog.IsDone()) {
				dialog.Reset();
				HideDialogWindow ();
				GameData.IntroStep += 1;

				currentCharacterWaypoint = -1;
				currentNpcWaypoint = -1;
				nextCharacterWaypoint = -1;
				nextNpcWaypoint = -1;

				isCharacterDoneMoving = false;
				isNpcDoneMoving = false;

				// Finishing step 2's meeting conversation sends both walkers from the meeting
				// point to the field; the character's arrival makes the step 4.
				animationPlaying = AnimationToPlay.MeetingToField;
			}
			else
			{
				dialog.Action();
			}
		} 
		//game intro spot 3 naam
		else if (GameData.IntroStep == 3) {
		}
		//game intro spot 3
		else if (GameData.IntroStep == 4) {
			if (dialog.IsDone()) {
				dialog.Reset();
				HideDialogWindow ();
				GameData.IntroStep += 1;

				currentCharacterWaypoint = -1;
				currentNpcWaypoint = -1;
				nextCharacterWaypoint = -1;
				nextNpcWaypoint = -1;

				isCharacterDoneMoving = false;
				isNpcDoneMoving = false;

				// Only the character walks FieldToShop. Its arrival moves IntroStep from 5 to 6
				// and opens the one-line dialog handled by the step 6 branch.
				animationPlaying = AnimationToPlay.FieldToShop;
			}
			else
			{
				dialog.Action();
			}
		} 
		//inside store naam
		else if (GameData.IntroStep == 5) {
		} 
		//inside store dialog
		else if (GameData.IntroStep == 6) {
			// After the store dialog the player gets map input and the store arrow. IntroPhase 2
			// selects SetupForTutorial's empty phase 2 branch the next time this scene starts.
			if (dialog.IsDone()) {
				dialog.Reset ();
				HideDialogWindow ();
				RegularInputsEnabled = true;
				TutorialArrow_Store.enabled = true;
				GameData.IntroStep += 1;
				GameData.IntroPhase = 2;
			} else {
				dialog.Action();
			}
		}
		//outside store naam
		else if (GameData.IntroStep == 7) { 
		}
		//outside store dialog
		else if (GameData.IntroStep == 8) {
			if (dialog.IsDone()) {
				dialog.Reset();
				HideDialogWindow ();
				GameData.IntroStep += 1;

				currentCharacterWaypoint = -1;
				currentNpcWaypoint = -1;
				nextCharacterWaypoint = -1;
				nextNpcWaypoint = -1;

				isCharacterDoneMoving = false;
				isNpcDoneMoving = false;

				// Walks the character from the shop back to the field. Arrival makes the step 10
				// and shows the two alarmed lines.
				animationPlaying = AnimationToPlay.ShopToField;
			}
			else
			{
				dialog.Action();
			}
		} 
		//left to fight X naam
		else if (GameData.IntroStep == 9) {
		}
		//left to fight X dialog
		else if (GameData.IntroStep == 10) {
			if (dialog.IsDone()) {
				dialog.Reset();
				HideDialogWindow ();

				// Finishing step 10's dialog advances IntroPhase and sets up a fixed encounter (id
				// 0, level 6, mini-boss) before loading the battle. The "plains" entry must
				// already be present in GameData.BattleBackgrounds; the direct indexer throws
				// KeyNotFoundException otherwise.
				GameData.IntroPhase += 1;
				GameData.WasShopping = false;
				GameData.CurrentEncounterId = 0;
				GameData.CurrentEncounterLevel = 6;
				GameData.CurrentEncounterIsBoss = false;
				GameData.CurrentEncounterIsMiniBoss = true;
				List<Sprite> backgrounds = GameData.BattleBackgrounds ["plains"];
				if (backgrounds.Count > 0) {
					GameData.BattleBackground = GameData.BattleBackgrounds ["plains"] [GameData.RNG.Next (backgrounds.Count)];
				}
				SceneManager.LoadScene ("Cavern_Battle");
			} else {
				dialog.Action();
			}
		}
		//fail tutorial battle naam
		else if (GameData.IntroPhase == 4) { 
		}
		//post store visit dialog
		else if (GameData.IntroPhase == 5) {
			// Phases 5 and 6 each advance IntroPhase when their dialog ends and load the next
			// scene: this map again for 5, the shop for 6.
			if (dialog.IsDone()) {
				dialog.Reset();
				HideDialogWindow ();
				GameData.IntroPhase += 1;
				SceneManager.LoadScene("CityMapScene");
			}
			else
			{
				dialog.Action();
			}
		}
		//passed out dialog
		else if (GameData.IntroPhase == 6) {
			if (dialog.IsDone()) {
				dialog.Reset();
				HideDialogWindow ();
				GameData.IntroPhase += 1;
				SceneManager.LoadScene("Shop_Main");
			}
			else
			{
				dialog.Action();
			}
		}
		//start of tutorial fight naam
		else if (GameData.IntroPhase == 7) { 
		} 
		//start of fight dialog post monster
		else if (GameData.IntroPhase == 8) { 
		}
		//return to town after getting banged around naam
		else if (GameData.IntroPhase == 9) { 
		}
		//return to town after getting banged around dialog
		else if (GameData.IntroPhase == 10) {
		}
		//pass shopkeeper
		else if (GameData.IntroPhase == 11) { 
		}
		//post win
		else if (GameData.IntroPhase == 12) {
			// The tutorial ends here. Both intro counters return to 0, the save is written, and
			// reloading the map makes SetupForTutorial take its normal-play branch.
			if (dialog.IsDone())
			{
				dialog.Reset();
				HideDialogWindow ();
				GameData.IntroPhase = 0;
				GameData.IntroStep = 0;
				SaveDataManager.Instance.Save ();
				RegularInputsEnabled = true;
				SceneManager.LoadScene("CityMapScene");
			}
			else
			{
				dialog.Action();
			}
		} else if (GameData.IntroPhase == 13) {
			// Phase 13 ends like a game over, but calls GameData.ResetGame and saves before
			// stopping the music and loading _Splash.
			if (dialog.IsDone ()) {
				dialog.Reset ();
				HideDialogWindow ();
				GameData.ResetGame ();
				SaveDataManager.Instance.Save ();
				MusicPlayer.Instance.StopTrack ();
				SceneManager.LoadScene ("_Splash");
			} else {
				dialog.Action ();
			}
		}
	}

	/// <summary>
	/// Called from every Update. The Npc is stepped before the character, so both move on the same
	/// frame. Only the character calls pass a dialog, so only the character's arrival advances
	/// IntroStep and opens the next conversation. Once both walkers are done, the calls still run
	/// each frame but change nothing.
	/// </summary>
	void AnimateSprites ()
	{
		if (animationPlaying == AnimationToPlay.HouseToMeeting) {
			// AnimationSpeed is the speed in world units per second for Vector3.MoveTowards. At 60
			// frames per second, 1 moves about 0.017 units a frame and 2 about 0.033.
			AnimationSpeed = 1f;

			//npc
			AnimateCharacterAlongWaypoints (NpcToMeetingPoint_Waypoints, NpcRenderer, NpcAnimator, new List<string> () 
				{ string.Empty }, false, false, 
				true, new List<DialogBoxHud.Position>() { 
					DialogBoxHud.Position.Left 
				}, new List<Texture2D> () {
					GameData.getJazakTexture
				},
				new List<string> () {
					string.Empty
				}, new List<string> () {
					"JAZAK"
				});
			//character
			AnimateCharacterAlongWaypoints (HomeToMeetingPoint_Waypoints, CharacterRenderer, CharacterAnimator, new List<string> () 
				{ "Hey Jazak! Nice to see you, how are you?", "I'm good and you?", "I'm doing pretty well myself. I was just going for a walk in Aston plains", "Same here, can I join you?", "For sure! Lets go" }
				, true, true, 
				false, new List<DialogBoxHud.Position>() {  
					DialogBoxHud.Position.Left, DialogBoxHud.Position.Right, DialogBoxHud.Position.Left, DialogBoxHud.Position.Right, DialogBoxHud.Position.Left
				}, new List<Texture2D> () {
					GameData.getCharacterTexture, GameData.getJazakTexture, GameData.getCharacterTexture,
					GameData.getJazakTexture, GameData.getCharacterTexture
				},
				new List<string> () {
					GameData.CharacterName, "Jazak", GameData.CharacterName,
					"Jazak", GameData.CharacterName
				}, new List<string> () {
					"CHARACTER", "JAZAK", "CHARACTER",
					"JAZAK", "CHARACTER"
				});
		} else if (animationPlaying == AnimationToPlay.MeetingToField) {
			AnimationSpeed = 1f;

			//npc
			AnimateCharacterAlongWaypoints (NpcToField_Waypoints, NpcRenderer, NpcAnimator, new List<string> () 
				{ string.Empty }, false, false, 
				true, new List<DialogBoxHud.Position>() { 
					DialogBoxHud.Position.Left 
				}, new List<Texture2D> () {
					GameData.getJazakTexture
				},
				new List<string> () {
					string.Empty
				}, new List<string> () {
					"JAZAK"
				});
			//character
			AnimateCharacterAlongWaypoints (MeetingPointToField_Waypoints, CharacterRenderer, CharacterAnimator, new List<string> () 
				{ "Hey!, what's that?", "It's a mouse! I think it's injured...", "Poor thing, I'll run back to town and get some medicine", "Good idea, I'll stay and keep an eye on it.", "Be right back!" }
				, true, true, 
				false, new List<DialogBoxHud.Position>() {  
					DialogBoxHud.Position.Left, DialogBoxHud.Position.Right, DialogBoxHud.Position.Left, DialogBoxHud.Position.Right, DialogBoxHud.Position.Left
				}, new List<Texture2D> () {
					GameData.getCharacterTexture, GameData.getJazakTexture, GameData.getCharacterTexture,
					GameData.getJazakTexture, GameData.getCharacterTexture
				},
				new List<string> () {
					GameData.CharacterName, "Jazak", GameData.CharacterName,
					"Jazak", GameData.CharacterName
				}, new List<string> () {
					"CHARACTER", "JAZAK", "CHARACTER",
					"JAZAK", "CHARACTER"
				});
		} else if (animationPlaying == AnimationToPlay.FieldToShop) {
			// The Npc stays at the field for FieldToShop and ShopToField, so only the character's
			// route runs, at double speed.
			AnimationSpeed = 2f;

			//character
			AnimateCharacterAlongWaypoints (FieldToShop_Waypoints, CharacterRenderer, CharacterAnimator, new List<string> () 
				{ "Alright, I made it" }
				, true, true, 
				false, new List<DialogBoxHud.Position>() {  
					DialogBoxHud.Position.Left
				}, new List<Texture2D> () {
					GameData.getCharacterTexture
				},
				new List<string> () {
					GameData.CharacterName
				}, new List<string> () {
					"CHARACTER"
				});
		} else if (animationPlaying == AnimationToPlay.ShopToField) {
			AnimationSpeed = 2f;

			//character
			AnimateCharacterAlongWaypoints (ShopToField_Waypoints, CharacterRenderer, CharacterAnimator, new List<string> () 
				{ "Where are they!?", "What the... something is coming!!" }
				, true, true, 
				false, new List<DialogBoxHud.Position>() {  
					DialogBoxHud.Position.Left, DialogBoxHud.Position.Left
				}, new List<Texture2D> () {
					GameData.getCharacterTexture, GameData.getCharacterTexture
				},
				new List<string> () {
					GameData.CharacterName, GameData.CharacterName
				}, new List<string> () {
					"CHARACTER", "CHARACTER"
				});
		} else {
		}
	}

	//keep sprites the same
	void LateUpdate()
	{
		// Runs after the animators have set the root sprites each frame, during the intro or while
		// a route is selected. For every SpriteRenderer under the character and the Npc, including
		// the root itself, it looks up the GameData sprite whose name equals the root's current
		// sprite name and assigns it. A part with no match keeps its sprite.
		if (GameData.IntroPhase > 0  || animationPlaying != AnimationToPlay.None) {
			Sprite[] characterParts = GameData.getCharacterSprites ();
			foreach (SpriteRenderer partRenderer in this.CharacterRenderer.GetComponentsInChildren<SpriteRenderer>()) {
				string spriteName = this.CharacterRenderer.sprite.name;
				var matchingSprite = System.Array.Find<Sprite> (characterParts, delegate(Sprite part) { return part.name == spriteName; });
				if (matchingSprite) {
					partRenderer.sprite = matchingSprite;
				}
			}

			Sprite[] jazakParts = GameData.GetJazakSprites ();
			foreach (SpriteRenderer partRenderer in this.NpcRenderer.GetComponentsInChildren<SpriteRenderer>()) {
				string spriteName = this.NpcRenderer.sprite.name;
				var matchingSprite = System.Array.Find<Sprite> (jazakParts, delegate(Sprite part) { return part.name == spriteName; });
				if (matchingSprite) {
					partRenderer.sprite = matchingSprite;
				}
			}
		}
	}

	/// <summary>
	/// Two seconds after the black screen goes up, intro input is enabled and the wake-up dialog
	/// opens. Its four entries line up index by index with the textures, positions, names and
	/// voices.
	/// </summary>
	IEnumerator IntroPassoutScene() {
		yield return new WaitForSeconds (2f);	
		IntroInputsEnabled = true;

		DisplayDialogWindow ();
		SetupDialog (new List<string> () {
			"...........",
			"...........",
			"... hey there, are you ok?",
			"Oh good! You are waking up"
		}, 
			string.Empty, new List<Texture2D> () {
				GameData.getCharacterTexture,
				GameData.getCharacterTexture,
				GameData.getShopKeeperTexture (),
				GameData.getShopKeeperTexture ()
			}, new List<DialogBoxHud.Position> (){
				DialogBoxHud.Position.Left,
				DialogBoxHud.Position.Left,
				DialogBoxHud.Position.Right,
				DialogBoxHud.Position.Right
			}, 
			new List<string>(){
				GameData.CharacterName, GameData.CharacterName, "Old Man", "Old Man"
			},
			new List<string>(){
				"CHARACTER", "CHARACTER", "GENERIC", "GENERIC"
			});
	}

	/// <summary>
	/// The three-line version is used when step tracking is on. SetupDialog reads every list by the
	/// text's index, so each list needs at least as many entries as the text, and extra entries,
	/// like the last texture and position here, are never read.
	/// </summary>
	IEnumerator TutorialPassedScene() {
		yield return new WaitForSeconds (0.1f);	
		IntroInputsEnabled = true;

		DisplayDialogWindow ();

		if (GameData.StepSetting > (int)GameData.StepSettingEnum.None) {
			SetupDialog (new List<string> () {
				"Ah, Jazak I'm coming for you!",
				"(Scroll down the map to start clearing levels)",
					"(The \"wifi\" button in the lower left will synchronize your google-fit steps with the game)"
			},
				string.Empty, new List<Texture2D> () {
					GameData.getCharacterTexture,
					GameData.getGoodNaratorTexture (),
					GameData.getGoodNaratorTexture (),
					GameData.getGoodNaratorTexture (),
				}, new List<DialogBoxHud.Position> (){
					DialogBoxHud.Position.Left,
					DialogBoxHud.Position.Right,
					DialogBoxHud.Position.Right,
					DialogBoxHud.Position.Right,
				}, 
				new List<string>(){
					GameData.CharacterName, string.Empty, string.Empty, string.Empty
				}, new List<string>(){
					"CHARACTER",
					"GENERIC", "GENERIC", "GENERIC"
				});
		} else {
			SetupDialog (new List<string> () {
				"Ah, Jazak I'm coming for you!",
				"(Scroll down the map to start clearing levels)"
			},
				string.Empty, new List<Texture2D> () {
					GameData.getCharacterTexture,
					GameData.getGoodNaratorTexture (),
					GameData.getGoodNaratorTexture (),
				}, new List<DialogBoxHud.Position> (){
					DialogBoxHud.Position.Left,
					DialogBoxHud.Position.Right,
					DialogBoxHud.Position.Right,
				}, 
				new List<string>(){
					GameData.CharacterName, string.Empty, string.Empty
				}, new List<string>(){
					"CHARACTER",
					"GENERIC", "GENERIC"
				});	
		}
	}

	/// <summary>
	/// Started from the popup's yes button for a level whose pre-dialog has not been shown. The
	/// flags make IntroNextStep's first block start the battle when the dialog ends, and they block
	/// Escape and map input until then. The content comes from the clicked level's own lists.
	/// </summary>
	IEnumerator PreBattleDialog() {
		yield return new WaitForSeconds (0.1f);	
		blockEscape = true;
		isPreBattleDialog = true;
		RegularInputsEnabled = false;
		IntroInputsEnabled = true;

		DisplayDialogWindow ();
		SetupDialog (GameData.LastGameLevelClicked.PreDialog,
			string.Empty, GameData.LastGameLevelClicked.PreTextures, GameData.LastGameLevelClicked.PrePositions,
			GameData.LastGameLevelClicked.PreNames, GameData.LastGameLevelClicked.PreVoices);
	}

	/// <summary>
	/// Started from Start after a won fight that has a post dialog, with content from GameData's
	/// Post lists. For one specific completed level id, it prepares the crown fight: a fixed
	/// monster is changed to 1 HP with no gold or XP, and "Cavern_Battle" is handed to the dialog
	/// as the screen to load afterwards.
	/// </summary>
	IEnumerator PostBattleDialog() {
		yield return new WaitForSeconds (0.1f);	
		blockEscape = true;
		isPreBattleDialog = false;
		RegularInputsEnabled = false;
		IntroInputsEnabled = true;

		DisplayDialogWindow ();
		string levelToLoad = string.Empty;
		if (GameData._SavedData.LastCompletedLevelId == 291) {
			levelToLoad = "Cavern_Battle";
			GameData.CrownFight = true;
			GameData.SpecificMonster = GameData.AvailableMonsters [99] [0];
			GameData.SpecificMonster.MaxHp = 1;
			GameData.SpecificMonster.GoldYield = 0;
			GameData.SpecificMonster.XpYield = 0;
			GameData.SpecificMonster.AttackSpeed = 1.5f;
		}
		SetupDialog (GameData.PostDialog,
			levelToLoad, GameData.PostTextures, GameData.PostPositions,
			GameData.PostNames, GameData.PostVoices);
	}

	/// <summary>
	/// Waits a tenth of a second, enables intro input and shows two lines. IntroNextStep's phase 13
	/// branch then handles the ending.
	/// </summary>
	IEnumerator TutorialFailedScene() {
		yield return new WaitForSeconds (0.1f);	
		IntroInputsEnabled = true;

		DisplayDialogWindow ();
		SetupDialog (new List<string> () {
			"(LOL, you couldn't even beat the tutorial monster...)",
			"(The game will now reset to punish you)"
		},
			string.Empty, new List<Texture2D> () {
				GameData.getEvilNaratorTexture (),
				GameData.getEvilNaratorTexture ()
			}, new List<DialogBoxHud.Position> (){
				DialogBoxHud.Position.Right,
				DialogBoxHud.Position.Right
			}, 
			new List<string>(){
				string.Empty, string.Empty
			}, new List<string>(){
				"MORGOTH", "MORGOTH"
			});
	}

	/// <summary>
	/// heroName is passed in because GameData.ResetGame has already run in SetupForTutorial when
	/// this dialog is built.
	/// </summary>
	IEnumerator GameOverScene(string heroName) {
		yield return new WaitForSeconds (0.1f);	
		IntroInputsEnabled = true;

		DisplayDialogWindow ();
		SetupDialog (new List<string> () {
			"Sadly, " + heroName + " and Jazak were never seen again...",
			"(The game will now reset)"
		},
			string.Empty, new List<Texture2D> () {
				GameData.getEvilNaratorTexture (),
				GameData.getEvilNaratorTexture ()
			}, new List<DialogBoxHud.Position> (){
				DialogBoxHud.Position.Right,
				DialogBoxHud.Position.Right
			}, 
			new List<string>(){
				string.Empty, string.Empty
			}, new List<string>(){
				"MORGOTH", "MORGOTH"
			});
	}

	/// <summary>
	/// Waits a second, places the character on the first home route point and shows it, then waits
	/// another second before opening the first line. Intro input is enabled last, after the dialog
	/// exists.
	/// </summary>
	IEnumerator PopCharacterOutsideOfHouse()
	{
		yield return new WaitForSeconds (1f);
		CharacterRenderer.transform.position = HomeToMeetingPoint_Waypoints [0];
		CharacterRenderer.enabled = true;
		yield return new WaitForSeconds (1f);	

		DisplayDialogWindow ();
		SetupDialog (new List<string> () {
			"Ahhhhh.... what a nice day! I'll go for a short walk."
		},
			string.Empty, new List<Texture2D> () {
				GameData.getCharacterTexture
			}, new List<DialogBoxHud.Position> (){
				DialogBoxHud.Position.Left
			}, 
			new List<string> () {
				GameData.CharacterName
			}, new List<string> () {
				"CHARACTER"
			});
		IntroInputsEnabled = true;
	}

	/// <summary>
	/// Places the character on the first ShopToField point, which SetupForTutorial has already
	/// brought into view. It opens a one-line dialog before enabling intro input.
	/// </summary>
	IEnumerator PopCharacterOutsideOfShop()
	{
		yield return new WaitForSeconds (0.3f);
		CharacterRenderer.transform.position = ShopToField_Waypoints [0];

		CharacterRenderer.enabled = true;

		DisplayDialogWindow ();
		SetupDialog (new List<string> () {
			"I should hurry back!"
		},
			string.Empty, new List<Texture2D> () {
				GameData.getCharacterTexture
			}, new List<DialogBoxHud.Position> (){
				DialogBoxHud.Position.Left
			}, 
			new List<string> () {
				GameData.CharacterName
			}, new List<string> () {
				"CHARACTER"
			});
		IntroInputsEnabled = true;
	}

	/// <summary>
	/// Enables intro input, then lays the character at the last ShopToField point, turned 90
	/// degrees about z, and opens its one-line dialog.
	/// </summary>
	IEnumerator PopCharacterAtField()
	{
		yield return new WaitForSeconds (0.1f);
		IntroInputsEnabled = true;

		CharacterRenderer.transform.position = ShopToField_Waypoints [ShopToField_Waypoints.Count - 1];
		//set his head sideways
		CharacterRenderer.transform.Rotate (0f, 0f, 90f);
		CharacterRenderer.enabled = true;

		DisplayDialogWindow ();
		SetupDialog (new List<string> () {
			"... how can it end like this?..."
		},
			string.Empty, new List<Texture2D> () {
				GameData.getCharacterTexture
			}, new List<DialogBoxHud.Position> (){
				DialogBoxHud.Position.Left
			}, 
			new List<string> () {
				GameData.CharacterName
			}, new List<string> () {
				"CHARACTER"
			});
	}

	/// <summary>
	/// Shows the Npc at the start of its meeting route, x = 4, to the right of the meeting point.
	/// </summary>
	IEnumerator PopNpcOutsideOfScreen()
	{
		yield return new WaitForSeconds (1f);
		NpcRenderer.enabled = true;
		NpcRenderer.transform.position = NpcToMeetingPoint_Waypoints[0];
	}

	/// <summary>
	/// Waits delay seconds, then performs exactly one AnimateCharacterAlongWaypoints step with the
	/// same arguments. Continuing the route still depends on the per-frame calls from
	/// AnimateSprites.
	/// </summary>
	IEnumerator AnimateWithDelay(float delay, 
		List<Vector3> waypointList, 
		SpriteRenderer renderer, Animator animator, 
		List<string> dialogWhenDone, 
		bool cameraFollows, bool character, bool jazak,
		List<DialogBoxHud.Position> dialogPositions,
		List<Texture2D> dialogTextures,
		List<string> dialogNames,
		List<string> dialogVoices)
	{
		yield return new WaitForSeconds (delay);	
		AnimateCharacterAlongWaypoints (waypointList, renderer, animator, dialogWhenDone, cameraFollows, character, jazak, dialogPositions, dialogTextures, dialogNames, dialogVoices);
	}

	/// <summary>
	/// Advances one walker by one frame. The character flag is checked first, and each role has its
	/// own indexes and done flag. The first call with index -1 only snaps the walker to point 0 and
	/// enables its animator and renderer. Later calls move toward the next point and, on arrival,
	/// snap exactly onto it, so the next segment starts on the waypoint. At the last point the
	/// animator stops and the done flag is set. For the character, IntroStep is also incremented
	/// and the dialog window opened.
	/// </summary>
	void AnimateCharacterAlongWaypoints(List<Vector3> waypointList, 
		SpriteRenderer renderer, Animator animator, 
		List<string> dialogWhenDone, 
		bool cameraFollows, bool character, bool npc,
		List<DialogBoxHud.Position> dialogPositions,
		List<Texture2D> dialogTextures,
		List<string> dialogNames,
		List<string> dialogVoices)
	{
		if (character) {
			if (currentCharacterWaypoint < 0) {
				isCharacterDoneMoving = false;
				currentCharacterWaypoint = 0;
				nextCharacterWaypoint = currentCharacterWaypoint + 1;
				animator.enabled = true;
				renderer.enabled = true;
				renderer.transform.position = waypointList [0];
			} else if (!isCharacterDoneMoving) {
				MoveCharacterTo (renderer, animator, waypointList [nextCharacterWaypoint], cameraFollows, character, npc);
				if (HasReachedNextWaypoint(renderer, waypointList, character, npc))
				{
					renderer.transform.position = waypointList [nextCharacterWaypoint];
					//more waypoints
					if (waypointList.Count > nextCharacterWaypoint + 1) {
						// Example: HomeToMeetingPoint has 4 points. After arriving at index 3, a
						// Count of 4 is not greater than 4, so the route ends.
						nextCharacterWaypoint++;
					} else {//done
						animator.enabled = false;
						isCharacterDoneMoving = true;
						// This increment moves the intro from an odd step back to an even one, for
						// example from 1 to 2 after HouseToMeeting. The dialog box opens even when
						// dialogWhenDone is null; only its contents are skipped.
						GameData.IntroStep += 1;
						//automatically move to next dialog, or to next animation
						DisplayDialogWindow ();
						if (dialogWhenDone != null) {
							SetupDialog (dialogWhenDone, 
								string.Empty, dialogTextures, dialogPositions, dialogNames, dialogVoices);
						}
					}
				}
			}
		}
		else if (npc)
		{
			// The Npc branch neither opens a dialog nor changes IntroStep. At the last point it
			// only stops the animator and marks the Npc done.
			if (currentNpcWaypoint < 0) {
				isNpcDoneMoving = false;
				currentNpcWaypoint = 0;
				nextNpcWaypoint = currentNpcWaypoint + 1;
				animator.enabled = true;
				renderer.enabled = true;
				renderer.transform.position = waypointList [0];
			} else if (!isNpcDoneMoving) {
				MoveCharacterTo (renderer, animator, waypointList [nextNpcWaypoint], cameraFollows, character, npc);
				if (HasReachedNextWaypoint(renderer, waypointList, character, npc))
				{
					renderer.transform.position = waypointList [nextNpcWaypoint];
					//more waypoints
					if (waypointList.Count > nextNpcWaypoint + 1) {
						// Same end check as the character: past the last index the route is
						// finished.
						nextNpcWaypoint++;
					} else {//done
						animator.enabled = false;
						isNpcDoneMoving = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the chosen walker's four direction flags, then sets them from the sign of each axis
	/// difference to the target and plays the matching animator state. A vertical difference plays
	/// its state after the horizontal one, so up or down wins when both differ. The walker then
	/// moves at most Time.deltaTime * AnimationSpeed toward the target.
	/// </summary>
	void MoveCharacterTo(SpriteRenderer renderer, Animator animator, Vector3 to, bool cameraFollow, bool character, bool jazak){

		//clear movement
		if (character) {
			isCharacterMovingLeft = false;
			isCharacterMovingRight = false;
			isCharacterMovingUp = false;
			isCharacterMovingDown = false;
		}
		else if (jazak) {
			isNpcMovingLeft = false;
			isNpcMovingRight = false;
			isNpcMovingUp = false;
			isNpcMovingDown = false;
		}

		//move in relevant direction
		if (to.x > renderer.transform.position.x) {
			if (character) {
				isCharacterMovingRight = true;
			}
			else if (jazak) {
				isNpcMovingRight = true;
			}
			animator.Play ("PlayerMoveRight");
		} else if (to.x < renderer.transform.position.x) {
			if (character) {
				isCharacterMovingLeft = true;
			}
			else if (jazak) {
				isNpcMovingLeft = true;
			}
			animator.Play ("PlayerMoveLeft");
		}

		if (to.y < renderer.transform.position.y) {
			if (character) {
				isCharacterMovingDown = true;
			}
			else if (jazak) {
				isNpcMovingDown = true;
			}
			animator.Play ("PlayerMoveDown");
		} else if (to.y > renderer.transform.position.y) {
			if (character) {
				isCharacterMovingUp = true;
			}
			else if (jazak) {
				isNpcMovingUp = true;
			}
			animator.Play ("PlayerMoveUp");
		}

		//actually move the character
		renderer.transform.position = Vector3.MoveTowards (renderer.transform.position, to, Time.deltaTime * AnimationSpeed);

		//move camera with player
		if (renderer.transform.position.y <= 0 && cameraFollow) {
			// With cameraFollow, the camera's y tracks the walker only while the walker is at or
			// below y = 0, so this method never moves the camera above y = 0. For example,
			// HomeToMeetingPoint stays at y 0.6 or above and never moves the camera.
			mainCamera.transform.position = new Vector3 (mainCamera.transform.position.x, renderer.transform.position.y, mainCamera.transform.position.z);
		}
	}

	/// <summary>
	/// Arrival is judged only on the axes whose flag MoveCharacterTo set this frame; for example,
	/// moving left means x has reached or passed the target x. Going from (-0.5, 1.75) to (0.55,
	/// 1.75), only the right flag is set, so the walker arrives once x &gt;= 0.55, and the caller
	/// then snaps it onto the point. Returns false when no flag is set.
	/// </summary>
	bool HasReachedNextWaypoint(SpriteRenderer renderer, List<Vector3> currentAnimationWaypoints, bool character, bool jazak){
		if (character) {
			if (isCharacterMovingLeft) {
				if (renderer.transform.position.x <= currentAnimationWaypoints [nextCharacterWaypoint].x) {
					return true;
				}
			}
			if (isCharacterMovingRight) {
				if (renderer.transform.position.x >= currentAnimationWaypoints [nextCharacterWaypoint].x) {
					return true;
				}
			}
			if (isCharacterMovingUp) {
				if (renderer.transform.position.y >= currentAnimationWaypoints [nextCharacterWaypoint].y) {
					return true;
				}
			}
			if (isCharacterMovingDown) {
				if (renderer.transform.position.y <= currentAnimationWaypoints [nextCharacterWaypoint].y) {
					return true;
				}
			}
		}
		else if (jazak) {
			if (isNpcMovingLeft) {
				if (renderer.transform.position.x <= currentAnimationWaypoints [nextNpcWaypoint].x) {
					return true;
				}
			}
			if (isNpcMovingRight) {
				if (renderer.transform.position.x >= currentAnimationWaypoints [nextNpcWaypoint].x) {
					return true;
				}
			}
			if (isNpcMovingUp) {
				if (renderer.transform.position.y >= currentAnimationWaypoints [nextNpcWaypoint].y) {
					return true;
				}
			}
			if (isNpcMovingDown) {
				if (renderer.transform.position.y <= currentAnimationWaypoints [nextNpcWaypoint].y) {
					return true;
				}
			}
		}
		return false;
	}

	public void HideDialogWindow(){
		displayDialog = false;
	}

	/// <summary>
	/// Restores regular input to the value DisplayPopUp saved in GameData and hides both buttons,
	/// so OnGUI's popup branch, which also checks the button flags, stops drawing. It also brings
	/// back the navigation buttons and unblocks Escape.
	/// </summary>
	public void HidePopup(){
		displayPopup = false;
		popupText = string.Empty;
		popupTitle = string.Empty;
		RegularInputsEnabled = GameData.RegularInputsValueBeforePopup;
		showNoButton = false;
		showYesButton = false;
		showRefreshAndNavigationButtons = true;
		blockEscape = false;
	}

	/// <summary>
	/// Saves the current regular-input flag to GameData before switching it off, so each call must
	/// be paired with HidePopup. Showing a second popup without hiding the first would save false
	/// and leave input off after closing; this is why the yes path calls HidePopup first.
	/// </summary>
	public void DisplayPopUp(string title, string text, bool yesButton, bool noButton){
		displayPopup = true;
		popupText = text;
		popupTitle = title;
		GameData.RegularInputsValueBeforePopup = RegularInputsEnabled;
		RegularInputsEnabled = false;
		blockEscape = true;
		showYesButton = yesButton;
		showNoButton = noButton;
		showRefreshAndNavigationButtons = false;
	}

	/// <summary>
	/// Each style's font size scales with Screen.width when it is created. With integer division, a
	/// width of 1080 gives 60 for dialog and popup text, 54 and 36 for the name tags, 90 for popup
	/// titles and 77 for the skip button. All of them load the "BetterPixels" font from Resources.
	/// </summary>
	void PrepareGuiStyles(){
		if (dialogTextStyle == null) {
			dialogTextStyle = new GUIStyle ();
			dialogTextStyle.fontSize = Screen.width / 18;
			dialogTextStyle.normal.textColor = Color.white;
			dialogTextStyle.wordWrap = true;
			dialogTextStyle.font = (Font)Resources.Load ("BetterPixels");
		}

		if (nameTagTextStyle == null) {
			nameTagTextStyle = new GUIStyle ();
			nameTagTextStyle.fontSize = Screen.width / 20;
			nameTagTextStyle.normal.textColor = Color.white;
			nameTagTextStyle.wordWrap = false;
			nameTagTextStyle.font = (Font)Resources.Load ("BetterPixels");
			nameTagTextStyle.alignment = TextAnchor.UpperCenter;
		}

		if (nameTagTextStyleSmall == null) {
			nameTagTextStyleSmall = new GUIStyle ();
			nameTagTextStyleSmall.fontSize = Screen.width / 30;
			nameTagTextStyleSmall.normal.textColor = Color.white;
			nameTagTextStyleSmall.wordWrap = false;
			nameTagTextStyleSmall.font = (Font)Resources.Load ("BetterPixels");
			nameTagTextStyleSmall.alignment = TextAnchor.UpperCenter;
		}

		if (popupTextStyle == null) {
			popupTextStyle = new GUIStyle ();
			popupTextStyle.fontSize = Screen.width / 18;
			popupTextStyle.normal.textColor = Color.white;
			popupTextStyle.wordWrap = true;
			popupTextStyle.font = (Font)Resources.Load ("BetterPixels");
		}

		if (popupTitleStyle == null) {
			popupTitleStyle = new GUIStyle ();
			popupTitleStyle.fontSize = Screen.width / 12;
			popupTitleStyle.normal.textColor = Color.white;
			popupTitleStyle.wordWrap = true;
			popupTitleStyle.font = (Font)Resources.Load ("BetterPixels");
			popupTitleStyle.alignment = TextAnchor.UpperCenter;
		}

		if (skipTutorialStyle == null) {
			skipTutorialStyle = new GUIStyle ();
			skipTutorialStyle.fontSize = Screen.width / 14;
			skipTutorialStyle.normal.textColor = Color.white;
			skipTutorialStyle.wordWrap = true;
			skipTutorialStyle.font = (Font)Resources.Load ("BetterPixels");
			skipTutorialStyle.alignment = TextAnchor.MiddleCenter;
			skipTutorialStyle.normal.background = (Texture2D)skipTutorialButtonTexture;
		}
	}

	/// <summary>
	/// Immediate-mode GUI, rebuilt on every GUI event. It draws the dialog box, then either the
	/// skip button or the popup, never both because the popup is the else of displaySkip. The map
	/// buttons come last and only appear outside the intro.
	/// </summary>
	void OnGUI () {
		PrepareGuiStyles ();

		// padding is a tenth of the screen width and also serves as the button size, for example
		// 108 pixels on a 1080-wide screen.
		int padding = (int)(Screen.width * 0.1f);

		if (displayDialog) { 
			// The dialog box covers the bottom fifth of the screen; on 1080x1920 it starts at y =
			// 1536 and is 384 high. The portrait icon is a square a tenth of the screen height, on
			// the side given by DialogBoxHud.CurrentTextPosition. The text fills the rest of the
			// box, and the name tag sits under the icon.
			Rect dialogRect = new Rect (0, Screen.height * 0.8f, Screen.width, Screen.height * 0.2f);
			GUI.DrawTexture (dialogRect, dialogTexture);
			if (DialogBoxHud.CurrentTextureToDisplay != null) {
				if (DialogBoxHud.CurrentTextPosition == DialogBoxHud.Position.Left) {
					Rect IconRect = new Rect (Screen.height * 0.03f, Screen.height * 0.84f, Screen.height * 0.1f, Screen.height * 0.1f);
					GUI.DrawTexture (IconRect, DialogBoxHud.CurrentTextureToDisplay);
				} else {
					Rect IconRect = new Rect (Screen.width - Screen.height * 0.133f, Screen.height * 0.84f, Screen.height * 0.1f, Screen.height * 0.1f);
					GUI.DrawTexture (IconRect, DialogBoxHud.CurrentTextureToDisplay);
				}
			}
			if (DialogBoxHud.CurrentTextPosition == DialogBoxHud.Position.Left) {
				Rect dialogText = new Rect (Screen.width * 0.25f, Screen.height * 0.83f, Screen.width * 0.7f, Screen.height * 0.15f);
				Rect nameText = new Rect (Screen.width * 0.05f, Screen.height * 0.95f, Screen.width * 0.19f, Screen.height * 0.03f);
				Rect elipsisText = new Rect (Screen.width * 0.9f, Screen.height * 0.95f, Screen.width * 0.1f, Screen.height * 0.1f);
				GUI.Label (dialogText, DialogBoxHud.CurrentTextToDisplay, dialogTextStyle);
				// A name tag with a line break, or longer than 10 characters, uses the smaller
				// style to fit the 19%-wide label. A two-line tag is also raised slightly.
				if (DialogBoxHud.CurrentNameTagToDisplay.Contains ("\n")) {
					nameText = new Rect (Screen.width * 0.05f, Screen.height * 0.945f, Screen.width * 0.19f, Screen.height * 0.03f);
					GUI.Label (nameText, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
				}else if (DialogBoxHud.CurrentNameTagToDisplay.Length > 10) {
					GUI.Label (nameText, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
				} else {
					GUI.Label (nameText, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyle);
				}
				GUI.Label (elipsisText, DialogBoxHud.CurrentElipsisTextToDisplay, dialogTextStyle);
			} else if (DialogBoxHud.CurrentTextPosition == DialogBoxHud.Position.Right) {
				Rect dialogText = new Rect (Screen.width * 0.07f, Screen.height * 0.83f, Screen.width * 0.7f, Screen.height * 0.15f);
				Rect nameText = new Rect (Screen.width * 0.75f, Screen.height * 0.95f, Screen.width * 0.21f, Screen.height * 0.03f);
				Rect elipsisText = new Rect (Screen.width * 0.07f, Screen.height * 0.95f, Screen.width * 0.1f, Screen.height * 0.1f);
				GUI.Label (dialogText, DialogBoxHud.CurrentTextToDisplay, dialogTextStyle);
				if (DialogBoxHud.CurrentNameTagToDisplay.Contains ("\n")) {
					nameText = new Rect (Screen.width * 0.75f, Screen.height * 0.945f, Screen.width * 0.21f, Screen.height * 0.03f);
					GUI.Label (nameText, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
				}else if (DialogBoxHud.CurrentNameTagToDisplay.Length > 10) {
					GUI.Label (nameText, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
				} else {
					GUI.Label (nameText, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyle);
				}
				GUI.Label (elipsisText, DialogBoxHud.CurrentElipsisTextToDisplay, dialogTextStyle);
			}
		}

		// Shown only from intro phase 1. After 3 seconds the alpha grows to about 0.5 at most, and
		// after 10 seconds it fades back to 0. The button exists only while alpha is above 0, so
		// it can be pressed only between those times.
		if (displaySkip) {
			Rect skipTutorialButton = new Rect (Screen.width / 4, (Screen.height / 5.5f), Screen.width / 2, (Screen.height / 15));
			if (elapsedSeconds >= 10) {
				if (skipButtonAlpha > 0) {
					skipButtonAlpha -= Time.deltaTime / FadeTimeForSkip;
				}
			}else if (elapsedSeconds >= 3 && skipButtonAlpha < 0.5) {
				skipButtonAlpha += Time.deltaTime / FadeTimeForSkip;
			}
			if (skipButtonAlpha > 0) {
				GUI.color = new Color (1f, 1f, 1f, skipButtonAlpha);
				// Skipping refills HP and stamps LastSync. It replaces the inventory with one
				// battle item and equips a weapon, both fetched by id. RefreshData then zeroes the
				// intro counters, saves and reloads this scene when step tracking is off; with
				// tracking on, it requests a background step sync instead.
				if (GUI.Button (skipTutorialButton, "SKIP INTRO", skipTutorialStyle )) {
					//reset data
					GameData._SavedData.CurrentHP = GameData.MaxHp;
					GameData._SavedData.LastSync = System.DateTime.UtcNow;
					GameData.IntroSkipped = true;
					BattleItem basic = (BattleItem)DataAccess.GetSpecificItem (ItemCategory.BattleItems, 4001);
					Weapon weapon = (Weapon)DataAccess.GetSpecificItem (ItemCategory.Weapons, 7001);
					GameData.CharacterInventory.Clear ();
					GameData.EquippedWeapon = weapon;
					GameData.CharacterInventory.Add (basic, 1);
					StartCoroutine (RefreshData (true));
				}
				GUI.color = new Color (1f, 1f, 1f, 1f);
			}
		} else if (displayPopup || showNoButton || showYesButton) {
			int width = (int)(Screen.width * 0.8f);
			int height = Screen.height / 2;
			int btnWidth = (int)(width * 0.85f);
			int btnHeight = (int)(height * 0.6f);
			Rect popupRect = new Rect ((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
			Rect popupTextRect = new Rect ((Screen.width - btnWidth) / 2, (Screen.height - height) / 2 + Screen.height * 0.025f, btnWidth, Screen.height * 0.05f);
			Rect popupTitleRect = new Rect ((Screen.width - btnWidth) / 2, (Screen.height - height) / 2 + Screen.height * 0.11f, btnWidth, btnHeight);
			Rect noButton = new Rect (popupRect.left + padding, popupRect.bottom - padding * 2, padding, padding);
			Rect yesButton = new Rect (popupRect.right - padding * 2, popupRect.bottom - padding * 2, padding, padding);

			// Any title containing "Heal" gets the red background.
			if(popupTitle.Contains("Heal")){
				GUI.DrawTexture (popupRect, popUpTextureRed);
			}else{
				GUI.DrawTexture (popupRect, popUpTexture);
			}
			GUI.Label (popupTextRect, popupTitle, popupTitleStyle);
			GUI.Label (popupTitleRect, popupText, popupTextStyle);
			if (showNoButton) {
				GUI.color = new Color (1f, 1f, 1f, 1f);
				GUI.DrawTexture (noButton, btnTexture_No);
				// Each button is drawn as a texture at full opacity, with an invisible GUI.Button
				// (alpha 0) over the same rect to take the click. GUI.color is set back to opaque
				// afterwards so later drawing stays visible.
				GUI.color = new Color (1f, 1f, 1f, 0f);
				if (GUI.Button (noButton, string.Empty)) {
					// No clears every pending post-fight flag in GameData and empties the
					// multi-battle list. It also tells the sync side to abort and treat its next
					// operation as background, then closes the popup.
					SfxPlayer.Instance.PlayNoBeep();
					if (justLeveledupOrDied) {
						justLeveledupOrDied = false;
						PlayBGM ();
					}
					GameData.DisplayPassOutScreen = false;
					GameData.DisplayLevelupScreen = false;
					GameData.LoadFightOnYes = false;
					GameData.WonLastFight = false;
					GameData.hasPost = false;
					GameData.ShouldLose = false;
					GameData.MultiBattle = false;
					GameData.MultiBattleMonsters = new List<Monster>();

					GameData.AbortSync = true;
					sync.poppedup = false;
					sync.currentOperationIsBackground = true;

					HidePopup ();
				}
				GUI.color = new Color (1f, 1f, 1f, 1f);
			}
			if (showYesButton) {
				GUI.color = new Color (1f, 1f, 1f, 1f);
				GUI.DrawTexture (yesButton, btnTexture_Yes);
				GUI.color = new Color (1f, 1f, 1f, 0f);
				if (GUI.Button (yesButton, string.Empty)) {
					SfxPlayer.Instance.PlayYesBeep();
					if (justLeveledupOrDied) {
						justLeveledupOrDied = false;
						PlayBGM ();
					}
					// The popup is hidden before the fight checks, so any follow-up popup or
					// dialog starts from restored input. Without LoadFightOnYes, yes only closes
					// the popup.
					HidePopup ();
					if (GameData.LoadFightOnYes) {
						GameData.LoadFightOnYes = false;
						// With too few steps, the pending fight is dropped and a "Need More Steps"
						// popup names the required count; if StepsForNextBattle returns 40 for the
						// encounter level, it says "requires: 40".
						if (GameData._SavedData.CurrentSteps < GameData.StepsForNextBattle (GameData.CurrentEncounterLevel)) {
							GameData.DisplayPassOutScreen = false;
							GameData.DisplayLevelupScreen = false;
							GameData.LoadFightOnYes = false;
							GameData.WonLastFight = false;
							GameData.hasPost = false;
							GameData.ShouldLose = false;
							GameData.MultiBattle = false;
							GameData.MultiBattleMonsters = new List<Monster>();
							HidePopup ();
							DisplayPopUp ("Need More Steps", 
								"You do not have enough steps to perform this action (requires: " + GameData.StepsForNextBattle (GameData.CurrentEncounterLevel) + ")." +
								" Try going for a short walk, then refreshing the data using the \"wifi\" button in the lower left.", 
								true, false);
						} else if (GameData.LastGameLevelClicked.hasPre && !GameData.PretextsAlreadyDisplayed.Contains(GameData.LastGameLevelClicked.name)) {
							// A level's pre-dialog is shown once per name stored in
							// PretextsAlreadyDisplayed. Its steps are deducted later, when
							// IntroNextStep ends that dialog.
							GameData.PretextsAlreadyDisplayed.Add (GameData.LastGameLevelClicked.name);
							HidePopup();
							showRefreshAndNavigationButtons = false;
							StartCoroutine (PreBattleDialog ());
						} else {
							//subtract steps
							GameData._SavedData.CurrentSteps -= GameData.StepsForNextBattle (GameData.CurrentEncounterLevel);
							// Background choice matches IntroNextStep's pre-battle branch, except
							// that a missing table is loaded for the clicked level's own LevelID.
							if (GameData.LastGameLevelClicked.BattleBackground == null) {
								if (!GameData.BattleBackgrounds.ContainsKey (GameData.LastGameLevelClicked.transform.parent.name.ToLower ())) {
									GameData.LoadCurrentBattleBackgrounds (GameData.LastGameLevelClicked.LevelID);
								}
								if (GameData.BattleBackgrounds.ContainsKey (GameData.LastGameLevelClicked.transform.parent.name.ToLower ())) {
									List<Sprite> backgrounds = GameData.BattleBackgrounds [GameData.LastGameLevelClicked.transform.parent.name.ToLower ()];
									if (backgrounds.Count > 0) {
										GameData.BattleBackground = GameData.BattleBackgrounds [GameData.LastGameLevelClicked.transform.parent.name.ToLower ()] [GameData.RNG.Next (backgrounds.Count)];
									}
								}
							} else {
								GameData.BattleBackground = GameData.LastGameLevelClicked.BattleBackground;
							}
							SceneManager.LoadScene("Cavern_Battle");
						}
					}  
				}
				GUI.color = new Color (1f, 1f, 1f, 1f);
			}
		}


		// Shown only outside the intro and while no popup or post-battle dialog has hidden them.
		// With step tracking on, refresh takes the first slot and navigation the second; with
		// tracking off, navigation moves into the first slot.
		if (showRefreshAndNavigationButtons && GameData.IntroPhase <= 0) {
			Rect refreshButton = new Rect (padding * 0.25f, Screen.height - padding * 1.25f, padding, padding);
			Rect navButton = new Rect (padding * 1.5f, Screen.height - padding * 1.25f, padding, padding);
			if (GameData.StepSetting > (int)GameData.StepSettingEnum.None) {
				GUI.color = new Color (1f, 1f, 1f, 1f);
				GUI.DrawTexture (refreshButton, btnTexture_Refresh);
				if (GUI.Button (refreshButton, string.Empty)) {
					StartCoroutine (RefreshData ());
				}
				GUI.color = new Color (1f, 1f, 1f, 1f);

				Camera cam = GameObject.Find ("Main Camera").GetComponent<Camera> ();
				// A camera y of exactly 0 counts as the top, so the button jumps to
				// GameData._SavedData.MaxY; any other height jumps back to 0. Each jump resets the
				// map's ScreenScroller and picks the area music for the new height.
				if (cam.transform.position.y == 0) {
					GUI.DrawTexture (navButton, btnTexture_NavDown);
					if (GUI.Button (navButton, string.Empty) && GameData.IntroPhase <= 0 && blockEscape == false) {
						//scroll down
						cam.transform.position = new Vector3 (cam.transform.position.x, GameData._SavedData.MaxY, cam.transform.position.z);
						GameObject.Find ("map_part1").GetComponent<ScreenScroller> ().Reset ();
						PlayBGM ();
					}
				} else {
					GUI.DrawTexture (navButton, btnTexture_NavUp);
					if (GUI.Button (navButton, string.Empty) && GameData.IntroPhase <= 0 && blockEscape == false) {
						//scroll up
						cam.transform.position = new Vector3 (cam.transform.position.x, 0, cam.transform.position.z);
						GameObject.Find ("map_part1").GetComponent<ScreenScroller> ().Reset ();
						PlayBGM ();
					}
				}
			} else {
				GUI.color = new Color (1f, 1f, 1f, 1f);

				Camera cam = GameObject.Find ("Main Camera").GetComponent<Camera> ();
				if (cam.transform.position.y == 0) {
					GUI.DrawTexture (refreshButton, btnTexture_NavDown);
					if (GUI.Button (refreshButton, string.Empty) && GameData.IntroPhase <= 0 && blockEscape == false) {
						//scroll down
						cam.transform.position = new Vector3 (cam.transform.position.x, GameData._SavedData.MaxY, cam.transform.position.z);
						GameObject.Find ("map_part1").GetComponent<ScreenScroller> ().Reset ();
						PlayBGM ();
					}
				} else {
					GUI.DrawTexture (refreshButton, btnTexture_NavUp);
					if (GUI.Button (refreshButton, string.Empty) && GameData.IntroPhase <= 0 && blockEscape == false) {
						//scroll up
						cam.transform.position = new Vector3 (cam.transform.position.x, 0, cam.transform.position.z);
						GameObject.Find ("map_part1").GetComponent<ScreenScroller> ().Reset ();
						PlayBGM ();
					}
				}
			}
		}
	}

	/// <summary>
	/// With step tracking on, it asks the sync component for multi-day steps, passing background
	/// through, refreshes the HUD, and clears pending post-fight flags. With tracking off, it only
	/// acts when the intro was skipped: it zeroes the intro counters, saves, and reloads the map.
	/// </summary>
	public IEnumerator RefreshData(bool background = false){
		if (GameData.StepSetting > (int)GameData.StepSettingEnum.None) {
			yield return new WaitForSeconds (0f);
			GameObject.Find ("AndroidGoogleIntegration").GetComponent<sync> ().GetMultidaySteps (background, false);
			GameObject.Find ("Hud").GetComponent<HudLogic>().RefreshAll();
			GameData.DisplayPassOutScreen = false;
			GameData.DisplayLevelupScreen = false;
			GameData.LoadFightOnYes = false;
			GameData.WonLastFight = false;
			GameData.hasPost = false;
			GameData.ShouldLose = false;
			GameData.MultiBattle = false;
			GameData.MultiBattleMonsters = new List<Monster>();
		}else if (GameData.IntroSkipped) {
			GameData.IntroPhase = 0;
			GameData.IntroStep = 0;
			GameData.IntroSkipped = false;
			SaveDataManager.Instance.Save ();
			SceneManager.LoadScene ("CityMapScene");
		}
	}


	public void DisplayDialogWindow(){
		displayDialog = true;
	}

	/// <summary>
	/// Replaces the DialogBoxHud's five entry lists and fills them index by index up to text.Count.
	/// Every other list therefore needs at least that many entries, or indexing throws
	/// ArgumentOutOfRangeException; an empty text list leaves all five lists empty. The screen name
	/// is stored on the dialog, and Initialize runs last so it sees the complete lists.
	/// </summary>
	public void SetupDialog(List<string> text, string ScreenToLoadAfterMessage, 
		List<Texture2D> textures, List<DialogBoxHud.Position> DialogPositions,
		List<string> DialogNames, List<string> DialogVoices)
	{
		dialog.entryPosition = new List<DialogBoxHud.Position>();
		dialog.entryTextures = new List<Texture2D>();
		dialog.entrytext = new List<string>();
		dialog.entryNames = new List<string>();
		dialog.entryVoices = new List<string> ();

		for (int count = 0; count < text.Count; count++) {
			dialog.entryPosition.Add(DialogPositions[count]);
			dialog.entryTextures.Add(textures[count]);
			dialog.entryNames.Add(DialogNames[count]);
			dialog.entrytext.Add(text[count]);
			dialog.entryVoices.Add (DialogVoices[count]);
		}
		dialog.ScreenToLoadWhenDone = ScreenToLoadAfterMessage;

		// Set up the first dialog
		dialog.Initialize();
	}

	/// <summary>
	/// A game over, intro phases 1, 5 and 13, and normal play (phase 0) each pick a track. Any
	/// other phase, including a negative one, leaves the current music unchanged.
	/// </summary>
	public void PlayBGM()
	{
		if (GameData.isGameOver || isgameover) {
			MusicPlayer.Instance.PlayTrack ("Sound/E_Lose", true);
		}
		//game intro
		else if (GameData.IntroPhase == 1) {
			MusicPlayer.Instance.PlayTrack ("Sound/0_Intro", true);
		}
		//game intro with tut fail
		else if (GameData.IntroPhase == 5) {
			MusicPlayer.Instance.PlayTrack ("Sound/E_Lose", true);
		}
		else if (GameData.IntroPhase == 13) {
			MusicPlayer.Instance.PlayTrack ("Sound/E_Lose", true);
		}
		else if(GameData.IntroPhase == 0){
			MusicPlayer.Instance.PlayTrack (GetResourceForCameraPosition (), true);
		}
	}

	string GetResourceForCameraPosition(){
		// Thresholds are tested from the deepest up, and the first match wins. At camera y = -70,
		// -82.3 does not match, and the -63 band needs LastCompletedLevelId of at least 138; with
		// fewer levels completed it falls through to the Keep track. Anything above -3 gets the
		// intro track.
		if (Camera.main.transform.position.y <= -130.5) {
			return "Sound/9_Lair";
		}else if (Camera.main.transform.position.y <= -106f) {
			return "Sound/8_Volcano";
		}else if (Camera.main.transform.position.y <= -82.3) {
			return "Sound/7_Desert";
		}else if (Camera.main.transform.position.y <= -63f && GameData._SavedData.LastCompletedLevelId >= 138) {
			return "Sound/6_Glacier";
		}else if (Camera.main.transform.position.y <= -50.8) {
			return "Sound/5_Keep";
		}else if (Camera.main.transform.position.y <= -41.6) {
			return "Sound/4_Mines";
		}else if (Camera.main.transform.position.y <= -31.6) {
			return "Sound/3_Caverns";
		}else if (Camera.main.transform.position.y <= -16) {
			return "Sound/2_woods";
		}else if (Camera.main.transform.position.y <= -3) {
			return "Sound/1_Plains";
		}

		return "Sound/0_Intro";
	}

	/// <summary>
	/// Both jingle methods set justLeveledupOrDied, so the popup's next button press returns to the
	/// area music through PlayBGM.
	/// </summary>
	void PlayLevelUp()
	{
		justLeveledupOrDied = true;
		MusicPlayer.Instance.PlayTrack ("Sound/F_Levelup", true);
	}

	void PlayPassedOut()
	{
		justLeveledupOrDied = true;
		MusicPlayer.Instance.PlayTrack ("Sound/E_Lose", true);
	}

	// Use this for initialization
	void Start () {
		// Registers this screen with the sync component first. Then the order matters: styles,
		// scene lookups, hiding dialog and popup, and only then SetupForTutorial, which needs the
		// objects found by LoadComponents and sets input flags after HidePopup has restored them.
		GameObject.Find ("AndroidGoogleIntegration").GetComponent<sync> ().CityMapScreen = this;
		PrepareGuiStyles ();
		LoadComponents ();
		HideDialogWindow ();
		HidePopup ();

		SetupForTutorial ();

		// After the intro setup, only one of these runs: a post-battle dialog for a won fight that
		// has one (clearing the fight flags and the clicked level first), a level-up popup, a
		// pass-out popup, or just the area music.
		if (GameData.WonLastFight && GameData.hasPost && GameData.CurrentEncounterId > 0) {
			PlayBGM ();
			GameData.WonLastFight = false;
			GameData.ShouldLose = false;
			GameData.MultiBattleMonsters = new List<Monster>();
			GameData.MultiBattle = false;
			GameData.LastGameLevelClicked = null;
			GameData.hasPost = false;
			showRefreshAndNavigationButtons = false;
			StartCoroutine (PostBattleDialog ());
		} else if (GameData.DisplayLevelupScreen && !GameData.CrownFight) {
			PlayLevelUp ();
			GameData.DisplayLevelupScreen = false;

			int oldHp = GameData.CalculateMaxHpForLevel (GameData._SavedData.CurrentLevel - 1);
			int oldAtk = GameData.CalculateBaseAttackForLevel (GameData._SavedData.CurrentLevel - 1);
			int oldDef = GameData.CalculateBaseDefenseForLevel (GameData._SavedData.CurrentLevel - 1);
			int oldMaxSteps = GameData.CalculateMaxStepsForLevel (GameData._SavedData.CurrentLevel - 1);

			string displayText = "Congratulations! You should check the store for new equipment. Stats boosted:" +
			                     "\n  -HP: +" + (GameData.MaxHp - oldHp) +
			                     "\n  -ATK: +" + (GameData.CalculateBaseAttackForLevel (GameData._SavedData.CurrentLevel) - oldAtk) +
			                     "\n  -DEF: +" + (GameData.CalculateBaseDefenseForLevel (GameData._SavedData.CurrentLevel) - oldDef);
			if (GameData.StepSetting > (int)GameData.StepSettingEnum.None) {
				displayText += "\n  -Step Capacity: +" + (GameData.MaxSteps - oldMaxSteps);
			}

			DisplayPopUp ("Level Up", displayText, true, false);
		} else if (GameData.DisplayPassOutScreen) {
			// The pass-out popup has only a yes button, which clears justLeveledupOrDied and
			// restores the area music.
			PlayPassedOut ();
			GameData.DisplayPassOutScreen = false;

			DisplayPopUp ("Passed Out", "On no! You passed out...  You managed to survive, but the enemy ran off with 10% of your gold. " +
				" Go heal up and be careful next time.  If you are having too much difficulty, you can train at the arena in town.", true, false);
		} else {
			PlayBGM ();
		}

		// timeOfLoad is taken at the end of Start, so elapsedSeconds counts from when the scene
		// finished its setup.
		timeOfLoad = DateTime.Now;
	}

	// Update is called once per frame
	void Update () {

		//get skip button timer update
		if (elapsedSeconds <= 15) {
			// Stored as whole seconds. Once it reaches 16 the check fails and the value stops
			// changing; the skip button only needs times up to 10.
			elapsedSeconds = (int)DateTime.Now.Subtract (timeOfLoad).TotalSeconds;
		}

		//escape hatch
		if (Input.GetKeyUp (KeyCode.Escape) && GameData.IntroPhase <= 0 && blockEscape == false) {
			// Escape toggles between the top of the map and GameData._SavedData.MaxY like the
			// navigation button. It works only outside the intro and while Escape is not blocked,
			// and it resets the ScreenScroller before moving the camera.
			Camera cam = GameObject.Find ("Main Camera").GetComponent<Camera> ();
			GameObject.Find ("map_part1").GetComponent<ScreenScroller> ().Reset ();
			if (cam.transform.position.y == 0) {
				//scroll down
				cam.transform.position = new Vector3 (cam.transform.position.x, GameData._SavedData.MaxY, cam.transform.position.z);
			} else {
				//scroll up
				cam.transform.position = new Vector3 (cam.transform.position.x, 0, cam.transform.position.z);
			}
			PlayBGM ();
		}
		//animation
		AnimateSprites();
	}
}
