/*
 * Drives the options screen, where each setting is a group of buttons. The active choice is drawn
 * highlighted and made unclickable, and the other choices are dark and clickable. The Set*State
 * methods read current values from GameData and repaint their groups, and HideMessageBox finishes
 * by calling all of them. A modal message box is shown by dimming titles, showing an overlay and
 * disabling option colliders, and it is hidden by reversing those steps. Start chooses the music
 * track from IsStartupMode and begins with the box hidden.
 */
using UnityEngine;

public class Options_Setup : MonoBehaviour {

	/// <summary>
	/// Static, so it keeps its value across scene loads; Start reads it to choose which track
	/// plays.
	/// </summary>
	public static bool IsStartupMode = true;

	/// <summary>
	/// Each named object must exist in the scene, since every Find result is used at once. True
	/// marks the selected option: white sprite, black text, and collider off so it cannot be chosen
	/// again. False gives a dark grey sprite, white text and an active collider.
	/// </summary>
	private void SetButtonState(string buttonName, string textName, bool state) {
		if (state == true) {
			GameObject.Find(buttonName).GetComponent<SpriteRenderer>().color = Color.white;
			GameObject.Find(buttonName).GetComponent<BoxCollider2D>().enabled = false;
			GameObject.Find(textName).GetComponent<GUIText>().color = Color.black;
		} else {
			GameObject.Find(buttonName).GetComponent<SpriteRenderer>().color = new Color(.15f, .15f, .15f, 1f);
			GameObject.Find(buttonName).GetComponent<BoxCollider2D>().enabled = true;
			GameObject.Find(textName).GetComponent<GUIText>().color = Color.white;
		}
	}

	/// <summary>
	/// The On and Off buttons get opposite states, so exactly one of each pair is selected.
	/// </summary>
	public void SetSFXState() {
		SetButtonState("btnSfxOn", "TextSfxOn", GameData.SoundEnabled);
		SetButtonState("btnSfxOff", "TextSfxOff", !GameData.SoundEnabled);
	}

	public void SetBGMstate() {
		SetButtonState("btnMusicOn", "TextMusicOn", GameData.MusicEnabled);
		SetButtonState("btnMusicOff", "TextMusicOff", !GameData.MusicEnabled);
	}

	public void SetFlashstate() {
		SetButtonState("btnFlashingOn", "TextFlashingOn", GameData.FlashEnabled);
		SetButtonState("btnFlashingOff", "TextFlashingOff", !GameData.FlashEnabled);
	}

	public void SetDifficultyState() {
		// All four are reset to unselected first, so only the matching one ends up highlighted. A
		// Difficulty value that matches no case leaves all four unselected and clickable.
		SetButtonState("btnDifficultyEasy", "TextDifficultyEasy", false);
		SetButtonState("btnDifficultyNormal", "TextDifficultyNormal", false);
		SetButtonState("btnDifficultyHard", "TextDifficultyHard", false);
		SetButtonState("btnDifficultyHardcore", "TextDifficultyHardcore", false);

		switch (GameData.Difficulty) {
		case (int)GameData.DifficultyEnum.Easy:
			SetButtonState("btnDifficultyEasy", "TextDifficultyEasy", true);
			break;
		case (int)GameData.DifficultyEnum.Normal:
			SetButtonState("btnDifficultyNormal", "TextDifficultyNormal", true);
			break;
		case (int)GameData.DifficultyEnum.Hard:
			SetButtonState("btnDifficultyHard", "TextDifficultyHard", true);
			break;
		case (int)GameData.DifficultyEnum.Hardcore:
			SetButtonState("btnDifficultyHardcore", "TextDifficultyHardcore", true);
			break;
		}
	}

	public void SetStepModeState() {
		// Uses the same reset-then-select pattern as difficulty, driven by GameData.StepSetting.
		SetButtonState("btnStepNone", "TextStepNone", false);
		SetButtonState("btnStepLow", "TextStepLow", false);
		SetButtonState("btnStepNormal", "TextStepNormal", false);
		SetButtonState("btnStepHigh", "TextStepHigh", false);

		switch (GameData.StepSetting) {
		case (int)GameData.StepSettingEnum.None:
			SetButtonState("btnStepNone", "TextStepNone", true);
			break;
		case (int)GameData.StepSettingEnum.Low:
			SetButtonState("btnStepLow", "TextStepLow", true);
			break;
		case (int)GameData.StepSettingEnum.Normal:
			SetButtonState("btnStepNormal", "TextStepNormal", true);
			break;
		case (int)GameData.StepSettingEnum.High:
			SetButtonState("btnStepHigh", "TextStepHigh", true);
			break;
		}
	}

