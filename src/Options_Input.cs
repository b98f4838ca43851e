/*
 * Handles clicks on the options screen's buttons, with each button's buttonId string choosing the
 * action. Audio and flashing toggles apply at once. Difficulty and step cost change only while
 * Options_Setup.IsStartupMode is set; otherwise the handler shows a message and changes nothing.
 * Every change goes through the Options_Setup component on the "SceneLoad" object, which redraws
 * the matching state. "continue" saves, then returns to the loading scene in startup mode or to
 * Home_Main otherwise.
 */
using UnityEngine;

using UnityEngine.SceneManagement;

public class Options_Input : MonoBehaviour
{
    /// <summary>
    /// Matched against fixed strings in OnMouseUp. A value matching none of them makes the click do
    /// nothing.
    /// </summary>
    public string buttonId = string.Empty;

    /// <summary>
    /// Unity calls this when the mouse is released over the same collider it was pressed on. The
    /// Options_Setup lookup runs on every click.
    /// </summary>
    private void OnMouseUp()
    {
        Options_Setup optSetup = GameObject.Find("SceneLoad").GetComponent<Options_Setup>();

        if (buttonId == "music_on")
        {
            GameData.MusicEnabled = true;
            optSetup.SetBGMstate();
            SfxPlayer.Instance.PlayMenuBeep();
            // Startup mode plays "Sound/F_Levelup" here, while other times play "Sound/0_Intro".
            // Both loop.
            if(Options_Setup.IsStartupMode)
            {
                MusicPlayer.Instance.PlayTrack("Sound/F_Levelup", true);
            }
            else
            {
                MusicPlayer.Instance.PlayTrack("Sound/0_Intro", true);
            }
        }
        else if (buttonId == "music_off")
        {
            GameData.MusicEnabled = false;
            optSetup.SetBGMstate();
            SfxPlayer.Instance.PlayMenuBeep();
            // Calls StopTrack, which also clears the stored path, so turning music back on replays
            // the track.
            MusicPlayer.Instance.StopTrack();
        }
        else if (buttonId == "sfx_on")
        {
            GameData.SoundEnabled = true;
            optSetup.SetSFXState();
            // The beep plays after the new setting is stored, in both the on and off cases.
            SfxPlayer.Instance.PlayMenuBeep();
        }
        else if (buttonId == "sfx_off")
        {
            GameData.SoundEnabled = false;
            optSetup.SetSFXState();
            SfxPlayer.Instance.PlayMenuBeep();
        }
        else if (buttonId == "flashing_on")
        {
            GameData.FlashEnabled = true;
            optSetup.SetFlashstate();
            SfxPlayer.Instance.PlayMenuBeep();
        }
        else if (buttonId == "flashing_off")
        {
            GameData.FlashEnabled = false;
            optSetup.SetFlashstate();
            SfxPlayer.Instance.PlayMenuBeep();
        }
        else if (buttonId == "difficulty_easy")
        {
            // The four difficulty branches differ only in the value stored and the warning text.
            // Outside startup mode, none of them change GameData.
            if (Options_Setup.IsStartupMode)
            {
                GameData.Difficulty = (int)GameData.DifficultyEnum.Easy;
                optSetup.SetDifficultyState();
                SfxPlayer.Instance.PlayMenuBeep();
                // The second argument gets smaller as the message gets longer: 0.07 here, 0.055
                // for the hardcore warning and 0.045 for the no-steps warning.
                optSetup.ShowMessageBox("Warning: Difficulty cannot be modified once the game has started.", 0.07f);
            }
            else
            {
                optSetup.ShowMessageBox("Difficulty cannot be modified once the game has started.", 0.07f);
            }
        } 
        else if (buttonId == "difficulty_normal")
        {
            if (Options_Setup.IsStartupMode)
            {
                GameData.Difficulty = (int)GameData.DifficultyEnum.Normal;
                optSetup.SetDifficultyState();
                SfxPlayer.Instance.PlayMenuBeep();
                optSetup.ShowMessageBox("Warning: Difficulty cannot be modified once the game has started.", 0.07f);
            }
            else
            {
                optSetup.ShowMessageBox("Difficulty cannot be modified once the game has started.", 0.07f);
            }
        }
        else if (buttonId == "difficulty_hard")
        {
            if (Options_Setup.IsStartupMode)
            {
                GameData.Difficulty = (int)GameData.DifficultyEnum.Hard;
                optSetup.SetDifficultyState();
                SfxPlayer.Instance.PlayMenuBeep();
                optSetup.ShowMessageBox("Warning: Difficulty cannot be modified once the game has started.", 0.07f);
            }
            else
            {
                optSetup.ShowMessageBox("Difficulty cannot be modified once the game has started.", 0.07f);
            }
        }
        else if (buttonId == "difficulty_hardcore")
        {
            if (Options_Setup.IsStartupMode)
            {
                GameData.Difficulty = (int)GameData.DifficultyEnum.Hardcore;
                optSetup.SetDifficultyState();
                SfxPlayer.Instance.PlayMenuBeep();
                optSetup.ShowMessageBox("Warning: In this diffuclty mode, dying only once will reset the game! This cannot be modified once the game has started.", 0.055f);
            }
            else
            {
                optSetup.ShowMessageBox("Difficulty cannot be modified once the game has started.", 0.07f);
            }
        }
        else if (buttonId == "step_none")
        {
            if (Options_Setup.IsStartupMode)
            {
                // LoadingScreenSetup checks this value and skips the sync polling when it is None.
                GameData.StepSetting = (int)GameData.StepSettingEnum.None;
                optSetup.SetStepModeState();
                SfxPlayer.Instance.PlayMenuBeep();
                optSetup.ShowMessageBox("Warning: When playing without steps, you will not be able to use some features such as healing your character by walking, or spending steps to heal at the temple. This cannot be modified one the game has started", 0.045f);
            }
            else
            {
                optSetup.ShowMessageBox("Step Cost cannot be modified once the game has started.", 0.07f);
            }
        }
        else if (buttonId == "step_low")
        {
            if (Options_Setup.IsStartupMode)
            {
                GameData.StepSetting = (int)GameData.StepSettingEnum.Low;
                optSetup.SetStepModeState();
                SfxPlayer.Instance.PlayMenuBeep();
                optSetup.ShowMessageBox("Warning: Step Cost cannot be modified once the game has started.", 0.07f);
            }
            else
            {
                optSetup.ShowMessageBox("Step Cost cannot be modified once the game has started.", 0.07f);
            }
        }
        else if (buttonId == "step_normal")
        {
            if (Options_Setup.IsStartupMode)
            {
                GameData.StepSetting = (int)GameData.StepSettingEnum.Normal;
                optSetup.SetStepModeState();
                SfxPlayer.Instance.PlayMenuBeep();
                optSetup.ShowMessageBox("Warning: Step Cost cannot be modified once the game has started.", 0.07f);
            }
            else
            {
                optSetup.ShowMessageBox("Step Cost cannot be modified once the game has started.", 0.07f);
            }
        }
        else if (buttonId == "step_high")
        {
            if (Options_Setup.IsStartupMode)
            {
                GameData.StepSetting = (int)GameData.StepSettingEnum.High;
                optSetup.SetStepModeState();
                SfxPlayer.Instance.PlayMenuBeep();
                optSetup.ShowMessageBox("Warning: Step Cost cannot be modified once the game has started.", 0.07f);
            }
            else
            {
                optSetup.ShowMessageBox("Step Cost cannot be modified once the game has started.", 0.07f);
            }
        }
        else if (buttonId == "yes")
        {
            // Only closes the message box. It stores nothing and plays no sound.
            optSetup.HideMessageBox();
        }
        else if (buttonId == "continue")
        {
            SfxPlayer.Instance.PlayYesBeep();
            // Saves before changing scene, so the chosen settings are stored first.
            SaveDataManager.Instance.Save();
            
            if(Options_Setup.IsStartupMode)
            {
                // Returning to the loading scene reruns the loading sequence with the new
                // settings.
                SceneManager.LoadScene("_Loading");
            }
            else
            {
                SceneManager.LoadScene("Home_Main");
            }   
        }
    }
}
