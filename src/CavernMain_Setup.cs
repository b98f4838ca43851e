/*
 * Runs the training screen, where the trainer talks to the player and offers fights at four
 * difficulties. Start computes three level ranges from the saved current level. It then calls
 * HideMessageBox, which reads those ranges and sets which difficulty buttons are drawn and
 * clickable. Finally it picks a dialog from GameData.IntroPhase, saved HP, failed attempts and
 * steps, and hands it to the dialog window through MakeShopOwnerTalk. Update handles Escape: it
 * closes the yes/no box when the grey overlay shows it is open, and otherwise leaves for the city
 * map or blocks leaving during the tutorial.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class CavernMain_Setup : MonoBehaviour {
	public SpriteRenderer messageBoxFrame;
	public SpriteRenderer greyOverlay;
	public GUIText messageBoxLabel;
	public GUIText dialogText;
	public GUIText backText;
	
	public GUIText fightTextVeryEasy;
	public SpriteRenderer iconFightVeryEasy;
	public BoxCollider2D btnVeryEasyCollider;
	public SpriteRenderer btnVeryEasyRenderer;
	
	public GUIText fightTextEasy;
	public SpriteRenderer iconFightEasy;
	public BoxCollider2D btnEasyCollider;
	public SpriteRenderer btnEasyRenderer;
	
	public GUIText fightTextNormal;
	public SpriteRenderer iconFightNormal;
	public BoxCollider2D btnNormalCollider;
	public SpriteRenderer btnNormalRenderer;
	
	public GUIText fightTextEmbarassing;
	public SpriteRenderer iconFightEmbarassing;
	public BoxCollider2D btnEmbarassingCollider;
	public SpriteRenderer btnEmbarassingRenderer;
	
	public BoxCollider2D btnBackCollider;
	public BoxCollider2D btnYesCollider;
	public BoxCollider2D btnNoCollider;
	public SpriteRenderer btnBackRenderer;
	public SpriteRenderer btnYesRenderer;
	public SpriteRenderer btnNoRenderer;
		
	/// <summary>
	/// The range fields start at -1 and are set only in Start. HideMessageBox counts a range as
	/// unlocked only when its High is above zero, so before Start runs every optional range reads
	/// as locked.
	/// </summary>
	private int EmbarassingLevel_Low = -1;
	private int EmbarassingLevel_High = -1;
	
	private int VeryEasyLevel_Low = -1;
	private int VeryEasyLevel_High = -1;
	
	private int EasyLevel_Low = -1;
	private int EasyLevel_High = -1;
	
	
	// Update is called once per frame
	void Update () {
		// The grey overlay serves as the "message box open" flag: ShowMessageBox enables it and
		// HideMessageBox disables it.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(greyOverlay.enabled == true){
				//first dialog refusal
				if(GameData.IntroPhase == 9){
					// In phase 9 Escape closes the box but does not let the player leave; the
					// trainer repeats the tutorial prompt instead.
					HideMessageBox();
					List<string> text = new List<string>();
					text.Add("We need some one to find Jazak! Train with me.");
					text.Add("(Tap on \"Normal\" to beat a monster)");
					MakeShopOwnerTalk(text);
					
				}else if(GameData.IntroPhase == 10)
				{
					
				}else if(GameData.IntroPhase == 13)
				{
					
				}else{						
					// Outside the tutorial phases, Escape on an open box closes it and the trainer
					// answers as if the player declined.
					HideMessageBox();
					List<string> text = new List<string>();
					text.Add("Come back if you change your mind...");
					MakeShopOwnerTalk(text);
				}
			}else{
			
			
				//first dialog refusal
				if(GameData.IntroPhase == 9){
						// With no box open, phase 9 still blocks leaving and repeats the prompt.
						List<string> text = new List<string>();
						text.Add("We need some one to find Jazak! Train with me.");
						text.Add("(Tap on \"Normal\" to beat a monster)");
						MakeShopOwnerTalk(text);
					
				}else if(GameData.IntroPhase == 10){
					// Phase 10 is moved to 11 before the map loads. On a later visit Start then
					// skips the tutorial-result branch and falls through to the normal step check.
					GameData.IntroPhase ++;
					SceneManager.LoadScene("CityMapScene");
				}else if(GameData.IntroPhase == 13)
				{
					// Phase 13 is left unchanged, so this screen keeps showing the game-over state
					// on each visit.
					SceneManager.LoadScene("CityMapScene");
				
				}else{			
					SceneManager.LoadScene("CityMapScene");	
				}
			}
		}
	}
	// Use this for initialization
	void Start () {	
		DialogBoxHud.CurrentVoiceId = string.Empty;
				
		// This must run before HideMessageBox, because it fills any references that were not
		// assigned in the inspector.
		LoadComponents();
		
		//Set encounter levels
		EmbarassingLevel_Low = System.Math.Max(1, GameData._SavedData.CurrentLevel -25);
		EmbarassingLevel_High = GameData._SavedData.CurrentLevel -16;
		
		VeryEasyLevel_Low = System.Math.Max(1, GameData._SavedData.CurrentLevel -15);
		VeryEasyLevel_High = GameData._SavedData.CurrentLevel -6;
		
		EasyLevel_Low = System.Math.Max(1, GameData._SavedData.CurrentLevel -5);
		EasyLevel_High = GameData._SavedData.CurrentLevel - 1;
		
		// Sets the button states from the ranges just computed, before any dialog opens.
		HideMessageBox();
		
		if(GameData.IntroPhase == 9){
			List<string> text = new List<string>();
			text.Add("Hey, glad you could make it!");
			text.Add("I heard about what happened...");
			text.Add("About that monster and Jazak's disapearing");
			text.Add("Please let me teach you how to fight!");
			text.Add("(Tap on \"Normal\" to beat a monster)");
			MakeShopOwnerTalk(text);
			
		}else if(GameData.IntroPhase == 10){
			// Phase 10 means the tutorial fight has just ended, and HP at or below 1 counts as a
			// loss. Failure counts are tested from highest to lowest, because testing 1 first
			// would also catch 2 and 3. With 3 or more failures it is game over. With 2 or with 1
			// the player is healed and sent back to phase 9. Anything else, including low HP with
			// zero recorded failures, takes the win branch.
			if(GameData._SavedData.CurrentHP <= 1 && GameData.FailedTutorialFightAttempts >= 3){
				MusicPlayer.Instance.PlayTrack("Sound/0_Intro", true);
				List<string> text = new List<string>();
				text.Add("I guess we can't all be heros after all...");
				text.Add("GAME OVER");
				text.Add("(Tap on \"Back to Map\" to continue)");
				MakeShopOwnerTalk(text);
				
				// Phase 13 is set only here. Escape then loads the map without changing it.
				GameData.IntroPhase = 13;
			}else if(GameData._SavedData.CurrentHP <= 1 && GameData.FailedTutorialFightAttempts >= 2){
				// Healing and resetting to phase 9 makes Escape block leaving again, so the player
				// must retry the Normal fight.
				GameData._SavedData.CurrentHP = GameData.MaxHp;
				GameData.IntroPhase = 9;
				MusicPlayer.Instance.PlayTrack("Sound/0_Intro", true);
				List<string> text = new List<string>();
				text.Add("Now you must be losing on purpose...");
				text.Add("I patched you up so you can try again one last time");
				text.Add("(Tap on \"Normal\" to beat a monster)");
				MakeShopOwnerTalk(text);
				
			}else if(GameData._SavedData.CurrentHP <= 1 && GameData.FailedTutorialFightAttempts >= 1){
				MusicPlayer.Instance.PlayTrack("Sound/0_Intro", true);
				GameData._SavedData.CurrentHP = GameData.MaxHp;
				GameData.IntroPhase = 9;
				
				List<string> text = new List<string>();
				text.Add("Are you ok?");
				text.Add("The trick is to wait for your power gauge to increase before attacking");
				text.Add("I patched you up so you can try again");
				text.Add("(Tap on \"Normal\" to beat a monster)");
				MakeShopOwnerTalk(text);
				
			}else{
				// In the win branch the phase stays 10, so the next Escape advances it to 11 and
				// leaves for the map.
				MusicPlayer.Instance.PlayTrack("Sound/0_Intro", true);
				GameData._SavedData.CurrentHP = GameData.MaxHp;
				List<string> text = new List<string>();
				text.Add("Now you know what it feels like to win!");
				text.Add("Come back anytime you need to train");
				text.Add("Anyways, I'll patch you up and give you this club.");
				text.Add("Go back to your house to equip it");
				text.Add("(Tap on \"Back to Map\" to continue)");
				MakeShopOwnerTalk(text);
			}
		
		}else if(GameData._SavedData.CurrentSteps >= GameData.StepsForNextBattle(GameData.CurrentEncounterLevel)){
			
			// Each optional range shows LOCKED unless its High is above zero. It shows a single
			// level when Low equals High, and "Low to High" otherwise. Once High is positive, Low
			// never exceeds it. Example at level 7: Embarassing is locked, Very Easy shows
			// "Lvl.1", and Easy shows "Lvl.2 to Lvl.6".
			string strEmbarassing = "\r\n\t-Emb: LOCKED";
			if(EmbarassingLevel_Low == EmbarassingLevel_High && EmbarassingLevel_High > 0){
				strEmbarassing = "\r\n\t-Emb: Lvl." + EmbarassingLevel_Low;
			}else if(EmbarassingLevel_Low < EmbarassingLevel_High && EmbarassingLevel_High > 0){
				strEmbarassing = "\r\n\t-Emb: Lvl." + EmbarassingLevel_Low + " to Lvl." + EmbarassingLevel_High;
			}
			
			string strVeryEasy = "\r\n\t-V. Easy: LOCKED";
			if(VeryEasyLevel_Low == VeryEasyLevel_High && VeryEasyLevel_High > 0){
				strVeryEasy = "\r\n\t-V. Easy: Lvl." + VeryEasyLevel_Low;
			}else if(VeryEasyLevel_Low < VeryEasyLevel_High && VeryEasyLevel_High > 0){
				strVeryEasy = "\r\n\t-V. Easy: Lvl." + VeryEasyLevel_Low + " to Lvl." + VeryEasyLevel_High;
			}
			
			string strEasy = "\r\n\t-Easy: LOCKED";
			if(EasyLevel_Low == EasyLevel_High && EasyLevel_High > 0){
				strEasy = "\r\n\t-Easy: Lvl." + EasyLevel_Low;
			}else if(EasyLevel_Low < EasyLevel_High && EasyLevel_High > 0){
				strEasy = "\r\n\t-Easy: Lvl." + EasyLevel_Low + " to Lvl." + EasyLevel_High;
			}
			
			
			// Normal always fights at the current level and is never locked.
			string strNormal = "\r\n\t-Normal: Lvl." + GameData._SavedData.CurrentLevel;
			
			// The step cost is added to the prompt only when a step setting other than None is
			// active.
			if(GameData.StepSetting == (int)GameData.StepSettingEnum.None){
				List<string> text = new List<string>();
				text.Add("Do you wish to train? " + strEmbarassing + strVeryEasy + strEasy + strNormal);
				MakeShopOwnerTalk(text);
			}else{
				List<string> text = new List<string>();
				text.Add("Do you wish to train? " + "(Cost: " + GameData.StepsForNextBattle(GameData.CurrentEncounterLevel) + " steps)" + strEmbarassing + strVeryEasy + strEasy + strNormal);
				MakeShopOwnerTalk(text);
			}			
		}else{
			List<string> text = new List<string>();
			// Shows how many steps are still needed. Example: if 50 are required and 30 are saved,
			// it reads "Only 20 steps".
			text.Add("Only " + (GameData.StepsForNextBattle(GameData.CurrentEncounterLevel) - GameData._SavedData.CurrentSteps)  + " steps before you can train here.");
			MakeShopOwnerTalk(text);
		}
	}
	
	/// <summary>
	/// Loads a dialog into the DialogBox on the scene object named DialogWindow. It adds one Right
	/// position and one arena-keeper sprite per line of text, so the three lists stay the same
	/// length, then calls Initialize. Each call replaces the previous lists. The caller's list
	/// object is assigned directly, not copied.
	/// </summary>
	public void MakeShopOwnerTalk(List<string> text)
	{
		DialogBox d = GameObject.Find("DialogWindow").GetComponent<DialogBox>();
		Sprite s = GameData.getArenaKeeperSprite();
		d.TextOffset = 0.2f;
		d.entryPosition = new List<DialogBox.Position>();
		d.entrySprites = new List<Sprite>();
		for(int i=0; i<text.Count; i++)
		{
			d.entryPosition.Add(DialogBox.Position.Right);
			d.entrySprites.Add(s);
		}
		d.entrytext = text;
		d.Initialize();
	}
	
	/// <summary>
	/// Opens a confirmation box with the grey overlay and frame, and darkens the back and dialog
	/// text. The four difficulty buttons and Back stay drawn but have their colliders off, so only
	/// Yes and No can be tapped. The difficulty labels are cleared while the box is up.
	/// </summary>
	public void ShowMessageBox(string messageBoxText){
		backText.color = new Color(0.05f,0.05f,0.05f);
		
		messageBoxLabel.text = messageBoxText;	
		fightTextVeryEasy.text = string.Empty;
		fightTextEasy.text = string.Empty;
		fightTextNormal.text = string.Empty;
		fightTextEmbarassing.text = string.Empty;
		
		dialogText.color = new Color(0.05f,0.05f,0.05f);
		messageBoxLabel.GetComponent<StringFormatter>().FormatText();
		
		btnVeryEasyRenderer.enabled = true;
		btnVeryEasyCollider.enabled = false;
		
		btnEasyRenderer.enabled = true;
		btnEasyCollider.enabled = false;
		
		btnNormalRenderer.enabled = true;
		btnNormalCollider.enabled = false;
		
		btnEmbarassingRenderer.enabled = true;
		btnEmbarassingCollider.enabled = false;
			
		btnYesRenderer.enabled = true;
		btnYesCollider.enabled = true;
		btnNoRenderer.enabled = true;
		btnNoCollider.enabled = true;
		greyOverlay.enabled = true;	
		btnBackRenderer.enabled = true;
		btnBackCollider.enabled = false;
		messageBoxFrame.enabled = true;
	}
	/// <summary>
	/// Closes the box and restores the text colours. It then applies one of three button layouts,
	/// chosen by tutorial phase and step count.
	/// </summary>
	public void HideMessageBox(){
		backText.color = Color.blue;
		dialogText.color = Color.white;
		messageBoxLabel.text = string.Empty;
		
		messageBoxFrame.enabled = false;
		greyOverlay.enabled = false;	
		btnYesRenderer.enabled = false;
		btnYesCollider.enabled = false;
		btnNoRenderer.enabled = false;
		btnNoCollider.enabled = false;
		
		// This layout applies only outside the tutorial (phase 0 or below) and only when enough
		// steps are saved. An optional range with High above zero gets full colour and a live
		// collider. Otherwise it is drawn at 0.25 grey with no collider. Normal is always live
		// here.
		if(GameData._SavedData.CurrentSteps >= GameData.StepsForNextBattle(GameData.CurrentEncounterLevel) && GameData.IntroPhase <= 0){
			
			if(EmbarassingLevel_High > 0){		
				iconFightEmbarassing.enabled = true;
				iconFightEmbarassing.color = new Color(1f,1f,1f);
				btnEmbarassingRenderer.enabled = true;
				btnEmbarassingRenderer.color = new Color(1f,1f,1f);
				btnEmbarassingCollider.enabled = true;
				
				fightTextEmbarassing.text = "EMBARASSING";
			}else{		
			
				iconFightEmbarassing.enabled = true;
				iconFightEmbarassing.color = new Color(0.25f,0.25f,0.25f);
				btnEmbarassingRenderer.enabled = true;
				btnEmbarassingRenderer.color = new Color(0.25f,0.25f,0.25f);
				btnEmbarassingCollider.enabled = false;
				
				fightTextEmbarassing.text = "EMBARASSING";
			}
			if(VeryEasyLevel_High > 0){
				iconFightVeryEasy.enabled =true;
				iconFightVeryEasy.color = new Color(1f,1f,1f);
				btnVeryEasyRenderer.enabled = true;
				btnVeryEasyRenderer.color = new Color(1f,1f,1f);
				btnVeryEasyCollider.enabled = true;
				
				fightTextVeryEasy.text = "VERY EASY";
			}else{				
				
				iconFightVeryEasy.enabled =true;
				iconFightVeryEasy.color = new Color(0.25f,0.25f,0.25f);
				btnVeryEasyRenderer.enabled = true;
				btnVeryEasyRenderer.color = new Color(0.25f,0.25f,0.25f);
				btnVeryEasyCollider.enabled = false;
				
				fightTextVeryEasy.text = "VERY EASY";
			}
			if(EasyLevel_High > 0){
				iconFightEasy.enabled = true;
				iconFightEasy.color = new Color(1f,1f,1f);
				btnEasyRenderer.enabled = true;
				btnEasyRenderer.color = new Color(1f,1f,1f);
				btnEasyCollider.enabled = true;
				
				fightTextEasy.text = "EASY";
			}else{	
				
				iconFightEasy.enabled = true;
				iconFightEasy.color = new Color(0.25f,0.25f,0.25f);
				btnEasyRenderer.enabled = true;
				btnEasyRenderer.color = new Color(0.25f,0.25f,0.25f);
				btnEasyCollider.enabled = false;
				
				fightTextEasy.text = "EASY";
			}

			iconFightNormal.enabled =true;
			btnNormalRenderer.enabled = true;
			btnNormalCollider.enabled = true;
			fightTextNormal.text = "NORMAL";
			
		}else if (GameData.IntroPhase > 0){
			// During any tutorial phase the optional icons are hidden and their buttons are greyed
			// and unclickable, whatever the step count. Normal is the only fight that can be
			// started.
			iconFightEmbarassing.enabled = false;
			iconFightEmbarassing.color = new Color(0.25f,0.25f,0.25f);
			btnEmbarassingRenderer.enabled = true;
			btnEmbarassingRenderer.color = new Color(0.25f,0.25f,0.25f);
			btnEmbarassingCollider.enabled = false;	
			fightTextEmbarassing.text = "EMBARASSING";
			
			iconFightVeryEasy.enabled =false;
			iconFightVeryEasy.color = new Color(0.25f,0.25f,0.25f);
			btnVeryEasyRenderer.enabled = true;
			btnVeryEasyRenderer.color = new Color(0.25f,0.25f,0.25f);
			btnVeryEasyCollider.enabled = false;
				
			fightTextVeryEasy.text = "VERY EASY";			
			
			iconFightEasy.enabled = false;
			iconFightEasy.color = new Color(0.25f,0.25f,0.25f);
			btnEasyRenderer.enabled = true;
			btnEasyRenderer.color = new Color(0.25f,0.25f,0.25f);
			btnEasyCollider.enabled = false;
			fightTextEasy.text = "EASY";
			
			iconFightNormal.enabled =true;
			btnNormalRenderer.enabled = true;
			btnNormalCollider.enabled = true;
			fightTextNormal.text = "NORMAL";
		}else{
			//Disables the Collider and clears text
			iconFightVeryEasy.enabled = false;
			// The remaining case is phase 0 or below without enough steps: all four fight buttons,
			// icons and labels are hidden.
			btnVeryEasyRenderer.enabled = false;
			btnVeryEasyCollider.enabled = false;
			fightTextVeryEasy.text = string.Empty;
			
			iconFightEasy.enabled = false;
			btnEasyRenderer.enabled = false;
			btnEasyCollider.enabled = false;
			fightTextEasy.text = string.Empty;
			
			iconFightNormal.enabled = false;
			btnNormalRenderer.enabled = false;
			btnNormalCollider.enabled = false;
			fightTextNormal.text = string.Empty;
			
			iconFightEmbarassing.enabled = false;
			btnEmbarassingRenderer.enabled = false;
			btnEmbarassingCollider.enabled = false;
			fightTextEmbarassing.text = string.Empty;
		}
		
		// Back is re-enabled in all three layouts, including tutorial phases.
		btnBackRenderer.enabled = true;
		btnBackCollider.enabled = true;
	}
	
	/// <summary>
	/// Fills only the fields left unassigned, by looking up scene objects by name. Each button's
	/// collider and renderer come from the same object. If a named object is missing, Find returns
	/// null and the following GetComponent call throws.
	/// </summary>
	private void LoadComponents(){
		if(fightTextVeryEasy == null){
			fightTextVeryEasy = GameObject.Find("FightText_VeryEasy").GetComponent<GUIText>();
		}		
		if(iconFightVeryEasy == null){
			iconFightVeryEasy = GameObject.Find("iconFight_VeryEasy").GetComponent<SpriteRenderer>();
		}
		if(btnVeryEasyCollider == null){
			btnVeryEasyCollider = GameObject.Find("Button_VeryEasy").GetComponent<BoxCollider2D>();	
		}
		if(btnVeryEasyRenderer == null){
			btnVeryEasyRenderer = GameObject.Find("Button_VeryEasy").GetComponent<SpriteRenderer>();	
		}	
		
		if(fightTextEasy == null){
			fightTextEasy = GameObject.Find("FightText_Easy").GetComponent<GUIText>();
		}
		if(iconFightEasy == null){
			iconFightEasy = GameObject.Find("iconFight_Easy").GetComponent<SpriteRenderer>();
		}
		if(btnEasyCollider == null){
			btnEasyCollider = GameObject.Find("Button_Easy").GetComponent<BoxCollider2D>();	
		}	
		if(btnEasyRenderer == null){
			btnEasyRenderer = GameObject.Find("Button_Easy").GetComponent<SpriteRenderer>();	
		}
		
		if(fightTextNormal == null){
			fightTextNormal = GameObject.Find("FightText_Normal").GetComponent<GUIText>();
		}
		if(iconFightNormal == null){
			iconFightNormal = GameObject.Find("iconFight_Normal").GetComponent<SpriteRenderer>();
		}
		if(btnNormalCollider == null){
			btnNormalCollider = GameObject.Find("Button_Normal").GetComponent<BoxCollider2D>();	
		}
		if(btnNormalRenderer == null){
			btnNormalRenderer = GameObject.Find("Button_Normal").GetComponent<SpriteRenderer>();

		}
		
		if(fightTextEmbarassing == null){
			fightTextEmbarassing = GameObject.Find("FightText_Embarassing").GetComponent<GUIText>();
		}		
		if(iconFightEmbarassing == null){
			iconFightEmbarassing = GameObject.Find("iconFight_Embarassing").GetComponent<SpriteRenderer>();
		}
		if(btnEmbarassingCollider == null){
			btnEmbarassingCollider = GameObject.Find("Button_Embarassing").GetComponent<BoxCollider2D>();	
		}
		if(btnEmbarassingRenderer == null){
			btnEmbarassingRenderer = GameObject.Find("Button_Embarassing").GetComponent<SpriteRenderer>();	
		}
		if(backText == null){
			backText= GameObject.Find("BackText").GetComponent<GUIText>();
		}
	
		if(messageBoxLabel == null){
			messageBoxLabel = GameObject.Find("MessageBoxLabel").GetComponent<GUIText>();
		}	
	
		if(dialogText == null){
			dialogText = GameObject.Find("TextArea").GetComponent<GUIText>();
		}
		if(messageBoxFrame == null){
			messageBoxFrame = GameObject.Find("MessageBoxBackground").GetComponent<SpriteRenderer>();
		}
		if(greyOverlay == null){			
			greyOverlay = GameObject.Find("GreyOverlay").GetComponent<SpriteRenderer>();
		}
		if(btnYesCollider == null){
			btnYesCollider = GameObject.Find("btnYes").GetComponent<BoxCollider2D>();	
		}
		if(btnYesRenderer== null){
			btnYesRenderer = GameObject.Find("btnYes").GetComponent<SpriteRenderer>();	
		}
		if(btnNoCollider == null){
			btnNoCollider = GameObject.Find("btnNo").GetComponent<BoxCollider2D>();
		}
		if(btnNoRenderer == null){
			btnNoRenderer = GameObject.Find("btnNo").GetComponent<SpriteRenderer>();
		}
		if(btnBackCollider == null){
			btnBackCollider = GameObject.Find("ButtonBack").GetComponent<BoxCollider2D>();
		}
		if(btnBackRenderer == null){
			btnBackRenderer = GameObject.Find("ButtonBack").GetComponent<SpriteRenderer>();
		}
	}
}
