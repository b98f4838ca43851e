/*
 * Handles a click on a cavern menu button by branching on the button's ButtonId string. Each
 * branch plays a sound and then either shows a confirmation box, makes the shop owner speak, or
 * loads another scene through the CavernMain_Setup script found in Start. Difficulty buttons roll
 * a monster level into GameData.CurrentEncounterLevel and check the saved step count. The "yes"
 * button then deducts steps and loads the battle scene. GameData.IntroPhase overrides several
 * buttons during the intro, and an unfinished dialog box takes the click first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class CavernMain_Input : MonoBehaviour {



    /// <summary>
    /// Found in Start, so OnMouseUp depends on Start having run and on an object named "bg"
    /// carrying this component.
    /// </summary>
    CavernMain_Setup setupScript;
    /// <summary>
    /// Chosen per button instance; it must exactly match one of the lowercase strings tested in
    /// OnMouseUp, or the click only advances the dialog.
    /// </summary>
    public string ButtonId = string.Empty;



    // *********************************
    // method: Start
    // *********************************
    private void Start() {

        // GameObject.Find looks up the object by name each time and returns only an active one.
        setupScript = GameObject.Find("bg").GetComponent<CavernMain_Setup>();

    }



    // *********************************
    // method: OnMouseUp
    // *********************************
    private void OnMouseUp() {

        //Embarassing level range
        int embLowRange = Mathf.Max(1, GameData._SavedData.CurrentLevel - 25);
        // Each tier is a window below the player's level, with the low end clamped to 1; for
        // CurrentLevel 30 this gives Embarrassing 5 to 14, Very Easy 15 to 24 and Easy 25 to 29.
        int embHighRange = GameData._SavedData.CurrentLevel - 16;

        //Very Easy level range
        int verEasyLowRange = Mathf.Max(1, GameData._SavedData.CurrentLevel - 15);
        int verEasyHighRange = GameData._SavedData.CurrentLevel - 6;

        //Easy level range
        int easyLowRange = Mathf.Max(1, GameData._SavedData.CurrentLevel - 5);
        int easyHighRange = GameData._SavedData.CurrentLevel - 1;



        //User talked back to Shop Owner
        if (!GameObject.Find("DialogWindow").GetComponent<DialogBox>().IsDone()) {

            // A click while the dialog is unfinished first advances it, and during the intro
            // (IntroPhase 0 or above) the click is used up here and the button's own action is
            // skipped.
            GameObject.Find("DialogWindow").GetComponent<DialogBox>().Action();

            //If still in intro, continue to intro
            if (GameData.IntroPhase >= 0) {

                return;

            }

        }



        //Battle encounter - Embarassing
        if (ButtonId == "embarassing") {

            SfxPlayer.Instance.PlayMenuBeep();

            // The high bound gets + 1 so the roll can include it; the rolled level is stored in
            // GameData so it is kept after the scene change.
            GameData.CurrentEncounterLevel = GameData.RNG.Next(embLowRange, embHighRange + 1);

            // The step gate uses the cost for the rolled level, but the cost shown and the cost
            // later taken in the "yes" branch use the player's current level.
            if (GameData._SavedData.CurrentSteps >= GameData.StepsForNextBattle(GameData.CurrentEncounterLevel)) {

                // With the None step setting, the prompt leaves out the step cost.
                if (GameData.StepSetting == (int)GameData.StepSettingEnum.None) {

                    setupScript.ShowMessageBox(DialogText.ToString("Fight a monster between level ", embLowRange, " and ", embHighRange, "?"));

                } else {

                    setupScript.ShowMessageBox(DialogText.ToString("Fight a monster between level ", embLowRange, " and ", embHighRange, " for ", GameData.StepsForNextBattle(GameData._SavedData.CurrentLevel), " steps?"));

                }

            } else {

                // The shortfall is the current-level cost minus the saved steps; for a cost of 50
                // with 35 steps saved, it reads "You need 15 more steps".
                setupScript.ShowMessageBox(DialogText.ToString("You need ", GameData.StepsForNextBattle(GameData._SavedData.CurrentLevel) - GameData._SavedData.CurrentSteps, " more steps before you can fight this monster"));

            }

        //Battle encounter - Very Easy
        } else if (ButtonId == "veryeasy") {

            SfxPlayer.Instance.PlayMenuBeep();

            GameData.CurrentEncounterLevel = GameData.RNG.Next(verEasyLowRange, verEasyHighRange + 1);

            if (GameData._SavedData.CurrentSteps >= GameData.StepsForNextBattle(GameData.CurrentEncounterLevel)) {

                if (GameData.StepSetting == (int)GameData.StepSettingEnum.None) {

                    setupScript.ShowMessageBox(DialogText.ToString("Fight a monster between level ", verEasyLowRange, " and ", verEasyHighRange, "?"));

                } else {

                    setupScript.ShowMessageBox(DialogText.ToString("Fight a monster between level ", verEasyLowRange, " and ", verEasyHighRange, " for ", GameData.StepsForNextBattle(GameData._SavedData.CurrentLevel), " steps?"));

                }

            } else {

                setupScript.ShowMessageBox(DialogText.ToString("You need ", GameData.StepsForNextBattle(GameData._SavedData.CurrentLevel) - GameData._SavedData.CurrentSteps, " more steps before you can fight this monster"));

            }

        //Battle encounter - Easy
        } else if (ButtonId == "easy") {

            SfxPlayer.Instance.PlayMenuBeep();

            GameData.CurrentEncounterLevel = GameData.RNG.Next(easyLowRange, easyHighRange + 1);

            if (GameData._SavedData.CurrentSteps >= GameData.StepsForNextBattle(GameData.CurrentEncounterLevel)) {

                if (GameData.StepSetting == (int)GameData.StepSettingEnum.None) {

                    setupScript.ShowMessageBox(DialogText.ToString("Fight a monster between level ", easyLowRange, " and ", easyHighRange, "?"));

                } else {

                    setupScript.ShowMessageBox(DialogText.ToString("Fight a monster between level ", easyLowRange, " and ", easyHighRange, " for ", GameData.StepsForNextBattle(GameData._SavedData.CurrentLevel), " steps?"));

                }

            } else {

                setupScript.ShowMessageBox(DialogText.ToString("You need ", GameData.StepsForNextBattle(GameData._SavedData.CurrentLevel) - GameData._SavedData.CurrentSteps, " more steps before you can fight this monster"));

            }

        //Battle encounter - Normal
        } else if (ButtonId == "normal") {

            // The Normal tier fights at exactly the player's level with no random roll.
            GameData.CurrentEncounterLevel = GameData._SavedData.CurrentLevel;

            //If still in intro, but not with Jazak yet - Keep trying...
            if (GameData.IntroPhase == 9) {

                SfxPlayer.Instance.PlayMenuBeep();

                // In intro phase 9, the prompt appears without any step check.
                setupScript.ShowMessageBox(DialogText.ToString("Ready for a fight?"));

            //Intro fight with Jazak not equipping his new weapon
            } else if (GameData.IntroPhase == 10) {

                // Intro phases 10 and 13 turn the fight down with shop-owner dialog and show no
                // confirmation box.
                SfxPlayer.Instance.PlayNoBeep();

                setupScript.MakeShopOwnerTalk(new List<string>(DialogText.ToList(
                    "Now is not the time to fight, go back home and equip your new weapon!"
                )));

            //After intro fight
            } else if (GameData.IntroPhase == 13) {

                SfxPlayer.Instance.PlayNoBeep();

                setupScript.MakeShopOwnerTalk(new List<string>(DialogText.ToList(
                    "Just go...  You are not worth my time"
                )));

            //Battle encounter - Normal
            } else if (GameData._SavedData.CurrentSteps >= GameData.StepsForNextBattle(GameData.CurrentEncounterLevel)) {

                SfxPlayer.Instance.PlayMenuBeep();

                if (GameData.StepSetting == (int)GameData.StepSettingEnum.None) {

                    setupScript.ShowMessageBox(DialogText.ToString("Fight a level ", GameData.CurrentEncounterLevel, " monster?"));

                } else {

                    setupScript.ShowMessageBox(DialogText.ToString("Fight a level ", GameData.CurrentEncounterLevel, " monster for ", GameData.StepsForNextBattle(GameData._SavedData.CurrentLevel), " steps?"));

                }

            //Battle encounter - Normal - No Can Do
            } else {

                SfxPlayer.Instance.PlayNoBeep();

                setupScript.ShowMessageBox(DialogText.ToString("You need ", GameData.StepsForNextBattle(GameData._SavedData.CurrentLevel) - GameData._SavedData.CurrentSteps, " more steps before you can fight this monster"));

            }

        //Modal NO
        } else if (ButtonId == "no") {

            //If still in intro, but not with Jazak yet - Encourage a fight with Jazak...
            if (GameData.IntroPhase == 9) {

                // In phase 9, declining closes the box and pushes the player back toward the
                // Normal button.
                SfxPlayer.Instance.PlayNoBeep();

                setupScript.HideMessageBox();

                setupScript.MakeShopOwnerTalk(new List<string>(DialogText.ToList(
                    "We need some one to find Jazak! Train with me.",
                    "(Tap on \"Normal\" to beat a monster)"
                )));

            //Intro fight with Jazak not equipping his new weapon
            } else if (GameData.IntroPhase == 10) {



            //After intro fight
            } else if (GameData.IntroPhase == 13) {



            //Back to regular NO
            } else {

                // Phases 10 and 13 fall through to empty branches above, so only other phases
                // reach this reply.
                SfxPlayer.Instance.PlayNoBeep();

                setupScript.HideMessageBox();

                setupScript.MakeShopOwnerTalk(new List<string>(DialogText.ToList(
                    "Come back if you change your mind..."
                )));

            }

        //Modal YES
        } else if (ButtonId == "yes") {

            //If still in intro, Battle Jazak - dont subtract steps
            if (GameData.IntroPhase > 0) {

                // Any positive intro phase starts the battle without deducting steps; phase 0 and
                // below take the normal path that deducts them.
                SfxPlayer.Instance.PlayYesBeep();

                setupScript.HideMessageBox();

                //Set variables, and move to battle scene
                GameData.BattleBackground = null;
                // BattleBackground is cleared before the load, so the battle scene does not reuse
                // a background left over from an earlier battle.
                SceneManager.LoadScene("Cavern_Battle");

            //Back to regular Yes - subtract steps
            } else {

                SfxPlayer.Instance.PlayYesBeep();

                setupScript.HideMessageBox();

                // The amount taken is the cost at the player's current level, matching the number
                // shown in the prompt, not the cost at the rolled encounter level.
                GameData._SavedData.CurrentSteps -= GameData.StepsForNextBattle(GameData._SavedData.CurrentLevel);

                //Set variables, and move to battle scene
                GameData.BattleBackground = null;
                SceneManager.LoadScene("Cavern_Battle");

            }

        //Battle return to Cavern/City
        } else if (ButtonId == "back") {

            //If still in intro, but not with Jazak yet -
            if (GameData.IntroPhase == 9) {

                // In phase 9, the back button does not leave the cavern; it repeats the training
                // hint instead.
                SfxPlayer.Instance.PlayNoBeep();

                setupScript.MakeShopOwnerTalk(new List<string>(DialogText.ToList(
                    "We need some one to find Jazak! Train with me.",
                    "(Tap on \"Normal\" to beat a monster)"
                )));

            //Intro fight with Jazak not equipping his new weapon
            } else if (GameData.IntroPhase == 10) {

                SfxPlayer.Instance.PlayBackToMapBeep();

                // Leaving during phase 10 moves the intro on to phase 11 before the city map
                // loads, so the next visit follows the later intro path.
                GameData.IntroPhase++;

                SceneManager.LoadScene("CityMapScene");

            //After intro fight
            } else if (GameData.IntroPhase == 13) {

                SfxPlayer.Instance.PlayBackToMapBeep();

                // Phase 13 leaves without changing IntroPhase, so the refusal lines stay in effect
                // on later visits.
                SceneManager.LoadScene("CityMapScene");

            //Back to regular back to map
            } else {

                SfxPlayer.Instance.PlayBackToMapBeep();

                SceneManager.LoadScene("CityMapScene");

            }

        }

    }

}
