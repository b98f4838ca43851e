/*
 * Turns a tap on a city-map button into a scene change, with the input state read from the
 * CityMapScreenSetup on the "SceneLoad" object. The press stores the pointer position, and the
 * release passes it to TriggerClick. If the drag was small and the intro step allows this button,
 * TriggerClick plays a beep and loads the matching scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CityMapButtonInput : MonoBehaviour
{
    /// <summary>
    /// Matched against "Store", "Home", "Temple" and "Cavern". Any other value loads no scene but
    /// still sets WasShopping.
    /// </summary>
    public string buttonId = string.Empty;

    CityMapScreenSetup setupScript;

    Vector3 down_pos;
    Vector3 up_pos;

    void Start()
    {
        setupScript = GameObject.Find ("SceneLoad").GetComponent<CityMapScreenSetup> ();
    }
    void OnMouseUp()
    {
        TriggerClick(down_pos);
    }

    void OnMouseDown()
    {
        down_pos = Input.mousePosition;
    }

    public void TriggerClick(Vector3 down_pos_input)
    {
        // While regular inputs are off, a click only advances the intro, and only when intro
        // inputs are on.
        if(!setupScript.RegularInputsEnabled)
        {
            if(setupScript.IntroInputsEnabled)
                setupScript.IntroNextStep();
            return;
        }

        up_pos = Input.mousePosition;

        // A release more than 35 pixels from the press on either axis counts as a drag. For
        // example, a press at x 100 and a release at x 140 is ignored.
        if(Mathf.Abs(up_pos.x - down_pos_input.x) > 35 || Mathf.Abs(up_pos.y - down_pos_input.y) > 35)
        {
            return;
        }

        GameData.WasShopping = true;

        if(buttonId == "Store" && (GameData.IntroStep <= 0 || GameData.IntroStep == 7))
        {
            SfxPlayer.Instance.PlayMenuBeep();
            SceneManager.LoadScene ("Shop_Main");
        }
        if(buttonId == "Home" && (GameData.IntroStep <= 0 || GameData.IntroPhase == 11))
        {
            SfxPlayer.Instance.PlayMenuBeep();
            SceneManager.LoadScene ("Home_Main");
        }
        if(buttonId == "Temple" && (GameData.IntroStep <= 0 || GameData.IntroPhase == 8))
        {
            SfxPlayer.Instance.PlayMenuBeep();
            SceneManager.LoadScene ("Temple_Main");
        }

        if(buttonId == "Cavern" && (GameData.IntroStep <= 0 || GameData.IntroPhase == 9))
        {
            // Resets the encounter fields to a single, non-boss fight at the saved level.
            GameData.CurrentEncounterLevel = GameData._SavedData.CurrentLevel;
            GameData.CurrentEncounterId = 0;
            GameData.CurrentEncounterIsBoss = false;
            GameData.CurrentEncounterIsMiniBoss = false;
            GameData.SpecificMonster = null;
            GameData.LastGameLevelClicked = null;
            GameData.hasPost = false;
            GameData.ShouldLose = false;
            GameData.MultiBattle = false;
            GameData.MultiBattleMonsters = new List<Monster>();
            SfxPlayer.Instance.PlayMenuBeep();
            SceneManager.LoadScene ("Cavern_Main");
        }
    }
}
