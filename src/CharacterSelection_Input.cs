using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Class buttons of CharacterSelectionScene; ButtonId is the class (WARRIOR_M, WARRIOR_F, THIEF_M,
/// THIEF_F, PRIEST_M, PRIESTESS_F). ResetGame starts the new game and its intro, so it runs before
/// the class is set, as it clears SelectedCharacter.
/// </summary>
public class CharacterSelection_Input : MonoBehaviour {
	public string ButtonId = string.Empty;

	void OnMouseUp() {
		SfxPlayer.Instance.PlayYesBeep();
		GameData.ResetGame();
		GameData._SavedData.SelectedCharacter = ButtonId;
		SaveDataManager.Instance.Save();
		SceneManager.LoadScene("CityMapScene");
	}
}
