using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Buttons of the character's house (Home_Main): Equip, Options, Reset and Back. Reset clears the
/// saved data only after it has been pressed ResetPresses times, counted in GameData.ResetButtonCounter.
/// </summary>
public class HomeMain_Input : MonoBehaviour {
	private const int ResetPresses = 3;
	public string ButtonId = string.Empty;

	void OnMouseUp() {
		if (ButtonId == "Equip") {
			SfxPlayer.Instance.PlayMenuBeep();
			SceneManager.LoadScene("Home_Equip");
		} else if (ButtonId == "Options") {
			SfxPlayer.Instance.PlayMenuBeep();
			Options_Setup.IsStartupMode = false;
			SceneManager.LoadScene("_MainOptions");
		} else if (ButtonId == "Reset") {
			SfxPlayer.Instance.PlayNoBeep();
			GameData.ResetButtonCounter++;
			if (GameData.ResetButtonCounter < ResetPresses) {
				return;
			}
			GameData.ResetGame();
			SaveDataManager.Instance.Save();
			SceneManager.LoadScene("_Splash");
		} else if (ButtonId == "Back") {
			SfxPlayer.Instance.PlayBackToMapBeep();
			// The house is the tutorial's last stop: the map takes phase 12 as the tutorial passed.
			if (GameData.IntroPhase == 11) {
				GameData.IntroPhase = 12;
			}
			SaveDataManager.Instance.Save();
			SceneManager.LoadScene("CityMapScene");
		}
	}
}