	public void Start() {
		if (Options_Setup.IsStartupMode) {
			MusicPlayer.Instance.PlayTrack("Sound/F_Levelup", true);
		} else {
			MusicPlayer.Instance.PlayTrack("Sound/0_Intro", true);
		}

		// Hiding the box on start also paints every button group from the current settings.
		HideMessageBox();
	}

	public void ShowMessageBox(string text, float font = .07f) {
		GameObject.Find("MessageBoxLabel").GetComponent<GUIText>().text = text;
		// The font value sets the StringFormatter fontRatio, which has to be assigned before
		// FormatText runs so the label is laid out at that size.
		GameObject.Find("MessageBoxLabel").GetComponent<StringFormatter>().fontRatio = font;
		GameObject.Find("MessageBoxLabel").GetComponent<StringFormatter>().FormatText();

		GameObject.Find("Title").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 1f);
		GameObject.Find("Title_Music").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 1f);
		GameObject.Find("Title_Sfx").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 1f);
		// The Flashing and Difficulty titles get alpha 0 and vanish, while the other titles are
		// only dimmed to dark grey.
		GameObject.Find("Title_Flashing").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 0f);
		GameObject.Find("Title_Difficulty").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 0f);
		GameObject.Find("Title_Step").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 1f);
		GameObject.Find("GreyOverlay").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("btnYes").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("btnYes").GetComponent<BoxCollider2D>().enabled = true;
		GameObject.Find("MessageBoxBackground").GetComponent<SpriteRenderer>().enabled = true;

		// Every option collider and btnContinue are disabled, so only btnYes takes clicks while
		// the box is up.
		GameObject.Find("btnMusicOn").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnMusicOff").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnSfxOn").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnSfxOff").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnFlashingOn").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnFlashingOff").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnDifficultyEasy").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnDifficultyNormal").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnDifficultyHard").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnDifficultyHardcore").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnStepNone").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnStepLow").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnStepNormal").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("btnStepHigh").GetComponent<BoxCollider2D>().enabled = false;

		GameObject.Find("btnContinue").GetComponent<BoxCollider2D>().enabled = false;

		// Only the Flashing and Difficulty option texts are hidden; the other option texts stay
		// visible.
		GameObject.Find("TextFlashingOn").GetComponent<GUIText>().enabled = false;
		GameObject.Find("TextFlashingOff").GetComponent<GUIText>().enabled = false;
		GameObject.Find("TextDifficultyEasy").GetComponent<GUIText>().enabled = false;
		GameObject.Find("TextDifficultyNormal").GetComponent<GUIText>().enabled = false;
		GameObject.Find("TextDifficultyHard").GetComponent<GUIText>().enabled = false;
		GameObject.Find("TextDifficultyHardcore").GetComponent<GUIText>().enabled = false;
	}

	public void HideMessageBox() {
		GameObject.Find("MessageBoxLabel").GetComponent<GUIText>().text = string.Empty;

		GameObject.Find("Title").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		GameObject.Find("Title_Music").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		GameObject.Find("Title_Sfx").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		GameObject.Find("Title_Flashing").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		GameObject.Find("Title_Difficulty").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		GameObject.Find("Title_Step").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		// Restores everything ShowMessageBox changed except the option colliders, which the calls
		// below handle.
		GameObject.Find("TextFlashingOn").GetComponent<GUIText>().enabled = true;
		GameObject.Find("TextFlashingOff").GetComponent<GUIText>().enabled = true;
		GameObject.Find("TextDifficultyEasy").GetComponent<GUIText>().enabled = true;
		GameObject.Find("TextDifficultyNormal").GetComponent<GUIText>().enabled = true;
		GameObject.Find("TextDifficultyHard").GetComponent<GUIText>().enabled = true;
		GameObject.Find("TextDifficultyHardcore").GetComponent<GUIText>().enabled = true;
		GameObject.Find("GreyOverlay").GetComponent<SpriteRenderer>().enabled = false;
		GameObject.Find("btnYes").GetComponent<SpriteRenderer>().enabled = false;
		GameObject.Find("btnYes").GetComponent<BoxCollider2D>().enabled = false;
		GameObject.Find("MessageBoxBackground").GetComponent<SpriteRenderer>().enabled = false;

		GameObject.Find("btnContinue").GetComponent<BoxCollider2D>().enabled = true;

		// These calls re-enable the option colliders, because SetButtonState turns a collider back
		// on only for unselected options and leaves the selected ones inactive.
		SetSFXState();
		SetBGMstate();
		SetFlashstate();
		SetDifficultyState();
		SetStepModeState();
	}
	
}
