/*
 * Turns a mouse release on a battle button into an action on the CavernBattle_Setup found on the
 * "bg" object, choosing the action by the ButtonId string. Most buttons forward directly to a
 * setup method. A confirmed run rolls an escape chance from the level gap and the difficulty.
 * Leaving a finished battle may apply one level-up, then saves and loads the city map.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class CavernBattle_Input : MonoBehaviour
{
    CavernBattle_Setup setupScript;

    public string ButtonId = string.Empty;

    // Use this for initialization
    void Start()
    {
        // Every branch of OnMouseUp uses setupScript, so this lookup must succeed before any
        // click, and it needs an object named "bg" that carries the setup component.
        setupScript = GameObject.Find("bg").GetComponent<CavernBattle_Setup>();
    }

    void OnMouseUp()
    {
        if (ButtonId == "Attack")
        {
            setupScript.CharacterAttack(false);
        }
        else if (ButtonId == "Run")
        {
            setupScript.ShowConfirmationBox();
        }
        else if (ButtonId == "Item")
        {
            setupScript.ShowMessageBox(true, false);
        }
        else if (ButtonId == "Magic")
        {
            setupScript.ShowMessageBox(false, true);
        }
        else if (ButtonId == "Defend")
        {
            setupScript.Defend();
        }
        else if (ButtonId == "CloseMessageBox")
        {
            SfxPlayer.Instance.PlayNoBeep();
            setupScript.HideMessageBox();
        }
        else if (ButtonId.StartsWith("Usage"))
        {
            // IDs such as "Usage3" carry a number after the five-letter prefix, and 3 is passed to
            // UseBattleItem; a non-numeric suffix makes Convert.ToInt32 throw.
            setupScript.UseBattleItem(Convert.ToInt32(ButtonId.Substring(5)));
        }
        else if (ButtonId == "no")
        {
            SfxPlayer.Instance.PlayNoBeep();
            setupScript.HideConfirmationBox();
        }
        else if (ButtonId == "yes")
        {
            int escapeChance = 100;
            // Each level the monster is above the player removes 10 points, and weaker monsters
            // push the chance above 100.
            escapeChance -= (setupScript.monster.Level - GameData._SavedData.CurrentLevel) * 10;
            // The floor of 35 is applied before the difficulty adjustments, so a monster 8 levels
            // higher gives 20, raised to 35, then 25 on Hardcore.
            escapeChance = Mathf.Max(35, escapeChance);

            if (GameData.Difficulty == (int)GameData.DifficultyEnum.Easy)
            {
                escapeChance += 5;
            }

            if (GameData.Difficulty == (int)GameData.DifficultyEnum.Hard)
            {
                escapeChance -= 5;
            }

            if (GameData.Difficulty == (int)GameData.DifficultyEnum.Hardcore)
            {
                escapeChance -= 10;
            }

            // A chance of 100 or more escapes without a roll; otherwise a roll from 1 to 100
            // succeeds at or below the chance, so 60 succeeds on 1–60.
            if (escapeChance >= 100)
            {
                StartCoroutine(setupScript.CharacterRun());
            }
            else if (GameData.RNG.Next(1, 101) <= escapeChance)
            {
                StartCoroutine(setupScript.CharacterRun());
            }
            else
            {
                StartCoroutine(setupScript.CharacterFailedRun());
            }
        }
        else if (ButtonId == "battleDone")
        {
            SfxPlayer.Instance.PlayBackToMapBeep();

            // At most one level is gained per exit, even if the XP covers several; at the maximum
            // level the XP is left untouched.
            if (GameData._SavedData.CurrentXP >= GameData.XpToNextLevel && GameData._SavedData.CurrentLevel < GameData._MAX_LEVEL)
            {
                // level up!
                int oldAttack = GameData.CalculateBaseAttackForLevel(GameData._SavedData.CurrentLevel);
                int oldDefense = GameData.CalculateBaseDefenseForLevel(GameData._SavedData.CurrentLevel);
                int oldSteps = GameData.MaxSteps;
                int oldHp = GameData.MaxHp;

                // Surplus XP carries over, so 120 XP with 100 needed leaves 20.
                GameData._SavedData.CurrentXP -= GameData.XpToNextLevel;
                GameData._SavedData.CurrentLevel++;

                // get equipment for the store
                var newEquipment = DataAccess.GetEquipmentForLevel(GameData._SavedData.CurrentLevel);
                foreach (Item equip in newEquipment)
                {
                    // Each equipment item unlocked at the new level enters the shop with a count
                    // of 1.
                    GameData.EquipmentStore.ShopInventory.Add(equip, 1);
                }

                GameData.LoadMonstersForLevel(GameData._SavedData.CurrentLevel);
                // HP is refilled to the maximum read after the level increment.
                GameData._SavedData.CurrentHP = GameData.MaxHp;
                GameData.DisplayLevelupScreen = true;
            }

            // The save happens whether or not a level was gained, and before the scene switch.
            SaveDataManager.Instance.Save();
            MusicPlayer.Instance.StopTrack();
            SceneManager.LoadScene("CityMapScene");
        }
    }
}
