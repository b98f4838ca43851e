/*
 * Plays a scripted ending: the character walks waypoint paths, takes a crown that then rides along
 * with it, makes figures flicker away and sets a town alight before the city map scene loads.
 * EndingPhase sequences it: DialogAction handles even phases by stepping the dialog and, once it
 * is done, starting the next walk or coroutine, while odd phases ignore input until a walk or
 * coroutine increments the phase. Update dispatches on animationPlaying to a Move method that
 * feeds its path and closing dialog to AnimateCharacterAlongWaypoints each frame, and OnGUI draws
 * the dialog box while displayDialog is set.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class BadEnding : MonoBehaviour {
	/// <summary>
	/// Selects which Move method AnimateSprites calls each frame; None, and BlinkingAtCrown which
	/// has no case there, leave the character still.
	/// </summary>
	public enum AnimationToPlay {None, StartToCrown, BlinkingAtCrown, CrownToDraphylia, DraphyliaToMorgoth, MorgothToLairExit, LairToJazak, MoveAtVolcano, MoveToTown, RunIntoDistance};
	private DialogBoxHud dialog;
	private Camera mainCamera;
	/// <summary>
	/// Set by DialogAction and the coroutines to start a walk, and reset to None by
	/// AnimateCharacterAlongWaypoints when the last waypoint is reached, so Update stops driving
	/// movement.
	/// </summary>
	private AnimationToPlay animationPlaying = AnimationToPlay.None;
	private SpriteRenderer MorgothRenderer;
	private SpriteRenderer CrownRenderer;
	private SpriteRenderer SwordRenderer;
	private SpriteRenderer PendantRenderer;
	private SpriteRenderer DraphyliaRenderer;
	private SpriteRenderer JazakRenderer;
	private SpriteRenderer CharacterRenderer;
	private Animator CharacterAnimator;
	private DateTime TimeOfAnimationStart = DateTime.MinValue;
	/// <summary>
	/// Movement speed in world units per second for MoveTowards; each Move method sets it every
	/// frame, 2 for the opening and final runs and 1 otherwise.
	/// </summary>
	private float AnimationSpeed = 1.0f;

	/// <summary>
	/// -1 means no walk is in progress; AnimateCharacterAlongWaypoints sets it to 0 on the first
	/// frame of a walk and back to -1 when the walk ends, so it acts as a started flag.
	/// nextCharacterWaypoint is the index of the point currently being approached.
	/// </summary>
	private int currentCharacterWaypoint = -1;
	private int nextCharacterWaypoint = -1;
	/// <summary>
	/// True between walks; per-frame movement only runs while it is false.
	/// </summary>
	private bool isCharacterDoneMoving = true;

	/// <summary>
	/// Recomputed every movement frame by MoveCharacterTo, read by HasReachedNextWaypoint to pick
	/// the axis to test and by Update to turn the crown sprite. A horizontal and a vertical flag
	/// can both be true on a diagonal step.
	/// </summary>
	private bool isCharacterMovingLeft = false;
	private bool isCharacterMovingRight = false;
	private bool isCharacterMovingUp = false;
	private bool isCharacterMovingDown = false;

	/// <summary>
	/// One path per walk, filled once in LoadAnimationWaypoints from the child sprites of the scene
	/// object with the matching name.
	/// </summary>
	private List<Vector3> StartToCrown_waypoints = new List<Vector3>();
	private List<Vector3> CrownToDraphylia_waypoints = new List<Vector3>();
	private List<Vector3> DraphiliaToMorgoth_waypoints = new List<Vector3>();
	private List<Vector3> MorgothToLairExit_waypoints = new List<Vector3>();
	private List<Vector3> LairToJazak_waypoints = new List<Vector3>();
	private List<Vector3> MoveAtVolcano_waypoints = new List<Vector3>();
	private List<Vector3> MoveToTown_waypoints = new List<Vector3>();
	private List<Vector3> RunIntoDistance_waypoints = new List<Vector3>();

	/// <summary>
	/// DialogAction acts on values 0 through 16; a click at 16 after the last lines leaves the
	/// scene.
	/// </summary>
	private int EndingPhase = 0;
	private bool displayDialog = false;
	/// <summary>
	/// Once true, Update pins the crown to the character every frame.
	/// </summary>
	private bool crownFollows = false;

	/// <summary>
	/// Caches scene objects by name; each named object must exist with the listed component, or the
	/// GetComponent call fails on a missing object.
	/// </summary>
	void LoadComponents () {
		LoadAnimationWaypoints ();
		MorgothRenderer = GameObject.Find ("Morgoth").GetComponent<SpriteRenderer> ();
		CrownRenderer = GameObject.Find ("Crown").GetComponent<SpriteRenderer> ();
		PendantRenderer = GameObject.Find ("Pendant").GetComponent<SpriteRenderer> ();
		SwordRenderer = GameObject.Find ("Sword").GetComponent<SpriteRenderer> ();
		DraphyliaRenderer = GameObject.Find ("Draphylia").GetComponent<SpriteRenderer> ();
		CharacterRenderer = GameObject.Find ("Character").GetComponent<SpriteRenderer> ();
		CharacterAnimator = GameObject.Find("Character").GetComponent<Animator> ();
		JazakRenderer = GameObject.Find ("Jazak").GetComponent<SpriteRenderer> ();
		dialog = GameObject.Find("DialogWindow").GetComponent<DialogBoxHud>();
		mainCamera = GameObject.Find ("Main Camera").GetComponent<Camera> ();
	}

	// Use this for initialization
	void Start () {
		// Progress and fight flags are written and saved before any visuals are set up.
		GameData._SavedData.LastCompletedLevelId = 290;
		GameData.WonLastFight = false;
		GameData.hasPost = false;
		GameData.isGameOver = false;
		GameData.CrownFight = false;		
		SaveDataManager.Instance.Save ();
		// Styles are built here and checked again in OnGUI; PrepareGuiStyles only creates each
		// style once.
		PrepareGuiStyles ();
		LoadComponents ();
		// The window starts hidden; PopCharacterAtThrone shows it after placing the character.
		HideDialogWindow ();
		MusicPlayer.Instance.PlayTrack(string.Format("Sound/9_Lair"), true);
		// The animator stays off until the first walk begins, so the character shows a still
		// sprite at the throne.
		CharacterAnimator.enabled = false;
		animationPlaying = AnimationToPlay.None;
		// StartCoroutine runs PopCharacterAtThrone up to its first wait at once, and that part
		// reads StartToCrown_waypoints[0], so LoadComponents must already have filled the paths.
		StartCoroutine(PopCharacterAtThrone());
		// The camera starts at y -150.6, the same floor MoveCharacterTo clamps to when the camera
		// follows.
		mainCamera.transform.position = new Vector3 (mainCamera.transform.position.x, -150.6f, mainCamera.transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		// Moves the character first so the crown below is placed at this frame's position.
		AnimateSprites ();
		if (crownFollows) {
			CrownRenderer.sortingOrder = 3;
			CrownRenderer.transform.position = CharacterRenderer.transform.position;
			// Lifts the crown 0.19 units above the character's position.
			CrownRenderer.transform.Translate(new Vector3(0,0.19f,0));
			// The crown sheet is indexed by direction: 1 left, 3 right, 2 up, 0 down. Horizontal
			// wins over vertical, and the flags keep their last values after a walk, so the crown
			// keeps its last facing while the character stands.
			if (isCharacterMovingLeft) {
				CrownRenderer.sprite = Resources.LoadAll<Sprite>("Graphics/Crown")[1];
			}
			else if (isCharacterMovingRight) {
				CrownRenderer.sprite = Resources.LoadAll<Sprite>("Graphics/Crown")[3];
			}
			else if (isCharacterMovingUp) {
				CrownRenderer.sprite = Resources.LoadAll<Sprite>("Graphics/Crown")[2];
			}
			else if (isCharacterMovingDown) {
				CrownRenderer.sprite = Resources.LoadAll<Sprite>("Graphics/Crown")[0];
			}
		}
	}

	/// <summary>
	/// Runs after the animator has set this frame's sprite, looks up the sprite with the same name
	/// in GameData.getCharacterSprites and assigns it to the character and every child renderer;
	/// GetComponentsInChildren includes the character's own renderer. When no sprite of that name
	/// exists the renderers keep what they have.
	/// </summary>
	void LateUpdate () {
		Sprite[] sprites = GameData.getCharacterSprites();
		foreach(SpriteRenderer r in CharacterRenderer.GetComponentsInChildren<SpriteRenderer>()) {
			string spriteName = CharacterRenderer.sprite.name;
			Sprite correspondingSprite = Array.Find(sprites, Item => Item.name == spriteName);
			if (correspondingSprite) {
				r.sprite = correspondingSprite;
			}
		}
	}

	/// <summary>
	/// Advances one walk by one frame and is called every frame through AnimateSprites while
	/// animationPlaying names that walk. The first call only places the character on waypoint 0 and
	/// enables it; later calls move toward nextCharacterWaypoint. The list needs at least two
	/// points, since index 1 is approached next. The dialog lists are matched by index and handed
	/// to SetupDialog when the last point is reached.
	/// </summary>
	private void AnimateCharacterAlongWaypoints (List<Vector3> waypointList,
	                                                 SpriteRenderer renderer,
	                                                 Animator animator,
	                                                 List<String> dialogWhenDone,
	                                                 bool cameraFollows,
													 List<DialogBoxHud.Position> dialogPositions,
													 List<Texture2D> dialogTextures,
													 List<String> dialogNames,
													 List<String> dialogVoices) {
		if (currentCharacterWaypoint < 0) {
			// Begin Animation
			isCharacterDoneMoving = false;
			currentCharacterWaypoint = 0;
			nextCharacterWaypoint = 1;
			animator.enabled = true;
			renderer.enabled = true;
			renderer.transform.position = waypointList[0];
		}
		else if (!isCharacterDoneMoving) {
			MoveCharacterTo (renderer, animator, waypointList[nextCharacterWaypoint], cameraFollows);
			// After the check, the snap puts the character exactly on the waypoint, which also
			// removes any remaining offset on the axis that had not yet arrived.
			if (HasReachedNextWaypoint(renderer, waypointList)) {// if sprite reached destination
				renderer.transform.position = waypointList[nextCharacterWaypoint];
				// Example with four points: after reaching index 1, 4 > 2 so the target becomes 2;
				// after reaching index 3, 4 > 4 fails and the walk ends.
				if (waypointList.Count > nextCharacterWaypoint + 1) { // if not done animating
					// Go to next destination
					nextCharacterWaypoint += 1;
				} else {
					// Only the final run, which ends while EndingPhase is 15, switches to this
					// track.
					if (EndingPhase >= 15) {
						MusicPlayer.Instance.PlayTrack("Sound/E_Lose", true);
					}
					// Animation Complete
					animator.enabled = false;
					isCharacterDoneMoving = true;
					// Resetting to -1 and setting None lets the next walk start from its own first
					// waypoint; EndingPhase then moves on to the dialog phase DialogAction
					// handles.
					currentCharacterWaypoint = -1;
					animationPlaying = AnimationToPlay.None;
					EndingPhase ++;
					Debug.Log("EndingPhase is now: " + EndingPhase);
					// Walks that pass null, the exit and volcano walks, end without touching the
					// dialog window.
					if (dialogWhenDone != null) {
						DisplayDialogWindow();
						SetupDialog(dialogWhenDone, String.Empty, dialogTextures, dialogPositions, dialogNames, dialogVoices);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets direction flags and plays the matching walk clip from the sign of the offset to the
	/// target, then steps toward it. The vertical test runs after the horizontal one, so on a
	/// diagonal step the vertical clip is the one left playing. At AnimationSpeed 2 and 60 frames
	/// per second a frame moves about 0.033 units.
	/// </summary>
	void MoveCharacterTo(SpriteRenderer renderer, Animator animator, Vector3 to, bool cameraFollow) {
		Vector3 jazakTarget = new Vector3 ();
		// Clearing all four flags first means an axis with no offset reports no movement, so
		// HasReachedNextWaypoint ignores it.
		isCharacterMovingLeft = false;
		isCharacterMovingRight = false;
		isCharacterMovingUp = false;
		isCharacterMovingDown = false;
		if (to.x > renderer.transform.position.x) {
			jazakTarget = new Vector3(to.x + .5f, to.y, to.z);
			isCharacterMovingRight = true;
			animator.Play("PlayerMoveRight");
		}
		else if (to.x < renderer.transform.position.x) {
			jazakTarget = new Vector3(to.x - .5f, to.y, to.z);
			isCharacterMovingLeft = true;
			animator.Play("PlayerMoveLeft");
		}

		if (to.y < renderer.transform.position.y) {
			jazakTarget = new Vector3(to.x, to.y - .5f, to.z);
			isCharacterMovingDown = true;
			animator.Play("PlayerMoveDown");
		}
		else if (to.y > renderer.transform.position.y) {
			jazakTarget = new Vector3(to.x, to.y + .5f, to.z);
			isCharacterMovingUp = true;
			animator.Play("PlayerMoveUp");
		}

		// Animate Movement
		renderer.transform.position = Vector3.MoveTowards (renderer.transform.position, to, Time.deltaTime * AnimationSpeed);

		// Camera follow applies only at or below y 0 and never takes the camera under -150.6: a
		// character at y -149 puts the camera at -149, one at -152 leaves it at -150.6.
		if (renderer.transform.position.y <= 0 && cameraFollow) {
			mainCamera.transform.position = new Vector3 (mainCamera.transform.position.x, Math.Max(renderer.transform.position.y, -150.6f), mainCamera.transform.position.z);
		}
	}

	// Determines if the sprite has reached or passed its next waypoint along its current direction of movement.
	bool HasReachedNextWaypoint (SpriteRenderer renderer, List<Vector3> currentAnimationWaypoints) {
		// Horizontal Movement
		if (isCharacterMovingLeft) {
			// Each active axis is tested on its own, and the first one whose coordinate has
			// reached the waypoint ends the segment even if the other axis is still short.
			if (renderer.transform.position.x <= currentAnimationWaypoints[nextCharacterWaypoint].x) {
				return true;
			}
		}
		
		if (isCharacterMovingRight) {
			if (renderer.transform.position.x >= currentAnimationWaypoints[nextCharacterWaypoint].x) {
				return true;
			}
		}

		// Vertical Movement
		if (isCharacterMovingUp) {
			if (renderer.transform.position.y >= currentAnimationWaypoints[nextCharacterWaypoint].y) {
				return true;
			}
		}
		
		if (isCharacterMovingDown) {
			if (renderer.transform.position.y <= currentAnimationWaypoints[nextCharacterWaypoint].y) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Replaces the dialog's five entry lists with new ones, so earlier lines are dropped, then
	/// calls Initialize. Entry i combines text[i] with textures[i], DialogPositions[i],
	/// DialogNames[i] and DialogVoices[i]; text sets the count, so each other list needs at least
	/// as many items.
	/// </summary>
	public void SetupDialog (List<String> text, String ScreenToLoadAfterMessage, List<Texture2D> textures, List<DialogBoxHud.Position> DialogPositions, List<String> DialogNames, List<String> DialogVoices) {
		dialog.entryPosition = new List<DialogBoxHud.Position> ();
		dialog.entryTextures = new List<Texture2D> ();
		dialog.entrytext = new List<String> ();
		dialog.entryNames = new List<String> ();
		dialog.entryVoices = new List<String> ();
		
		for (int i = 0; i < text.Count; i++) {
			dialog.entryPosition.Add (DialogPositions [i]);
			dialog.entryTextures.Add (textures [i]);
			dialog.entryNames.Add (DialogNames [i]);
			dialog.entrytext.Add (text [i]);
			dialog.entryVoices.Add (DialogVoices[i]);
		}
		dialog.ScreenToLoadWhenDone = ScreenToLoadAfterMessage;
		dialog.Initialize ();
	}

	/// <summary>
	/// Only sets the flag OnGUI reads; the lines themselves come from SetupDialog.
	/// </summary>
	public void DisplayDialogWindow () {
		displayDialog = true;
	}

	/// <summary>
	/// Hides the box without clearing the dialog entries.
	/// </summary>
	public void HideDialogWindow () {
		displayDialog = false;
	}

	/// <summary>
	/// Builds each style only while it is still null, so font sizes follow the screen width at
	/// first creation: on a screen 1080 wide the dialog text is 60, the name tag 54 and the small
	/// name tag 36. Later screen size changes do not resize them.
	/// </summary>
	private void PrepareGuiStyles() {
		if (dialogTextStyle == null) {
			dialogTextStyle = new GUIStyle();
			dialogTextStyle.fontSize = Screen.width / 18;
			dialogTextStyle.normal.textColor = Color.white;
			dialogTextStyle.wordWrap = true;
			dialogTextStyle.font = Resources.Load("BetterPixels") as Font;
		}
		
		if (nameTagTextStyle == null) {
			nameTagTextStyle = new GUIStyle();
			nameTagTextStyle.fontSize = Screen.width / 20;
			nameTagTextStyle.normal.textColor = Color.white;
			nameTagTextStyle.wordWrap = false;
			nameTagTextStyle.font = Resources.Load("BetterPixels") as Font;
			nameTagTextStyle.alignment = TextAnchor.UpperCenter;
		}

		if (nameTagTextStyleSmall == null) {
			nameTagTextStyleSmall = new GUIStyle();
			nameTagTextStyleSmall.fontSize = Screen.width / 30;
			nameTagTextStyleSmall.normal.textColor = Color.white;
			nameTagTextStyleSmall.wordWrap = false;
			nameTagTextStyleSmall.font = Resources.Load("BetterPixels") as Font;
			nameTagTextStyleSmall.alignment = TextAnchor.UpperCenter;
		}
	}
	
	/// <summary>
	/// Drawn under the whole dialog strip; this class never assigns it, so it is set on the
	/// component.
	/// </summary>
	public Texture dialogTexture;
	private GUIStyle dialogTextStyle;
	private GUIStyle nameTagTextStyle;
	private GUIStyle nameTagTextStyleSmall;
	
	/// <summary>
	/// The box fills the bottom fifth of the screen. Portraits are squares a tenth of the screen
	/// height, at the left edge for Left and at the right edge for any other position, while text,
	/// name tag and ellipsis are drawn only for Left or Right. On 1920 by 1080 the strip starts at
	/// y 864 and a right portrait at x about 1776.
	/// </summary>
	void OnGUI(){
		PrepareGuiStyles ();

		if (displayDialog) {

			Rect dialogSize=new Rect(0f, Screen.height*.8f, Screen.width, Screen.height*.2f);		
			GUI.DrawTexture(dialogSize, dialogTexture);
		
			if(DialogBoxHud.CurrentTextureToDisplay!=null)
			{
				if(DialogBoxHud.CurrentTextPosition==DialogBoxHud.Position.Left)
				{
					// The left margin is 3% of the height; the right portrait leaves 13.3% of the
					// height, the 10% portrait plus about the same margin.
					Rect portraitSize=new Rect(Screen.height*.03f,Screen.height*.84f, Screen.height*.1f, Screen.height*.1f);
					GUI.DrawTexture( portraitSize, DialogBoxHud.CurrentTextureToDisplay);
				}
				else
				{
					Rect portraitSize=new Rect(Screen.width-Screen.height*.133f,Screen.height*.84f, Screen.height*.1f, Screen.height*.1f);
					GUI.DrawTexture( portraitSize, DialogBoxHud.CurrentTextureToDisplay);
				}
			}
			
			if(DialogBoxHud.CurrentTextPosition==DialogBoxHud.Position.Left)
			{
				// Text starts a quarter of the way across to clear the left portrait; the name tag
				// sits under the portrait and the ellipsis at the far right.
				Rect dialogTextSize= new Rect(Screen.width*.25f, Screen.height*.83f, Screen.width*.7f, Screen.height*.15f);
				Rect nameTagSize= new Rect(Screen.width*.05f, Screen.height*.95f, Screen.width*.19f, Screen.height*.03f);
				Rect dialogElipsisSize= new Rect(Screen.width*.9f, Screen.height*.95f, Screen.width*.1f, Screen.height*.1f);
				GUI.Label(dialogTextSize, DialogBoxHud.CurrentTextToDisplay, dialogTextStyle);
				// Names that hold a line break are drawn small and a little higher. Names longer
				// than 10 characters use the small style at their usual place.
				if (DialogBoxHud.CurrentNameTagToDisplay.Contains("\n")) {
					nameTagSize = new Rect (Screen.width * .05f, Screen.height * .945f, Screen.width * .19f, Screen.height * .03f);
					GUI.Label (nameTagSize, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
				} else if (DialogBoxHud.CurrentNameTagToDisplay.Length > 10) {
					GUI.Label (nameTagSize, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
				} else {
					GUI.Label (nameTagSize, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyle);
				}
				GUI.Label(dialogElipsisSize,DialogBoxHud.CurrentElipsisTextToDisplay, dialogTextStyle);
			} else if (DialogBoxHud.CurrentTextPosition == DialogBoxHud.Position.Right) {
				// Mirror of the Left layout: text starts at 7% of the width, the name tag moves
				// under the right portrait and the ellipsis goes to the left.
				Rect dialogTextSize= new Rect(Screen.width*.07f, Screen.height*.83f, Screen.width*.7f, Screen.height*.15f);
				Rect nameTagSize= new Rect(Screen.width*.75f, Screen.height*.95f, Screen.width*.21f, Screen.height*.03f);
				Rect dialogElipsisSize= new Rect(Screen.width*.07f, Screen.height*.95f, Screen.width*.1f, Screen.height*.1f);
				GUI.Label(dialogTextSize, DialogBoxHud.CurrentTextToDisplay, dialogTextStyle);
				// Same name size rules as the Left branch.
				if (DialogBoxHud.CurrentNameTagToDisplay.Contains("\n")) {
					nameTagSize = new Rect (Screen.width * .75f, Screen.height * .945f, Screen.width * .21f, Screen.height * .03f);
					GUI.Label (nameTagSize, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
				} else if (DialogBoxHud.CurrentNameTagToDisplay.Length > 10) {
					GUI.Label (nameTagSize, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyleSmall);
				} else {
					GUI.Label (nameTagSize, DialogBoxHud.CurrentNameTagToDisplay, nameTagTextStyle);
				}
				GUI.Label(dialogElipsisSize,DialogBoxHud.CurrentElipsisTextToDisplay, dialogTextStyle);
			}
		}
	}

	/// <summary>
	/// Each path follows the order GetComponentsInChildren returns the renderers, which includes
	/// the parent's own renderer if it has one, with z set to 0. The lists are only appended to, so
	/// this must run once per scene load.
	/// </summary>
	void LoadAnimationWaypoints () {
		// Start to Crown
		GameObject waypointParent = GameObject.Find("StartToCrown");
		foreach (SpriteRenderer wayPoint in waypointParent.GetComponentsInChildren<SpriteRenderer> ()) {
			StartToCrown_waypoints.Add(new Vector3 (wayPoint.transform.position.x, wayPoint.transform.position.y, 0));

		}

		// Crown to Draphylia
		waypointParent = GameObject.Find("CrownToDraphylia");
		foreach (SpriteRenderer wayPoint in waypointParent.GetComponentsInChildren<SpriteRenderer> ()) {
			CrownToDraphylia_waypoints.Add(new Vector3 (wayPoint.transform.position.x, wayPoint.transform.position.y, 0));
		}

		// Draphylia to Morgoth
		waypointParent = GameObject.Find("DraphiliaToMorgoth");
		foreach (SpriteRenderer wayPoint in waypointParent.GetComponentsInChildren<SpriteRenderer> ()) {
			DraphiliaToMorgoth_waypoints.Add(new Vector3 (wayPoint.transform.position.x, wayPoint.transform.position.y, 0));
		}

		// Morgoth To Lair Exit
		waypointParent = GameObject.Find("MorgothToLairExit");
		foreach (SpriteRenderer wayPoint in waypointParent.GetComponentsInChildren<SpriteRenderer> ()) {
			MorgothToLairExit_waypoints.Add(new Vector3 (wayPoint.transform.position.x, wayPoint.transform.position.y, 0));
		}

		// Lair To Jazak
		waypointParent = GameObject.Find("LairToJazak");
		foreach (SpriteRenderer wayPoint in waypointParent.GetComponentsInChildren<SpriteRenderer> ()) {
			LairToJazak_waypoints.Add(new Vector3 (wayPoint.transform.position.x, wayPoint.transform.position.y, 0));
		}

		// MoveAtVolcano
		waypointParent = GameObject.Find("MoveAtVolcano");
		foreach (SpriteRenderer wayPoint in waypointParent.GetComponentsInChildren<SpriteRenderer> ()) {
			MoveAtVolcano_waypoints.Add(new Vector3 (wayPoint.transform.position.x, wayPoint.transform.position.y, 0));
		}

		// MoveToTown
		waypointParent = GameObject.Find("MoveToTown");
		foreach (SpriteRenderer wayPoint in waypointParent.GetComponentsInChildren<SpriteRenderer> ()) {
			MoveToTown_waypoints.Add(new Vector3 (wayPoint.transform.position.x, wayPoint.transform.position.y, 0));
		}

		// RunIntoDistance
		waypointParent = GameObject.Find("RunIntoDistance");
		foreach (SpriteRenderer wayPoint in waypointParent.GetComponentsInChildren<SpriteRenderer> ()) {
			RunIntoDistance_waypoints.Add(new Vector3 (wayPoint.transform.position.x, wayPoint.transform.position.y, 0));
		}
	}

	/// <summary>
	/// Called at the start of every Update; only walk values have a case.
	/// </summary>
	void AnimateSprites () {
		switch (animationPlaying) {
		case AnimationToPlay.StartToCrown:
			MoveFromStartToCrown();
			break;
		case AnimationToPlay.CrownToDraphylia:
			MoveToDraphylia();
			break;
		case AnimationToPlay.DraphyliaToMorgoth:
			MoveToMorgoth();
			break;
		case AnimationToPlay.MorgothToLairExit:
			MoveToLairExit();
			break;
		case AnimationToPlay.LairToJazak:
			MoveToJazak();
			break;
		case AnimationToPlay.MoveAtVolcano:
			MoveAtVolcano();
			break;
		case AnimationToPlay.MoveToTown:
			MoveToTown();
			break;
		case AnimationToPlay.RunIntoDistance:
			RunIntoDistance();
			break;
		}
	}

	/// <summary>
	/// Each call either advances the current dialog with dialog.Action or, once dialog.IsDone
	/// reports true, starts the next step and moves EndingPhase on. Odd phases have empty branches
	/// so input during an animation does nothing; what ends each odd phase lives in
	/// AnimateCharacterAlongWaypoints or in a coroutine.
	/// </summary>
	public void DialogAction () {
		Debug.Log ("Click during ending phase #" + EndingPhase);
		if (EndingPhase == 0) {
			if (!dialog.IsDone()) {
				dialog.Action();
			} else {
				animationPlaying = AnimationToPlay.StartToCrown;
				EndingPhase ++;
				Debug.Log("EndingPhase is now: " + EndingPhase);
			}
		} else if (EndingPhase == 1) {
		} else if (EndingPhase == 2) {
			if (!dialog.IsDone()) {
				dialog.Action();
			} else {				
				EndingPhase ++;
				Debug.Log("EndingPhase is now: " + EndingPhase);
				// The phase is raised to 3 before WearCrown starts, and WearCrown raises it to 4
				// when its flashes end.
				StartCoroutine (WearCrown ());
			}
		} else if (EndingPhase == 3) {
		} else if (EndingPhase == 4) {
			if (!dialog.IsDone()) {
				dialog.Action();
			} else {
				animationPlaying = AnimationToPlay.CrownToDraphylia;
				EndingPhase ++;
				Debug.Log("EndingPhase is now: " + EndingPhase);
			}
		} else if (EndingPhase == 5) {
		} else if (EndingPhase == 6) {
			if (!dialog.IsDone()) {
				dialog.Action();
			} else {				
				// BlinkDraphylia starts the walk to Morgoth when its blinking ends, so no walk is
				// set here.
				StartCoroutine (BlinkDraphylia ());
				EndingPhase ++;
				Debug.Log("EndingPhase is now: " + EndingPhase);
			}
		} else if (EndingPhase == 7) {
		} else if (EndingPhase == 8) {
			if (!dialog.IsDone()) {
				dialog.Action();
			} else {	
				// Three things start at once: the walk toward the lair exit with the camera
				// following, Morgoth's blinking, and PanToVolcano, which after two seconds fades
				// out and cuts to the volcano path.
				animationPlaying = AnimationToPlay.MorgothToLairExit;
				StartCoroutine (BlinkMorgoth ());
				StartCoroutine (PanToVolcano ());
				EndingPhase ++;
				Debug.Log("EndingPhase is now: " + EndingPhase);
			}
		} else if (EndingPhase == 9) {
		} else if (EndingPhase == 10) {
			if (!dialog.IsDone()) {
				dialog.Action();
			} else {				
				// BlinkJazak ends by starting Multipan, which runs the volcano and town walks.
				StartCoroutine (BlinkJazak ());
				EndingPhase ++;
				Debug.Log("EndingPhase is now: " + EndingPhase);
			}
		} else if (EndingPhase == 11) {
		} else if (EndingPhase == 12) {
			if (!dialog.IsDone()) {
				dialog.Action();
			} else {					
				// BurnTown raises the phase again when its flames are done and loads the next
				// lines.
				StartCoroutine (BurnTown());
				Debug.Log("EndingPhase is now: " + EndingPhase);
				EndingPhase ++;
			}
		} else if (EndingPhase == 13) {
		} else if (EndingPhase == 14) {
			if (!dialog.IsDone()) {
				dialog.Action();
			} else {		
				Debug.Log("EndingPhase is now: " + EndingPhase);
				EndingPhase ++;
				// The final run's end plays the losing track and moves to phase 16.
				animationPlaying = AnimationToPlay.RunIntoDistance;
			}
		} else if (EndingPhase == 15) {
		} else if (EndingPhase == 16) {
			if (!dialog.IsDone()) {
				dialog.Action();
			} else {	
				// A click after the closing lines loads CityMapScene.
				SceneManager.LoadScene("CityMapScene");
			}
		}
	}

	/// <summary>
	/// Places the character at the first StartToCrown point and, after a 0.01 second wait, shows
	/// the opening exchange that phase 0 steps through.
	/// </summary>
	IEnumerator PopCharacterAtThrone() {
		CharacterRenderer.transform.position = StartToCrown_waypoints[0];
		CharacterRenderer.enabled = true;
		yield return new WaitForSeconds (.01f);
		DisplayDialogWindow ();
		SetupDialog(new List<String>(new String[] {
		            "Come to me and feel my power!",
		            "Yes, with the crown's powers, I can change the world!"}),
		            String.Empty,
		            new List<Texture2D>(new Texture2D[] { GameData.getCrownTexture(), GameData.getCharacterTexture }),
		            new List<DialogBoxHud.Position>(new DialogBoxHud.Position[] { DialogBoxHud.Position.Right, DialogBoxHud.Position.Left}),
		            new List<String>(new String[] { "Cursed Crown", GameData.CharacterName }),
	                new List<String>(new String[] { "MORGOTH", "CHARACTER" }));
	}

	/// <summary>
	/// Called every frame while the opening walk plays, at double speed; the four lines shown when
	/// it ends are the dialog for phase 2.
	/// </summary>
	void MoveFromStartToCrown () {
		AnimationSpeed = 2.0f;
		AnimateCharacterAlongWaypoints (StartToCrown_waypoints, CharacterRenderer, CharacterAnimator, new List<String>(new String[] {
			"You are now one with me, and I, one with you.", 
			"Now, let us begin cleaning up the world by disposing of those weaklings!", 
			"Noooooo! What have I done...", 
			"I... Can't... Control... It..."}), false, 
		                                new List<DialogBoxHud.Position>(new DialogBoxHud.Position[] { DialogBoxHud.Position.Right, DialogBoxHud.Position.Right, DialogBoxHud.Position.Left, DialogBoxHud.Position.Left}),
		                                new List<Texture2D>(new Texture2D[] { GameData.getCrownTexture(), GameData.getCrownTexture(), GameData.getCharacterTexture, GameData.getCharacterTexture }),
		                                new List<String>(new String[] { "Cursed Crown", "Cursed Crown", GameData.CharacterName, GameData.CharacterName }),
		                                new List<String>(new String[] { "MORGOTH", "MORGOTH", "CHARACTER", "CHARACTER" }));

	}

	/// <summary>
	/// Flashes the white overlay on and off twice in 0.1 second steps, attaches the crown and after
	/// half a second moves the phase from 3 to 4 with the crown's line. The window is not reopened
	/// here; it is still shown from the end of the opening walk.
	/// </summary>
	IEnumerator WearCrown () {
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Beeps/Beep_02"));	
		GameObject.Find("WhiteScreen").GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(.1f);
		GameObject.Find("WhiteScreen").GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(.1f);
		GameObject.Find("WhiteScreen").GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(.1f);
		GameObject.Find("WhiteScreen").GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(.1f);
		crownFollows = true;
		yield return new WaitForSeconds(.5f);
		animationPlaying = AnimationToPlay.None;
		EndingPhase ++;
		Debug.Log ("EndingPhase is now: " + EndingPhase);
		SetupDialog(new List<String>(new String[] {"First, Let's get rid of that sprite!"}),
		            String.Empty,
		            new List<Texture2D>(new Texture2D[] { GameData.getCrownTexture() }),
		            new List<DialogBoxHud.Position>(new DialogBoxHud.Position[] { DialogBoxHud.Position.Right}),
		            new List<String>(new String[] { "Cursed Crown" }),
		            new List<String>(new String[] { "MORGOTH" }));
	}

	/// <summary>
	/// Walk at normal speed whose closing lines feed phase 6; the ghost's name holds a line break,
	/// so OnGUI draws it in the small style.
	/// </summary>
	void MoveToDraphylia () {
		AnimationSpeed = 1.0f;
		AnimateCharacterAlongWaypoints (CrownToDraphylia_waypoints, CharacterRenderer, CharacterAnimator, new List<String>(new String[] {
			"I'm.... Sorry...", 
			"What have you done?  I tought you were better than this..."}), false,
		new List<DialogBoxHud.Position>(new DialogBoxHud.Position[] { DialogBoxHud.Position.Left, DialogBoxHud.Position.Right}),
		new List<Texture2D>(new Texture2D[] { GameData.getCharacterTexture, GameData.getDraphyliaGhostTexture() }),
		new List<String>(new String[] { GameData.CharacterName, "Draphylia's\nGhost" }),
		new List<String>(new String[] { "CHARACTER", "DRAPHYLIA" }));
	}

	/// <summary>
	/// Toggles Draphylia with gaps shrinking from 0.2 to 0.1 seconds, about 1.5 seconds in all,
	/// ending hidden, then starts the walk to Morgoth; that walk's end moves the phase from 7 to 8.
	/// </summary>
	IEnumerator BlinkDraphylia () {
		SpriteRenderer draphylia = GameObject.Find ("Draphylia").GetComponent<SpriteRenderer> ();
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		draphylia.enabled = false;
		yield return new WaitForSeconds(.2f);
		draphylia.enabled = true;
		yield return new WaitForSeconds(.2f);
		draphylia.enabled = false;
		yield return new WaitForSeconds(.18f);
		draphylia.enabled = true;
		yield return new WaitForSeconds(.18f);
		draphylia.enabled = false;
		yield return new WaitForSeconds(.14f);
		draphylia.enabled = true;
		yield return new WaitForSeconds(.14f);
		draphylia.enabled = false;
		yield return new WaitForSeconds(.12f);
		draphylia.enabled = true;
		yield return new WaitForSeconds(.12f);
		draphylia.enabled = false;
		yield return new WaitForSeconds(.10f);
		draphylia.enabled = true;
		yield return new WaitForSeconds(.10f);
		draphylia.enabled = false;
		TimeOfAnimationStart = DateTime.Now;
		animationPlaying = AnimationToPlay.DraphyliaToMorgoth;
	}

	/// <summary>
	/// Lifts Jazak 0.3 units in 0.02 steps about 0.03 seconds apart, blinks him away with the same
	/// shrinking gaps as BlinkDraphylia and hands over to Multipan. Both jazak and JazakRenderer
	/// come from the object named Jazak.
	/// </summary>
	IEnumerator BlinkJazak () {
		SpriteRenderer jazak = GameObject.Find ("Jazak").GetComponent<SpriteRenderer> ();
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Defend"));
		float totalMovement = 0;
		while (totalMovement < .3) {
			yield return new WaitForSeconds(.03f);
			totalMovement += .02f;
			JazakRenderer.transform.Translate(new Vector3(0,.02f,0));
		}
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Critical_4"));
		jazak.enabled = false;
		yield return new WaitForSeconds(.2f);
		jazak.enabled = true;
		yield return new WaitForSeconds(.2f);
		jazak.enabled = false;
		yield return new WaitForSeconds(.18f);
		jazak.enabled = true;
		yield return new WaitForSeconds(.18f);
		jazak.enabled = false;
		yield return new WaitForSeconds(.14f);
		jazak.enabled = true;
		yield return new WaitForSeconds(.14f);
		jazak.enabled = false;
		yield return new WaitForSeconds(.12f);
		jazak.enabled = true;
		yield return new WaitForSeconds(.12f);
		jazak.enabled = false;
		yield return new WaitForSeconds(.10f);
		jazak.enabled = true;
		yield return new WaitForSeconds(.10f);
		jazak.enabled = false;
		TimeOfAnimationStart = DateTime.Now;
		StartCoroutine(Multipan());
	}

	/// <summary>
	/// Same blinking with longer gaps, from 0.3 down to 0.1 seconds, two seconds in all, ending
	/// hidden. It runs alongside the exit walk and PanToVolcano and changes no phase.
	/// </summary>
	IEnumerator BlinkMorgoth () {
		SpriteRenderer morgoth = GameObject.Find ("Morgoth").GetComponent<SpriteRenderer> ();
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		morgoth.enabled = false;
		yield return new WaitForSeconds(.3f);
		morgoth.enabled = true;
		yield return new WaitForSeconds(.3f);
		morgoth.enabled = false;
		yield return new WaitForSeconds(.25f);
		morgoth.enabled = true;
		yield return new WaitForSeconds(.25f);
		morgoth.enabled = false;
		yield return new WaitForSeconds(.2f);
		morgoth.enabled = true;
		yield return new WaitForSeconds(.2f);
		morgoth.enabled = false;
		yield return new WaitForSeconds(.15f);
		morgoth.enabled = true;
		yield return new WaitForSeconds(.15f);
		morgoth.enabled = false;
		yield return new WaitForSeconds(.1f);
		morgoth.enabled = true;
		yield return new WaitForSeconds(.1f);
		morgoth.enabled = false;
	}

	/// <summary>
	/// Walk at normal speed whose three closing lines feed phase 8.
	/// </summary>
	void MoveToMorgoth () {
		AnimationSpeed = 1.0f;
		AnimateCharacterAlongWaypoints (DraphiliaToMorgoth_waypoints, CharacterRenderer, CharacterAnimator, new List<String>(new String[] {
			"You, on the other hand, get what you derserved!", 
			"Fool! How could you repeat the same mistakes I did after all you've seen?  You are no better than me...",
			"Lies,  I will make this land a better place... you will see!"}), false,
		new List<DialogBoxHud.Position>(new DialogBoxHud.Position[] { DialogBoxHud.Position.Left, DialogBoxHud.Position.Right, DialogBoxHud.Position.Left}),
		new List<Texture2D>(new Texture2D[] { GameData.getCharacterTexture, GameData.getMorgothGhostTexture(), GameData.getCharacterTexture }),
		new List<String>(new String[] { GameData.CharacterName, "Morgoth's\nGhost", GameData.CharacterName }),
		new List<String>(new String[] { "CHARACTER", "MORGOTH", "CHARACTER" }));
	}

	/// <summary>
	/// The only walk with the camera following, and it has no closing dialog; PanToVolcano takes
	/// over from it.
	/// </summary>
	void MoveToLairExit () {
		AnimationSpeed = 1.0f;
		AnimateCharacterAlongWaypoints (MorgothToLairExit_waypoints, CharacterRenderer, CharacterAnimator, null, true,
		                               null, null, null, null);
	}

	/// <summary>
	/// After two seconds fades the black overlay in by 0.01 per step, each step at least 0.01
	/// seconds, hiding the dialog once the following camera rises above -148.8. It then clears the
	/// walk state whether or not the exit walk has finished, so the next walk starts from its first
	/// point, switches music, and after one second moves camera and character to the volcano start,
	/// starts the walk to Jazak and fades back out.
	/// </summary>
	IEnumerator PanToVolcano () {
		yield return new WaitForSeconds (2f);
		GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0,0,0,0);
		GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;
		while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a < 1) {
			yield return new WaitForSeconds(.01f);
			GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0,0,0, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a + .01f);
			if (displayDialog) {
				if (mainCamera.transform.position.y > -148.8f) {
					HideDialogWindow ();
				}
			}
		}
		MusicPlayer.Instance.PlayTrack(string.Format("Sound/8_Volcano"), true);
		CharacterAnimator.enabled = false;
		isCharacterDoneMoving = true;
		currentCharacterWaypoint = -1;
		animationPlaying = AnimationToPlay.None;
		yield return new WaitForSeconds(1f);
		AnimationSpeed = 1.0f;
		mainCamera.transform.position = new Vector3 (mainCamera.transform.position.x, -130.6f, mainCamera.transform.position.z);
		// Keeps the character's own z and takes only x and y from the path, whose points all have
		// z 0.
		CharacterRenderer.transform.position = new Vector3 (LairToJazak_waypoints [0].x, LairToJazak_waypoints [0].y, CharacterRenderer.transform.position.z);
		animationPlaying = AnimationToPlay.LairToJazak;
		while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0) {
			yield return new WaitForSeconds(.01f);
			GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0,0,0, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a- .01f);
		}
	}

	/// <summary>
	/// Its closing lines feed phase 10.
	/// </summary>
	void MoveToJazak () {
		AnimationSpeed = 1.0f;
		AnimateCharacterAlongWaypoints (LairToJazak_waypoints, CharacterRenderer, CharacterAnimator, new List<String>(new String[] {
			"Pitiful Jazak... You though you could stop me!", 
			"And now you burn! Mwahaha"}), false,
		new List<DialogBoxHud.Position>(new DialogBoxHud.Position[] { DialogBoxHud.Position.Left, DialogBoxHud.Position.Left}),
		new List<Texture2D>(new Texture2D[] { GameData.getCharacterTexture, GameData.getCharacterTexture }),
		new List<String>(new String[] { GameData.CharacterName, GameData.CharacterName }),
		new List<String>(new String[] { "CHARACTER", "CHARACTER" }));
	}

	/// <summary>
	/// Silent walk started by Multipan, which later clears the walk state after its own fades.
	/// </summary>
	void MoveAtVolcano () {
		AnimationSpeed = 1.0f;
		AnimateCharacterAlongWaypoints (MoveAtVolcano_waypoints, CharacterRenderer, CharacterAnimator, null, false,
		                                null, null, null, null);
	}

	/// <summary>
	/// The closing lines of this walk feed phase 12.
	/// </summary>
	void MoveToTown () {
		AnimationSpeed = 1.0f;
		AnimateCharacterAlongWaypoints (MoveToTown_waypoints, CharacterRenderer, CharacterAnimator, new List<String>(new String[] {
			"And for the grand finale...", 
			"I relieve you all of your misery! Bwahahahaha"}), false,
		new List<DialogBoxHud.Position>(new DialogBoxHud.Position[] { DialogBoxHud.Position.Left, DialogBoxHud.Position.Left}),
		new List<Texture2D>(new Texture2D[] { GameData.getCharacterTexture, GameData.getCharacterTexture }),
		new List<String>(new String[] { GameData.CharacterName, GameData.CharacterName }),
		new List<String>(new String[] { "CHARACTER", "CHARACTER" }));
	}

	/// <summary>
	/// Hides the dialog, starts the silent volcano walk and finishes any fade-out still pending,
	/// then waits two seconds and fades to black at 0.02 per step, twice the rate used elsewhere.
	/// After one more second it clears the walk state, puts character and camera at the town path's
	/// first point and starts the town walk while fading back in.
	/// </summary>
	IEnumerator Multipan () {
		HideDialogWindow ();		
		animationPlaying = AnimationToPlay.MoveAtVolcano;

		while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0) {
			yield return new WaitForSeconds(.01f);
			GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0,0,0, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a- .01f);
		}
		yield return new WaitForSeconds (2f);
		GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0,0,0,0);
		GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().enabled = true;
		while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a < 1) {
			yield return new WaitForSeconds(.01f);
			GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0,0,0, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a + .02f);
		}
		yield return new WaitForSeconds (1f);
		CharacterAnimator.enabled = false;
		isCharacterDoneMoving = true;
		currentCharacterWaypoint = -1;
		animationPlaying = AnimationToPlay.None;
		AnimationSpeed = 1.0f;
		CharacterRenderer.transform.position = new Vector3(MoveToTown_waypoints[0].x, MoveToTown_waypoints[0].y, CharacterRenderer.transform.position.z);
		// Only the camera's y changes, to match the character's new height.
		mainCamera.transform.position = new Vector3(mainCamera.transform.position.x, MoveToTown_waypoints[0].y, mainCamera.transform.position.z);
		animationPlaying = AnimationToPlay.MoveToTown;
		while (GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a > 0) {
			yield return new WaitForSeconds(.01f);
			GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color = new Color(0,0,0, GameObject.Find("BlackScreen").GetComponent<SpriteRenderer>().color.a- .01f);
		}
	}

	/// <summary>
	/// Tints the screen red up to half opacity in 0.02 steps, 25 of them, then lights ten flames
	/// named flame (0) to flame (9), each with its animator and a sound, spaced by waits that add
	/// up to 10.7 seconds. Only then does it raise the phase from 13 to 14 and load the closing
	/// lines.
	/// </summary>
	IEnumerator BurnTown () {
		GameObject.Find("RedScreen").GetComponent<SpriteRenderer>().color = new Color(1,0,0,0);
		GameObject.Find("RedScreen").GetComponent<SpriteRenderer>().enabled = true;
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Boss_Dead"));
		while (GameObject.Find("RedScreen").GetComponent<SpriteRenderer>().color.a < .5) {
			yield return new WaitForSeconds(.01f);
			GameObject.Find("RedScreen").GetComponent<SpriteRenderer>().color = new Color(1,0,0,GameObject.Find("RedScreen").GetComponent<SpriteRenderer>().color.a + .02f);
		}

		GameObject.Find("flame (0)").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("flame (0)").GetComponent<Animator>().enabled = true;
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		yield return new WaitForSeconds (1.2f);
		GameObject.Find("flame (1)").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("flame (1)").GetComponent<Animator>().enabled = true;
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		yield return new WaitForSeconds (.7f);
		GameObject.Find("flame (2)").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("flame (2)").GetComponent<Animator>().enabled = true;
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		yield return new WaitForSeconds (1f);
		GameObject.Find("flame (3)").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("flame (3)").GetComponent<Animator>().enabled = true;
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		yield return new WaitForSeconds (1.5f);
		GameObject.Find("flame (4)").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("flame (4)").GetComponent<Animator>().enabled = true;
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		yield return new WaitForSeconds (1.1f);
		GameObject.Find("flame (5)").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("flame (5)").GetComponent<Animator>().enabled = true;
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		yield return new WaitForSeconds (1.3f);
		GameObject.Find("flame (6)").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("flame (6)").GetComponent<Animator>().enabled = true;
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		yield return new WaitForSeconds (.9f);
		GameObject.Find("flame (7)").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("flame (7)").GetComponent<Animator>().enabled = true;
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		yield return new WaitForSeconds (1f);
		GameObject.Find("flame (8)").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("flame (8)").GetComponent<Animator>().enabled = true;
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		yield return new WaitForSeconds (1.2f);
		GameObject.Find("flame (9)").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("flame (9)").GetComponent<Animator>().enabled = true;
		SfxPlayer.Instance.PlayTrack(String.Format("Sound/Sfx/Monster_Dead"));
		yield return new WaitForSeconds (.8f);
		EndingPhase ++;
		Debug.Log("EndingPhase is now: " + EndingPhase);
		SetupDialog(new List<String>(new String[] {
			"Burn, Damerel Burn!", 
			"The world is mine! Mwahahahaha"}),
		            String.Empty,
		            new List<Texture2D>(new Texture2D[] { GameData.getCharacterTexture, GameData.getCharacterTexture }),
		            new List<DialogBoxHud.Position>(new DialogBoxHud.Position[] { DialogBoxHud.Position.Left, DialogBoxHud.Position.Left}),
		            new List<String>(new String[] { GameData.CharacterName, GameData.CharacterName }),
		            new List<String>(new String[] { "CHARACTER", "CHARACTER" }));
	}

	/// <summary>
	/// Final run at double speed with the narrator portrait; its end in phase 15 plays the losing
	/// track and leads to the last dialog.
	/// </summary>
	void RunIntoDistance () {
		AnimationSpeed = 2.0f;
		AnimateCharacterAlongWaypoints (RunIntoDistance_waypoints, CharacterRenderer, CharacterAnimator, new List<String>(new String[] {
			"And so the hero was consumed by the crown's curse...", 
			"He set off on a rampage with the crown and the penant's power's and burnt the world to the groud, leaving no single human sould unscathed...",
			"(You will be brought back to the final fight, but any items you used will not be returned)"}), false,
		new List<DialogBoxHud.Position>(new DialogBoxHud.Position[] { DialogBoxHud.Position.Right, DialogBoxHud.Position.Right, DialogBoxHud.Position.Right }),
		new List<Texture2D>(new Texture2D[] { GameData.getEvilNaratorTexture(), GameData.getEvilNaratorTexture(), GameData.getEvilNaratorTexture() }),
		new List<String>(new String[] { string.Empty, string.Empty, string.Empty }),
		new List<String>(new String[] { "MORGOTH", "MORGOTH", "MORGOTH" }));
	}
}
