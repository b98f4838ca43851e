/*
 * Handles clicks on the temple healer's buttons. It decides what the priest says, whether a
 * confirmation box opens, and whether HP is restored for gold or for steps. The two payment
 * buttons record the chosen payment in the setup script's UsingSteps flag and open a Yes/No box,
 * and the Yes handler later reads that flag to charge the matching cost. While GameData.IntroPhase
 * is above zero, healing is free and the back button advances the intro instead of saving. All
 * dialogue and box display goes through the TempleMain_Setup component on the "bg" object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TempleMain_Input : MonoBehaviour
{
    /// <summary>
    /// This is found in Start, so OnMouseUp relies on a "bg" object carrying TempleMain_Setup being
    /// present in the scene.
    /// </summary>
    private TempleMain_Setup setupScript;
    /// <summary>
    /// Set per button object. OnMouseUp compares it against MenuHeal, MenuSave, No, Yes and
    /// MenuBack; any other value does nothing beyond the dialog check.
    /// </summary>
    public string ButtonId = string.Empty;

    // Use this for initialization
    void Start()
    {
        setupScript = GameObject.Find("bg").GetComponent<TempleMain_Setup>();
    }

    void OnMouseUp()
    {
        // A click while dialogue is still running first advances it. During the intro the click
        // ends there, but outside the intro the same click also acts as the button press.
        if (!GameObject.Find("DialogWindow").GetComponent<DialogBox>().IsDone())
        {
            GameObject.Find("DialogWindow").GetComponent<DialogBox>().Action();

            if (GameData.IntroPhase > 0)
            {
                return;
            }
        }

        // This is the missing HP shown in the heal prompt. For example, MaxHp 50 and CurrentHP 38
        // give 12; zero or less means the player is already full.
        int maxAddHp = GameData.MaxHp - GameData._SavedData.CurrentHP;
        List<string> text = null;


        if (ButtonId == "MenuHeal")
        {
            // The flag is recorded before the Yes/No box opens, so the Yes branch charges gold
            // rather than steps.
            setupScript.UsingSteps = false;

            if (GameData.IntroPhase > 0 && GameData._SavedData.CurrentHP < GameData.MaxHp)
            {
                SfxPlayer.Instance.PlayMenuBeep();
                setupScript.ShowMessageBox("Heal yourself?");
            }
            else if (GameData.IntroPhase > 0 && GameData._SavedData.CurrentHP >= GameData.MaxHp)
            {
                SfxPlayer.Instance.PlayNoBeep();
                text = new List<string>();
                text.Add("You are already in top shape.  You should go to the arena");
                setupScript.MakeShopOwnerTalk(text);
            }
            else if (maxAddHp > 0)
            {
                SfxPlayer.Instance.PlayMenuBeep();
                setupScript.ShowMessageBox("Heal " + maxAddHp + " HP for " + GameData.CostForInn + " gold?");
            }
            else
            {
                SfxPlayer.Instance.PlayNoBeep();
                text = new List<string>();
                text.Add("It looks like you are already at full health.");
                setupScript.MakeShopOwnerTalk(text);
            }
        }
        else if (ButtonId == "MenuSave")
        {
            // This button pays with steps, so setting the flag here makes a later Yes deduct
            // StepsForInn instead of CostForInn.
            setupScript.UsingSteps = true;

            if (GameData.IntroPhase > 0 && GameData._SavedData.CurrentHP < GameData.MaxHp)
            {
                SfxPlayer.Instance.PlayMenuBeep();
                setupScript.ShowMessageBox("Heal yourself?");
            }
            else if (GameData.IntroPhase > 0 && GameData._SavedData.CurrentHP >= GameData.MaxHp)
            {
                SfxPlayer.Instance.PlayNoBeep();
                text = new List<string>();
                text.Add("You are already in top shape.  You should go to the arena");
                setupScript.MakeShopOwnerTalk(text);
            }
            else if (maxAddHp > 0)
            {
                SfxPlayer.Instance.PlayMenuBeep();
                setupScript.ShowMessageBox("Heal " + maxAddHp + " HP for " + GameData.StepsForInn + " steps?");
            }
            else
            {
                SfxPlayer.Instance.PlayNoBeep();
                text = new List<string>();
                text.Add("It looks like you are already at full health.");
                setupScript.MakeShopOwnerTalk(text);
            }
        }
        else if (ButtonId == "No")
        {
            // Declining only closes the box; HP, gold and steps are left unchanged.
            SfxPlayer.Instance.PlayNoBeep();

            if (GameData.IntroPhase > 0)
            {
                setupScript.HideMessageBox();
                text = new List<string>();
                text.Add("Don't be so stubborn... please let me heal you");
                text.Add("(Tap on a button to heal your HP)");
                setupScript.MakeShopOwnerTalk(text);
            }
            else
            {
                setupScript.HideMessageBox();
                text = new List<string>();
                text.Add("Come back if you change your mind...");
                setupScript.MakeShopOwnerTalk(text);
            }
        }
        else if (ButtonId == "Yes")
        {
            // The box is closed before any outcome, so every branch below only needs to show the
            // priest's reply.
            setupScript.HideMessageBox();

            // During the intro the heal is free and ignores UsingSteps. Otherwise the cost must be
            // fully covered: with CostForInn 30, 30 gold passes, while 29 fails and falls to the
            // refusal branch.
            if (GameData.IntroPhase > 0)
            {
                SfxPlayer.Instance.PlayYesBeep();
                GameData._SavedData.CurrentHP = GameData.MaxHp;
                GameObject.Find("Hud").GetComponent<HudLogic>().RefreshAll();

                text = new List<string>();
                text.Add("All done!  You should go see the quartermaster at the areana");
                text.Add("He wanted to see you");
                text.Add("(Tap on \"Back to Map\" to continue)");

                setupScript.MakeShopOwnerTalk(text);
            }
            else if (!setupScript.UsingSteps && GameData._SavedData.CurrentGold >= GameData.CostForInn)
            {
                SfxPlayer.Instance.PlayYesBeep();
                GameData._SavedData.CurrentGold -= GameData.CostForInn;
                GameData._SavedData.CurrentHP = GameData.MaxHp;
                GameObject.Find("Hud").GetComponent<HudLogic>().RefreshAll();

                text = new List<string>();
                text.Add("Thank you!");

                setupScript.MakeShopOwnerTalk(text);
            }
            else if (setupScript.UsingSteps && GameData._SavedData.CurrentSteps >= GameData.StepsForInn)
            {
                SfxPlayer.Instance.PlayYesBeep();
                GameData._SavedData.CurrentSteps -= GameData.StepsForInn;
                GameData._SavedData.CurrentHP = GameData.MaxHp;
                GameObject.Find("Hud").GetComponent<HudLogic>().RefreshAll();

                text = new List<string>();
                text.Add("Thank you!");

                setupScript.MakeShopOwnerTalk(text);
            }
            else
            {
                SfxPlayer.Instance.PlayNoBeep();

                // With steps turned off only gold can be chosen, so the refusal suggests waiting
                // rather than switching to steps.
                if (GameData.StepSetting == (int)GameData.StepSettingEnum.None)
                {
                    text = new List<string>();
                    text.Add("You don't have enough gold. Be patient and let time heal you my friend. The rate is " + GameData.CostForInn + " gold.");
                    setupScript.MakeShopOwnerTalk(text);
                }
                else
                {
                    if (setupScript.UsingSteps)
                    {
                        text = new List<string>();
                        text.Add("You don't have enough steps. Try using gold or going for a walk to heal yourself. The rate is " + GameData.StepsForInn + " steps.");
                        setupScript.MakeShopOwnerTalk(text);
                    }
                    else
                    {
                        text = new List<string>();
                        text.Add("You don't have enough gold. Try using steps or going for a walk to heal yourself. The rate is " + GameData.CostForInn + " gold.");
                        setupScript.MakeShopOwnerTalk(text);
                    }
                }
            }
        }
        else if (ButtonId == "MenuBack")
        {
            // During the intro the player cannot leave while hurt; the priest asks again and the
            // scene stays.
            if (GameData.IntroPhase > 0 && GameData._SavedData.CurrentHP < GameData.MaxHp)
            {
                SfxPlayer.Instance.PlayNoBeep();
                text = new List<string>();
                text.Add("Please don't leave while in this state.  Let me heal you first");
                text.Add("(Tap on a button to heal your HP)");
                setupScript.MakeShopOwnerTalk(text);
            }
            else if (GameData.IntroPhase > 0 && GameData._SavedData.CurrentHP >= GameData.MaxHp)
            {
                SfxPlayer.Instance.PlayBackToMapBeep();
                // Leaving at full HP during the intro moves the intro to its next phase without
                // saving, then loads the city map.
                ++GameData.IntroPhase;
                SceneManager.LoadScene("CityMapScene");
            }
            else
            {
                SfxPlayer.Instance.PlayBackToMapBeep();
                // Outside the intro, progress is saved before the scene change.
                SaveDataManager.Instance.Save();
                SceneManager.LoadScene("CityMapScene");
            }
        }
    }
}
