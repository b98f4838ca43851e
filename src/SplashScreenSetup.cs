using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashScreenSetup : MonoBehaviour {

	public SplashScreenSetup()
	{
	}

	// Adjust the display of the title by enlarging it for high DPI displays
	void AdjustTitle()
	{
        var title = GameObject.Find("Title").GetComponent<UnityEngine.UI.Text>();
        var subtitle = GameObject.Find("Subtitle").GetComponent<UnityEngine.UI.Text>();

        // Font size tracks screen height; at 1080 px the title gets 72 and the subtitle 36.
        title.fontSize = Screen.height / 15;
        title.resizeTextMaxSize = Screen.height / 15;

        // The offset shrinks as height grows: at 1000 px it moves by 50, at 2000 px by 0, and at
        // 4000 px by -25.
        title.rectTransform.Translate(0, 50 * (2000f / Screen.height) - 50, 0);

        subtitle.fontSize = Screen.height / 30;
        subtitle.resizeTextMaxSize = Screen.height / 30;

        // This places the subtitle relative to the title's rect, then applies the same height
        // offset as the title.
        subtitle.rectTransform.Translate(0, ((title.rectTransform.rect.yMax - subtitle.rectTransform.rect.yMin) - (subtitle.rectTransform.rect.height * (Screen.height / 1000f))), 0);
        subtitle.rectTransform.Translate(0, 50 * (2000f / Screen.height) - 50, 0);
	}

	public void Start ()
	{
        AdjustTitle();


		// Load the save data and level map

        GameData.PopulateLevelStoryMap();
        // Load must come before the checks below read _SavedData.
        SaveDataManager.Instance.Load ();

        // Clamp progress to the last defined level
        if (GameData._SavedData.LastCompletedLevelId > 290) // final level complete
        {
            GameData._SavedData.LastCompletedLevelId = 290;
            GameData._SavedData.MaxY = -148.8f;
        }

        // An empty SelectedCharacter means there is no profile. Go uses the same test to choose
        // its scene.
        if (GameData._SavedData.SelectedCharacter != string.Empty) 
        {
            // Change the wording of the GO button to "CONTINUE" if the user has an active profile
            
            GameObject.Find ("ButtonText").GetComponent<Text> ().text = "CONTINUE";  
		}
    }

    public void Go()
    {
        SfxPlayer.Instance.PlayYesBeep();

        if (GameData._SavedData.SelectedCharacter != string.Empty)
        {
            // Existing profile - Proceed to the main menu
            SceneManager.LoadScene("_Loading");
        }
        else
        {
            // New profile - Proceed to the options screen
            Options_Setup.IsStartupMode = true;
            SceneManager.LoadScene("_MainOptions");
        }

		
	}


}
