using UnityEngine;

/// <summary>
/// Options screen. Each setting has a pair or group of buttons, and the one matching GameData is
/// drawn white and made unclickable.
/// </summary>
public class Options_Setup : MonoBehaviour {

	/// <summary>
	/// Static, so the value survives scene loads. Start reads it only to choose which track to
	/// play.
	/// </summary>
	public static bool IsStartupMode = true;

	/// <summary>
	/// state true marks the button as the current choice: white, with its collider off so it can't
	/// be clicked again. false dims it and makes it clickable. Names must match scene objects, or
	/// Find returns null and this throws.
	/// </summary>
	private void SetButtonSate(string buttonName, string textName, bool state) {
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

	public void SetSFXState() {
		SetButtonSate("btnSfxOn", "TextSfxOn", GameData.SoundEnabled);
		SetButtonSate("btnSfxOff", "TextSfxOff", !GameData.SoundEnabled);
	}

	public void SetBGMstate() {
		SetButtonSate("btnMusicOn", "TextMusicOn", GameData.MusicEnabled);
		SetButtonSate("btnMusicOff", "TextMusicOff", !GameData.MusicEnabled);
	}

	public void SetFlashstate() {
		SetButtonSate("btnFlashingOn", "TextFlashingOn", GameData.FlashEnabled);
		SetButtonSate("btnFlashingOff", "TextFlashingOff", !GameData.FlashEnabled);
	}

	public void SetDifficultyState() {
		// Reset all four first, or a previously selected button would stay white and unclickable.
		// A Difficulty value outside the cases leaves all four dimmed and clickable.
		SetButtonSate("btnDifficultyEasy", "TextDifficultyEasy", false);
		SetButtonSate("btnDifficultyNormal", "TextDifficultyNormal", false);
		SetButtonSate("btnDifficultyHard", "TextDifficultyHard", false);
		SetButtonSate("btnDifficultyHardcore", "TextDifficultyHardcore", false);

		switch ((int)GameData.Difficulty) {
		case (int)GameData.DifficultyEnum.Easy:
			SetButtonSate("btnDifficultyEasy", "TextDifficultyEasy", true);
			break;
		case (int)GameData.DifficultyEnum.Normal:
			SetButtonSate("btnDifficultyNormal", "TextDifficultyNormal", true);
			break;
		case (int)GameData.DifficultyEnum.Hard:
			SetButtonSate("btnDifficultyHard", "TextDifficultyHard", true);
			break;
		case (int)GameData.DifficultyEnum.Hardcore:
			SetButtonSate("btnDifficultyHardcore", "TextDifficultyHardcore", true);
			break;
		}
	}

	public void SetStepModeState() {
		// Same reset-then-select order as the difficulty buttons.
		SetButtonSate("btnStepNone", "TextStepNone", false);
		SetButtonSate("btnStepLow", "TextStepLow", false);
		SetButtonSate("btnStepNormal", "TextStepNormal", false);
		SetButtonSate("btnStepHigh", "TextStepHigh", false);

		switch ((int)GameData.StepSetting) {
		case (int)GameData.StepSettingEnum.None:
			SetButtonSate("btnStepNone", "TextStepNone", true);
			break;
		case (int)GameData.StepSettingEnum.Low:
			SetButtonSate("btnStepLow", "TextStepLow", true);
			break;
		case (int)GameData.StepSettingEnum.Normal:
			SetButtonSate("btnStepNormal", "TextStepNormal", true);
			break;
		case (int)GameData.StepSettingEnum.High:
			SetButtonSate("btnStepHigh", "TextStepHigh", true);
			break;
		}
	}

	public void Start() {
		if (Options_Setup.IsStartupMode) {
			MusicPlayer.Instance.PlayTrack("Sound/F_Levelup", true);
		} else {
			MusicPlayer.Instance.PlayTrack("Sound/0_Intro", true);
		}

		// Besides hiding the box, this applies the current settings to every button, so it must
		// run on start.
		HideMessageBox();
	}

	/// <summary>
	/// The label's text and fontRatio must both be set before FormatText, which formats with them.
	/// </summary>
	public void ShowMessageBox(string text, float font = .07f) {
		GameObject.Find("MessageBoxLabel").GetComponent<GUIText>().text = text;
		GameObject.Find("MessageBoxLabel").GetComponent<StringFormatter>().fontRatio = font;
		GameObject.Find("MessageBoxLabel").GetComponent<StringFormatter>().FormatText();

		GameObject.Find("Title").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 1f);
		GameObject.Find("Title_Music").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 1f);
		GameObject.Find("Title_Sfx").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 1f);
		// Alpha 0 hides the flashing and difficulty titles outright, while the other titles are
		// only greyed.
		GameObject.Find("Title_Flashing").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 0f);
		GameObject.Find("Title_Difficulty").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 0f);
		GameObject.Find("Title_Step").GetComponent<GUIText>().color = new Color(.25f, 0.25f, 0.25f, 1f);
		GameObject.Find("GreyOverlay").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("btnYes").GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("btnYes").GetComponent<BoxCollider2D>().enabled = true;
		GameObject.Find("MessageBoxBackground").GetComponent<SpriteRenderer>().enabled = true;

		// Every option collider is turned off, including Continue, so only btnYes takes clicks
		// while the box is up.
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

		GameObject.Find("TextFlashingOn").GetComponent<GUIText>().enabled = false;
		GameObject.Find("TextFlashingOff").GetComponent<GUIText>().enabled = false;
		GameObject.Find("TextDifficultyEasy").GetComponent<GUIText>().enabled = false;
		GameObject.Find("TextDifficultyNormal").GetComponent<GUIText>().enabled = false;
		GameObject.Find("TextDifficultyHard").GetComponent<GUIText>().enabled = false;
		GameObject.Find("TextDifficultyHardcore").GetComponent<GUIText>().enabled = false;
	}

	/// <summary>
	/// Undoes ShowMessageBox, then re-syncs the buttons.
	/// </summary>
	public void HideMessageBox() {
		GameObject.Find("MessageBoxLabel").GetComponent<GUIText>().text = string.Empty;

		GameObject.Find("Title").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		GameObject.Find("Title_Music").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		GameObject.Find("Title_Sfx").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		GameObject.Find("Title_Flashing").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		GameObject.Find("Title_Difficulty").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		GameObject.Find("Title_Step").GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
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

		// These must run last. ShowMessageBox left every option collider off, and only these
		// re-enable the non-selected ones.
		SetSFXState();
		SetBGMstate();
		SetFlashstate();
		SetDifficultyState();
		SetStepModeState();
	}
	
}
