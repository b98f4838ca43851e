/*
 * Runs the loading screen: it lays out the title, subtitle and a random tip from the screen
 * height, then checks the scene's sync text once per frame until it reads as a success, the
 * attempts run out, or polling is skipped. Start hides the retry controls. After that, Update owns
 * the retry loop, and the Load coroutine owns the staged resource loading and the final scene
 * choice. The loading flag and retryCount are the state shared between Update and Load. The
 * GameData.AvailableTips list must be filled before the tip is picked, so the order of calls in
 * Start matters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreenSetup : MonoBehaviour
{
    /// <summary>
    /// Looked up lazily in Update and then reused. Load also uses it for the final step call on a
    /// returning save.
    /// </summary>
    private sync googleSync;
    private Text syncText;
    private Text loadingText;
    /// <summary>
    /// Counts failed polls. At 20 the retry controls are shown and polling stops.
    /// </summary>
    private int retryCount = 0;
    /// <summary>
    /// Set by Load so that Update does nothing once loading has begun.
    /// </summary>
    private bool loading = false;

    public LoadingScreenSetup()
    {   
    }

    private void populateTips()
    {
        // Clearing first keeps the list from growing with duplicates each time the scene is
        // entered again.
        GameData.AvailableTips.Clear();
        GameData.AvailableTips.Add("Make sure you have Google Fit installed to sync your steps.");
        GameData.AvailableTips.Add("If a monster or boss is too difficult, try training at the arena.");
        GameData.AvailableTips.Add("If a monster or boss is too difficult, try buying better equipment.");
        GameData.AvailableTips.Add("Hammers and Axes are the least accurate weapons, but cause heavy damage when they hit.");
        GameData.AvailableTips.Add("Swords are the most balanced weapons. They have a good accuracy and damage rating.");
        GameData.AvailableTips.Add("Daggers are weaker than average but are exceptionally accurate.");
        GameData.AvailableTips.Add("Boots and helmets offer less protection, but they are much cheaper.");
        GameData.AvailableTips.Add("Shields and body armor offer great protection, but they are expensive.");
        GameData.AvailableTips.Add("The \"Defend\" command gives a change to dodge an attack then counter with a ctirical hit.");
        GameData.AvailableTips.Add("The better your armor, the more efficient the \"Defend\" command will be.");
        GameData.AvailableTips.Add("If you are low on steps, you can heal yourself using gold at the temple.");
        GameData.AvailableTips.Add("You can reset your saved data from your character's house.");
        GameData.AvailableTips.Add("If you have a WearOS device, syncronize it with Google Fit to use your steps in the game.");
        GameData.AvailableTips.Add("An internet connection is only required when first logging into the game.");
        GameData.AvailableTips.Add("If you suspect you found a bug, please contact me so I can fix it.");
        GameData.AvailableTips.Add("Game updates will not affect your saved data.");
        GameData.AvailableTips.Add("You may not be able to afford everything at the store. Choose your items carefully.");
        GameData.AvailableTips.Add("Did you try the \"Combine\" command in the shop? You can craft useful items that way.");
        GameData.AvailableTips.Add("If short on cash, try to unequip your current gear and sell it before making your purchase.");
        GameData.AvailableTips.Add("The game will save your progress automatically.");
        GameData.AvailableTips.Add("Each step you take will heal your character by 1HP (or 2HP for the Priest/Priestess).");
        GameData.AvailableTips.Add("There is no penalty for running away from a battle, but your steps will not be refunded.");
        GameData.AvailableTips.Add("If you sold all your gear, train on easier difficulty levels until you can afford something new.");
        GameData.AvailableTips.Add("Steps you sync over your step limit will reward you with a small amount of gold.");
        GameData.AvailableTips.Add("If you like the game, please don't forget to rate it.");
        GameData.AvailableTips.Add("It is possible to play without steps by selecting the \"None\" step cost from the options.");
        GameData.AvailableTips.Add("When playing at \"Death\" dificulty, the game will reset if you lose in battle.");
        GameData.AvailableTips.Add("Running away from weaker monsters wil lalway succeed.");
        GameData.AvailableTips.Add("Running away from stronger monsters or bosses will not always succeed.");
    }

    /// <summary>
    /// Scales text to the screen height. At a height of 2000, integer division gives the title 133,
    /// the subtitle 66 and the tip 50.
    /// </summary>
    private void AdjustTitle()
    {
        Text Title = GameObject.Find("Title").GetComponent<Text>();
        Text Subtitle = GameObject.Find("Subtitle").GetComponent<Text>();
        Text Tip = GameObject.Find("Tip").GetComponent<Text>();
        Title.fontSize = (Screen.height / 15);
        Title.resizeTextMaxSize = (Screen.height / 15);
        // The offset is 50 * (2000 / height) - 50. It is 0 at a height of 2000, 50 at 1000 and -25
        // at 4000, so shorter screens push the title further along y.
        Title.rectTransform.Translate(0f, 50f * (2000f / Screen.height) - 50f, 0f);
        Subtitle.fontSize = (Screen.height / 30);
        Subtitle.resizeTextMaxSize = (Screen.height / 30);
        // Moves the subtitle by the gap between the title's top and the subtitle's bottom, less
        // the subtitle height scaled by height / 1000. It then gets the same height-based shift as
        // the title.
        Subtitle.rectTransform.Translate(0f, (Title.rectTransform.rect.yMax - Subtitle.rectTransform.rect.yMin) - (Subtitle.rectTransform.rect.height * (Screen.height / 1000f)), 0f);
        Subtitle.rectTransform.Translate(0f, 50f * (2000f / Screen.height) - 50f, 0f);
        // Next's upper bound is exclusive, so any tip can be picked. An empty list would make
        // index 0 out of range, which is why populateTips runs first in Start.
        Tip.text = ("Tip: " + GameData.AvailableTips[GameData.RNG.Next(0, GameData.AvailableTips.Count)]);
        // At a height of 2000 this moves the tip by about 363.6 units.
        Tip.rectTransform.Translate(0f, (Screen.height / 5.5f), 0f);
        Tip.fontSize = (Screen.height / 40);
        Tip.resizeTextMaxSize = (Screen.height / 40);
        Tip.rectTransform.sizeDelta = new Vector2(0.9f * Screen.width, Tip.rectTransform.sizeDelta.y);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Must come before AdjustTitle, which indexes the tip list.
        populateTips();
        AdjustTitle();
        // The retry button, its image, its label and the error text stay hidden until 20 polls
        // have failed.
        GameObject.Find("Button").GetComponent<Button>().enabled = false;
        GameObject.Find("Button").GetComponent<Image>().enabled = false;
        GameObject.Find("ButtonText").GetComponent<Text>().enabled = false;
        GameObject.Find("ErrorText").GetComponent<Text>().enabled = false; 
    }

    // Update is called once per frame
    void Update()
    {
        // Load sets this flag before its first yield, so from the next frame on Update stops and
        // no second coroutine starts.
        if (loading)
        {
            return;
        }
        
        // The three lookups run only while their field is still null, so a failed Find is tried
        // again on the next frame.
        if(googleSync == null)
        {
            googleSync = GameObject.Find("AndroidGoogleIntegration").GetComponent<sync> ();
        }

        if(syncText == null)
        {
            syncText = GameObject.Find("syncText").GetComponent<Text>();
        }

        if(loadingText == null)
        {
            loadingText = GameObject.Find("LoadingText").GetComponent<Text>();
        }

        try
        {
            // In the Windows editor, or when steps are set to None, polling is skipped and loading
            // starts at once.
            if(Application.platform == RuntimePlatform.WindowsEditor || GameData.StepSetting == (int)GameData.StepSettingEnum.None)
            {
                StartCoroutine(Load());
            }
            else if(retryCount >= 20)
            {
                // Runs on every frame after the limit, reshowing the error state without calling
                // the sync component again.
                GameObject.Find("Button").GetComponent<Button>().enabled = true;
                GameObject.Find("Button").GetComponent<Image>().enabled = true;
                GameObject.Find("ButtonText").GetComponent<Text>().enabled = true;
                GameObject.Find("ErrorText").GetComponent<Text>().enabled = true;
                loadingText.text = string.Empty;
                GameObject.Find("Tip").GetComponent<Text>().text = string.Empty;
            }
            else
            {
                string resp = syncText.text;
                // Any non-empty text without "ERROR" or "Exception" counts as success. An empty
                // text counts as not ready yet.
                if (!string.IsNullOrEmpty(resp) && !resp.Contains("ERROR") && !resp.Contains("Exception"))
                {
                    GameObject.Find("Button").GetComponent<Button>().enabled = false;
                    GameObject.Find("Button").GetComponent<Image>().enabled = false;
                    GameObject.Find("ButtonText").GetComponent<Text>().enabled = false;
                    GameObject.Find("ErrorText").GetComponent<Text>().enabled = false;

                    StartCoroutine(Load());
                }
                else
                {
                    loadingText.text = "Authenticating ...";
                    // Each failed check makes a new call and then blocks for 500 ms. Twenty
                    // failures add up to about 10 seconds of sleeping before the error state
                    // appears.
                    googleSync.GetMultidaySteps(true, true);
                    retryCount++;
                    System.Threading.Thread.Sleep(500);
                }
            }
        }
        catch (System.Exception ex)
        {
            // Shows the full exception text in place of the status line.
            loadingText.text = ex.ToString();
        }    
    }

    IEnumerator Load()
    {
        // Set before the first yield, so it takes effect inside the StartCoroutine call made by
        // Update.
        loading = true;

        loadingText.text = "Loading SFX ...";
        // Each short wait lets a frame draw the new status text before the next blocking load call
        // runs.
        yield return new WaitForSeconds(0.01f);
        SfxPlayer.loadResources();

        loadingText.text = "Loading BGM ...";
        yield return new WaitForSeconds(0.01f);
        MusicPlayer.loadResources();

        loadingText.text = "Loading Items ...";
        yield return new WaitForSeconds(0.01f);
        GameData.LoadEquipmentStore();

        loadingText.text = "Loading Monsters ...";
        yield return new WaitForSeconds(0.01f);
        GameData.LoadMonsters();

        loadingText.text = "Loading Backgrounds ...";
        yield return new WaitForSeconds(0.01f);
        GameData.LoadCurrentBattleBackgrounds(GameData._SavedData.LastCompletedLevelId);

        loadingText.text = "Loading Story ...";
        yield return new WaitForSeconds(0.01f);
        // The story part is the level after the last one completed. For example, 25 completed
        // loads part 26.
        GameData.LoadStoryPart((GameData._SavedData.LastCompletedLevelId + 1));
        yield return new WaitForSeconds(0.01f);

        loadingText.text = "Launching Game ...";
        // A non-empty SelectedCharacter marks an existing save. An empty one starts the new-game
        // path.
        if (GameData._SavedData.SelectedCharacter != string.Empty)
        {
            if(Application.platform == RuntimePlatform.WindowsEditor || GameData.StepSetting == (int)GameData.StepSettingEnum.None)
            {
                SceneManager.LoadScene("CityMapScene");
            }
            else
            {
                // Unlike the editor and no-steps path, no scene is loaded here. The flag is set
                // and the step call is made with false as its second argument.
                sync.StartgameOnsync = true;
                googleSync.GetMultidaySteps(true, false);
            }
        }
        else // New Game
        {
            // Marks startup mode, so the options screen allows difficulty and step cost to be
            // changed.
            Options_Setup.IsStartupMode = true;
            SceneManager.LoadScene("CharacterSelectionScene");
        }
    }

    /// <summary>
    /// Reloads the loading scene, which runs the whole sequence again from Start.
    /// </summary>
    public void Reload()
    {
        SceneManager.LoadScene("_Loading");
    }
}
