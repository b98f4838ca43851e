/*
 * Places one numbered level marker on the city map and turns a tap on it into a pending battle.
 * Start reads the level number from the object name and shows the marker greyed, clickable or
 * hidden by comparing it with the last completed level saved in GameData. A short tap, seen here
 * or forwarded by another script through TriggerClick, writes the encounter details into
 * GameData's shared static fields, reads the level's story XML entry with loadLevelData, and then
 * asks the map setup script to show a confirmation or a not-enough-steps pop-up. ExtractData turns
 * a dialog node into five parallel lists for the dialog HUD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Expects a BoxCollider2D and a SpriteRenderer on the same object, an object named SceneLoad
/// carrying CityMapScreenSetup in the scene, and an object name that parses as an integer.
/// </summary>
public class GameLevel : MonoBehaviour {
    [Header("General")]
    public int LevelID;
    public List<string> Prerequisites = new List<string>();
    public bool PrereqsOr = true;
    public Sprite BattleBackground;
    public bool isMiniBoss;
    public bool isBoss;

    private SpriteRenderer myRenderer;
    private BoxCollider2D myCollider;
    /// <summary>
    /// Screen position at press, compared with the release position in TriggerClick to tell a tap
    /// from a drag.
    /// </summary>
    private Vector3 down_pos;
    private Vector3 up_pos;

    [Header("Pre-Battle Dialog")]
    public bool hasPre;
    public List<string> PreDialog;
    public List<string> PreNames;
    public List<string> PreVoices;
    public List<Texture2D> PreTextures;
    public List<DialogBoxHud.Position> PrePositions;

    [Header("Post-Battle Dialog")]
    public int EncounterLevel = 1;

    /// <summary>
    /// Decided once in Start; Update combines it with the map's input flag every frame, so a
    /// clickable level still ignores taps while regular inputs are off.
    /// </summary>
    private bool ColliderEnabled;

    private CityMapScreenSetup setupScript;  // Reference to our script.

    /// <summary>
    /// Looks the setup script up lazily, so each Unity callback below can call it first whichever
    /// of them runs earliest; the lookup repeats only until it succeeds.
    /// </summary>
    private void LoadComponents() {
        if (setupScript == null) {
            setupScript = GameObject.Find("SceneLoad").GetComponent<CityMapScreenSetup>();
        }
    }

    void Start () {
        LoadComponents();
        // Convert.ToInt32 throws if the name is not an integer string, which stops Start before
        // the collider and renderer are fetched.
        LevelID = Convert.ToInt32(name);

        myCollider = GetComponent<BoxCollider2D>();
        myRenderer = GetComponent<SpriteRenderer>();

        // Hidden and unclickable by default; during the intro (IntroPhase above zero) the method
        // returns right after this, so every marker stays hidden.
        ColliderEnabled = false;
        myRenderer.enabled = false;

        if (GameData.IntroPhase > 0) {
            return;
        }

        // Three cases against saved progress: with LastCompletedLevelId 5, levels 1 to 5 show the
        // grey sprite and take no clicks, level 6 is visible and clickable, and 7 onward stay
        // hidden.
        if (LevelID <= GameData._SavedData.LastCompletedLevelId) {
            ColliderEnabled = false;
            myRenderer.enabled = true;
            myRenderer.sprite = GameData.GreyLevelSprite;
        }
        else if (LevelID == GameData._SavedData.LastCompletedLevelId + 1) {
            ColliderEnabled = true;
            myRenderer.enabled = true;
        }
        else {
            ColliderEnabled = false;
            myRenderer.enabled = false;
        }
    }

    void Update() {
        LoadComponents();
        // Re-evaluated every frame because RegularInputsEnabled on the setup script can change
        // while the map is open.
        myCollider.enabled = ColliderEnabled && setupScript.RegularInputsEnabled;
    }

    void OnMouseUp() {
        LoadComponents();

        if (GameData.IntroPhase > 0 || !setupScript.RegularInputsEnabled) {
            return;
        }

        // Passes the position stored by OnMouseDown on this object; ScreenScroller calls
        // TriggerClick with its own stored press position instead.
        TriggerClick(down_pos);
    }

    void OnMouseDown() {
        LoadComponents();
        
        if (GameData.IntroPhase > 0 || !setupScript.RegularInputsEnabled) {
            return;
        }

        down_pos = Input.mousePosition;
    }
    
    /// <summary>
    /// Entry point for a tap on this level. It returns early during the intro or when the pointer
    /// moved more than 35 pixels on either axis between press and release, so a scroll drag that
    /// ends over the marker does not start a battle. Otherwise it fills GameData, loads the XML
    /// data and shows one pop-up.
    /// </summary>
    public void TriggerClick(Vector3 down_pos_input) {
        if (GameData.IntroPhase > 0) {
            return;
        }

        up_pos = Input.mousePosition;
        
        // For example, a press at (100, 400) and a release at (120, 450) differ by 50 vertically,
        // so the tap is ignored.
        if (Mathf.Abs(up_pos.x - down_pos_input.x) > 35 || Mathf.Abs(up_pos.y - down_pos_input.y) > 35) {
            return;
        }
        
        GameData.WasShopping = false;
        
        GameData.CurrentEncounterId  = LevelID;
        GameData.CurrentEncounterLevel = EncounterLevel;

        GameData.LastCityCameraPosition = Camera.main.transform.position.y;
        GameData.CurrentEncounterIsBoss = this.isBoss;
        GameData.CurrentEncounterIsMiniBoss = this.isMiniBoss;
        
        GameData.CurrentLevelY = transform.position.y;

        // Finds the following level by object name (LevelID plus one) and stores a y four units
        // above it in NextLevelY. For ids 289 and up the vertical scale is also used: at y -100
        // and scale 1.5 the result is (4 - 100) - 0.5 * 2 = -97, where a lower id would give -96.
        try {
            var nextLevel = GameObject.Find(Convert.ToInt32(this.name) + 1 + "");
            var nextLevelScript = nextLevel.GetComponent<GameLevel>();
            if ( nextLevelScript.LevelID >= 289) {
                GameData.NextLevelY = (4 + nextLevelScript.transform.position.y) - (nextLevelScript.transform.localScale.y - 1) * 2;
            }
            else {
                GameData.NextLevelY = 4 + nextLevelScript.transform.position.y;
            }
            
            if (GameData.NextLevelY < -148.8) GameData.NextLevelY = -148.8f;
        }
        catch {
            // Any failure in the lookup, such as no object with the next name or no GameLevel on
            // it, lands here and uses three units above this level; both paths keep NextLevelY at
            // or above -148.8.
            GameData.NextLevelY = GameData.CurrentLevelY + 3;
            if (GameData.NextLevelY < -148.8) GameData.NextLevelY = -148.8f;
        }
        
        // Set before any pop-up appears, including the not-enough-steps one.
        GameData.LoadFightOnYes = true;
        GameData.LastGameLevelClicked = this;
        
        
        // Must run before the monster list below, because it sets or clears
        // GameData.SpecificMonster for this level id.
        loadLevelData();


        // See if the user has enough steps
        if (GameData._SavedData.CurrentSteps < GameData.StepsForNextBattle(GameData.CurrentEncounterLevel)) {
            // The cost comes from the encounter level; this pop-up passes false where the confirm
            // pop-ups below pass true.
            SfxPlayer.Instance.PlayNoBeep();

            var SetupScript = GameObject.Find("SceneLoad").GetComponent<CityMapScreenSetup>();
            SetupScript.DisplayPopUp("Need More Steps", "You do not have enough steps to perform this action (requires: " + GameData.StepsForNextBattle(GameData.CurrentEncounterLevel) + "). Try going for a short walk, then refreshing the data using the \"wifi\" button in the lower left.", false, true);
        }
        else {
            SfxPlayer.Instance.PlayMenuBeep();
            
            if (isBoss || this.isMiniBoss) {  // If this is a boss level, the monsters are already selected...
                var SetupScript = GameObject.Find("SceneLoad").GetComponent<CityMapScreenSetup>();

                // The threshold uses integer division: with MaxHp 30 it is 7, so 7 HP or less
                // shows the heal prompt. Boss pop-ups list the step cost whatever the StepSetting
                // and hide the reward.
                if (GameData._SavedData.CurrentHP <= GameData.MaxHp / 4) {
                    SetupScript.DisplayPopUp("Heal up!", "You are not doing well and should heal before the next battle. Are you sure you want to continue?" +
                                                         "\n  -Step Cost: " + GameData.StepsForNextBattle(this.EncounterLevel) +
                                                         (isBoss ? "\n  -Boss Encounter"  : "\n  -Miniboss Encounter") +
                                                         "\n  -Reward: ???", true, true);
                }
                else {
                    SetupScript.DisplayPopUp("Ready to Fight?", "Are you ready to start the next level?"  + 
                                                 "\n  -Step Cost: " + GameData.StepsForNextBattle(this.EncounterLevel) + 
                                                 (isBoss ? "\n  -Boss encounter": "\n  -Miniboss encounter") + 
                                                 "\n  -Reward: ???", true, true);
                }
            }
            else {  // Otherwise, display all the possible monsters.
                // Candidates come from the level's fixed monster or else from the per-level pool,
                // which is loaded on first use and kept in AvailableMonsters.
                List<Monster> possibles = new List<Monster>();
                if (GameData.SpecificMonster != null) {
                    // This "SpecificMonster" will have already been loaded in loadLevelData()
                    possibles.Add(GameData.SpecificMonster);
                }
                else {
                    if (!GameData.AvailableMonsters.ContainsKey(this.EncounterLevel)) {
                        // Pull monsters from the XML file for this asset bundle 
                        GameData.LoadMonstersForLevel(this.EncounterLevel);
                    }
        
                    // After loading failed above... weird, but can happen...
                    if (GameData.AvailableMonsters[this.EncounterLevel] != null) { 
                        possibles = GameData.AvailableMonsters[this.EncounterLevel];
                    }
                }
        
                // Only non-boss monsters are named; the reward lines use the first candidate's XP
                // and gold.
                string monsterText = string.Empty;
                foreach(Monster m in possibles) {
                    if (!m.isBoss) {
                        monsterText += "\n    -" + m.Name;
                    }
                }
        
                var SetupScript = GameObject.Find("SceneLoad").GetComponent<CityMapScreenSetup>();
                if (GameData._SavedData.CurrentHP <= GameData.MaxHp / 4) {
                    // With steps switched off (StepSetting None) the step cost line is left out;
                    // otherwise the text matches the branch below.
                    if (GameData.StepSetting == (int)GameData.StepSettingEnum.None) {
                        SetupScript.DisplayPopUp("Heal up!", "You are not doing well and should heal before the next battle. Are you sure you want to continue?" +
                                                         "\n  -Reward: " + possibles[0].XpYield + " XP, " + possibles[0].GoldYield + " Gold" + 
                                                         "\n  -Possible Monsters: " + monsterText, true, true);
                    } else {
                        SetupScript.DisplayPopUp("Heal up!", "You are not doing well and should heal before the next battle. Are you sure you want to continue?" +
                                                         "\n  -Step Cost: " + GameData.StepsForNextBattle(this.EncounterLevel) +
                                                         "\n  -Reward: " + possibles[0].XpYield + " XP, " + possibles[0].GoldYield + " Gold" + 
                                                         "\n  -Possible Monsters: " + monsterText, true, true);
                    }
                }
                else {
                    if (GameData.StepSetting == (int)GameData.StepSettingEnum.None) {
                        SetupScript.DisplayPopUp("Ready to Fight?", "Are you ready to start the next level?" + 
                                                         "\n  -Reward: " + possibles[0].XpYield + " XP, " + possibles[0].GoldYield + " Gold" + 
                                                         "\n  -Possible Monsters: " + monsterText, true, true);
                    } else {
                        SetupScript.DisplayPopUp("Ready to Fight?", "Are you ready to start the next level?" + 
                                                         "\n  -Step Cost: " + GameData.StepsForNextBattle(this.EncounterLevel) +
                                                         "\n  -Reward: " + possibles[0].XpYield + " XP, " + possibles[0].GoldYield + " Gold" + 
                                                         "\n  -Possible Monsters: " + monsterText, true, true);
                    }
                }
            }
        }
    }

    
    
    /// <summary>
    /// Reads the story XML entry whose id equals LevelID and copies its settings into GameData and
    /// this object's Pre fields. When no entry matches, nothing is changed. shouldlose and multi
    /// are written only when present, so a level without them keeps the values GameData already
    /// held, while SpecificMonster and MultiBattleMonsters are reset for every matched level.
    /// </summary>
    private void loadLevelData() {
        int monsterId = 0;
        
        // Fetch this level's details from the xml
        XmlNode curX = GameData.StoryXml().GetElementsByTagName("level").
                                        Cast<XmlNode>().Where(node => node.Attributes["id"].Value == LevelID.ToString()).
                                        FirstOrDefault();
        if (curX != null) {
            // Monster Id for this Battle  <Level monster="30">
            if ( curX.Attributes["monster"] != null ) {
                monsterId = Convert.ToInt32(curX.Attributes["monster"].Value);
                GameData.SpecificMonster = DataAccess.GetSpecificMonster(monsterId);
            }
            else {
                GameData.SpecificMonster = null;
            }

            // Should user lose this battle?  <Level shouldlose="False">
            if ( curX.Attributes["shouldlose"] != null )
                GameData.ShouldLose = Convert.ToBoolean(curX.Attributes["shouldlose"].Value);

            // Does this battle contain more than one monster? <Level multi="False">
            if ( curX.Attributes["multi"] != null ) {
                GameData.MultiBattle = Convert.ToBoolean(curX.Attributes["multi"].Value);
            }                
            
            // Ids of the monsters in a multi-monster battle <Level multi_ids="37,38">
            GameData.MultiBattleMonsters = new List<Monster>();
            // multi_ids is comma-separated, e.g. "37,38" adds two monsters in that order; each
            // part must parse as an integer.
            if ( curX.Attributes["multi_ids"] != null ) {
                var ids = Convert.ToString(curX.Attributes["multi_ids"].Value);
                var monsterIds = ids.Split(new char[] {','});
                foreach(var id in monsterIds) {
                    GameData.MultiBattleMonsters.Add(DataAccess.GetSpecificMonster(
                                                                                   Convert.ToInt32(id)));
                }
            }

            // Monster pre battle dialog text
            XmlNode preX = curX.ChildNodes.Cast<XmlNode>().Where(n => n.Name == "pre").
            FirstOrDefault();
            // Monster lines in either dialog use GameData.SpecificMonster as the speaker, so a
            // level with monster entries needs a monster attribute.
            if (preX != null && preX.HasChildNodes) {
                hasPre = true;
                ExtractData(preX, GameData.SpecificMonster, out PrePositions, out PreTextures, out PreNames, out PreVoices, out PreDialog);
            }
            
            // Post battle dialog text
            XmlNode postX = curX.ChildNodes.Cast<XmlNode>().Where(n => n.Name == "post").
            FirstOrDefault();
            if (postX != null && postX.HasChildNodes) {
                GameData.hasPost = true;
                ExtractData(postX, GameData.SpecificMonster, out GameData.PostPositions, out GameData.PostTextures, out GameData.PostNames, out GameData.PostVoices, out GameData.PostDialog);
            }
        }
    }
    
    
    /// <summary>
    /// Adds one item to each of the five output lists per child named entry, in document order, so
    /// index i in every list describes the same line; other children are skipped. An unknown or
    /// missing type keeps the defaults: left position, question-mark texture, GENERIC voice and the
    /// name "error".
    /// </summary>
    private static void ExtractData(XmlNode dialogNode, Monster m, out List<DialogBoxHud.Position> positions, out List<Texture2D> textures, out List<string> names, out List<string> voices, out List<string> texts) {
        positions = new List<DialogBoxHud.Position>();
        textures = new List<Texture2D>();
        names = new List<string>();
        texts = new List<string>();
        voices = new List<string>();

        string type, who, voice, text;
        Texture2D texture;
        bool hidename;
        var position = DialogBoxHud.Position.Left;
    
        foreach (XmlNode entry in dialogNode.ChildNodes.Cast<XmlNode>().Where(n => n.Name == "entry")) {
            type = "error";
            who = "error";
            voice = "GENERIC";
            text = "error";  // We shouldn't use really use these "error" strings.
            texture = GameData.getQuestionMarkTexture();
            hidename = false;
            position = DialogBoxHud.Position.Left;
            
            // Get the speakers name and also who's talking (hero or monster)
            if (entry.Attributes["type"] != null) {
                // Lower-cased, so type="Hero" and type="hero" reach the same branch.
                type = entry.Attributes["type"].Value.ToString().ToLower();
                if (type == "hero") {
                    position = DialogBoxHud.Position.Left;
                    who = GameData.CharacterName;
                    voice = "CHARACTER";
                    texture = GameData.getCharacterTexture;
                    
                }
                else if (type == "monster") {
                    position = DialogBoxHud.Position.Right;
                    // Breaks the name after " of " for the name box, e.g. "King of Rats" shows
                    // "King of" and "Rats" on two lines.
                    who = m.Name.Replace (" of " , " of\n");
                    voice = "MONSTER";
                    texture = m.Texture;
                }
                else if (type == "companion") {
                    position = DialogBoxHud.Position.Right;
                    who = "Draphylia";
                    voice = "DRAPHYLIA";
                    texture = GameData.getDraphyliaTexture();
                }
                else if (type == "question") {
                    // This type keeps the GENERIC default voice.
                    position = DialogBoxHud.Position.Right;
                    who = "???";
                    texture = GameData.getQuestionMarkTexture();
                }
                else if (type == "narrator") {
                    position = DialogBoxHud.Position.Right;
                    who = string.Empty;
                    voice = "GENERIC";
                    texture = GameData.getGoodNaratorTexture();
                }
                else if (type == "zordak") {
                    position = DialogBoxHud.Position.Right;
                    who = "Zordak";
                    voice = "ZORDAK";
                    texture = GameData.getZordakTexture();
                }
                else if (type == "morgoth") {
                    position = DialogBoxHud.Position.Right;
                    who = "Morgoth";
                    voice = "MORGOTH";
                    texture = GameData.getMorgothTexture();
                }
                else if (type == "morgoth2") {
                    position = DialogBoxHud.Position.Right;
                    who = "Morgoth";
                    voice = "MORGOTH";
                    texture = GameData.getMorgothTexture2();
                }
                else if (type == "imp1") {
                    position = DialogBoxHud.Position.Right;
                    who = "Imp";
                    voice = "MONSTER";
                    texture = GameData.getImpPhase1Texture();
                }
                else if (type == "imp2") {
                    position = DialogBoxHud.Position.Right;
                    who = "Imp";
                    voice = "MONSTER";
                    texture = GameData.getImpPhase2Texture();
                }
                else if (type == "jazak") {
                    position = DialogBoxHud.Position.Right;
                    who = "Jazak";
                    voice = "JAZAK";
                    texture = GameData.getJazakTexture;
                }
                else if (type == "jazak_ghost") {
                    position = DialogBoxHud.Position.Right;
                    who = "Jazak's Ghost";
                    voice = "JAZAK";
                    texture = GameData.getJazakGhostTexture;
                }
                else if (type == "companion_ghost") {
                    position = DialogBoxHud.Position.Right;
                    who = "Draphylia's\nGhost";
                    voice = "DRAPHYLIA";
                    texture = GameData.getDraphyliaGhostTexture();
                }
                else if (type == "morgoth_ghost") {
                    position = DialogBoxHud.Position.Right;
                    who = "Morgoth's\nGhost";
                    voice = "GENERIC";
                    texture = GameData.getMorgothGhostTexture();
                }
                else if (type == "halbrath_ghost") {
                    position = DialogBoxHud.Position.Right;
                    who = "Halbrath's\nGhost";
                    voice = "GENERIC";
                    texture = GameData.getHalbrathGhostTexture();
                }
                else if (type == "king_ghost") {
                    position = DialogBoxHud.Position.Right;
                    who = "King Edgar's\nGhost";
                    voice = "GENERIC";
                    texture = GameData.getKingEdgarGhostTexture();
                }
                else if (type == "crown") {
                    position = DialogBoxHud.Position.Right;
                    who = "Cursed Crown";
                    voice = "MORGOTH";
                    texture = GameData.getCrownTexture();
                }
            }
            
            // When the attribute is true the name shows as "???".
            if (entry.Attributes["hidename"] != null) {
                // Convert.ToBoolean accepts "true" or "false" in any letter case; other text
                // throws.
                hidename = Convert.ToBoolean(entry.Attributes["hidename"].Value);
                if (hidename) who = "???";
            }
            
            // Get the text that will be displayed.
            text = entry.InnerText.Trim();
    
            positions.Add(position);
            textures.Add(texture);
            names.Add(who);
            voices.Add(voice);
            texts.Add(text);
        }
    }
}
