/*
 * Keeps the map HUD's HP, gold, level, XP and step labels matched to the saved game data, and
 * while steps are switched off it heals the player over real time. Start finds each label by
 * object name once and then fills them all; other scripts can call the single Refresh methods
 * after changing GameData.
 */
using System;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class HudLogic : MonoBehaviour {
    private UnityEngine.UI.Text txtMoney;
	private UnityEngine.UI.Text txtLevel;
	private UnityEngine.UI.Text txtXp;	
    private UnityEngine.UI.Text txtHP;
    private UnityEngine.UI.Text txtSteps;

	/// <summary>
	/// Each label is optional: a missing object leaves its field null and the matching Refresh
	/// method does nothing.
	/// </summary>
	void Start () {
        if (GameObject.Find("txtHP")) {
            txtHP = GameObject.Find("txtHP").GetComponent <Text>();
        }
        if (GameObject.Find("txtMoney")) {
            txtMoney = GameObject.Find("txtMoney").GetComponent <Text>();
        }
        if (GameObject.Find("txtLevel")) {
            txtLevel = GameObject.Find("txtLevel").GetComponent <Text>();
        }
        if (GameObject.Find("txtXp")) {
            txtXp = GameObject.Find("txtXp").GetComponent <Text>();
        }
        if (GameObject.Find("txtSteps")) {
            txtSteps = GameObject.Find("txtSteps").GetComponent <Text>();
        }

        RefreshAll();
	}

    private void LoadComponents() {
    }
    
    public void RefreshAll() {
        RefreshHP();
        RefreshMoney();
        RefreshLevel();
        RefreshSteps();
    }

    public void RefreshHP() {
        if (txtHP != null) {
            txtHP.text = GameData._SavedData.CurrentHP + "/" + GameData.MaxHp;
        }
    }

    public void RefreshMoney() {
        if (txtMoney != null) {
            txtMoney.text = GameData._SavedData.CurrentGold + "";
        }
    }

	public void RefreshLevel() {
        if (txtLevel != null) {
            txtLevel.text = "Lvl " + GameData._SavedData.CurrentLevel;
        }
        if (txtXp != null) {
            if (GameData._SavedData.CurrentLevel < GameData._MAX_LEVEL) {
                // Shows the XP still needed, e.g. 120 needed and 80 earned gives "40 XP to next";
                // at _MAX_LEVEL the text is Max Level instead.
                txtXp.text = (GameData.XpToNextLevel - GameData._SavedData.CurrentXP) + " XP to next";
            }
            else {
                txtXp.text = "Max Level";
            }
        }
	}
    
    public void RefreshSteps() {
        if (txtSteps != null) {
            // Steps show as current over maximum only when StepSetting is above None.
            if (GameData.StepSetting > (int)GameData.StepSettingEnum.None) {
                txtSteps.text = GameData._SavedData.CurrentSteps + "/" + GameData.MaxSteps;
            }
            else {
                txtSteps.text = "N/A"; // Steps don't matter
            }
        }
    }

	/// <summary>
	/// Heal over time runs only with steps off and outside the intro. Whole heal periods since
	/// TimeSynched become HP: 10 seconds at 4 seconds per HP gives 2 HP, capped at MaxHp, and
	/// TimeSynched is reset to now, so the leftover 2 seconds count again from zero.
	/// </summary>
	public void Update() {
        if (GameData.StepSetting == (int)GameData.StepSettingEnum.None && GameData.IntroPhase <= 0) {
            ulong difference = (ulong)(DateTime.Now - GameData.TimeSynched).TotalSeconds;
            
            // Normally, we heal after a certain amount of time...
            ulong healTime = 4;  // 1 HP every 4 seconds
            // ...unless you are a priest...
            if (GameData._SavedData.SelectedCharacter == "PRIEST_M" || GameData._SavedData.SelectedCharacter == "PRIESTESS_F")
            {
                healTime = 2;  // 1 HP every 2 seconds
            }

            if (difference >= healTime) {
                difference /= healTime;

                if (difference > (ulong) GameData.MaxHp) {
                    difference = (ulong) (GameData.MaxHp);
                }
    
                int oldHp = GameData._SavedData.CurrentHP;
                
                GameData._SavedData.CurrentHP += (int) difference;
                if (GameData._SavedData.CurrentHP > GameData.MaxHp) {
                    GameData._SavedData.CurrentHP = GameData.MaxHp;
                }
                
                GameData.TimeSynched = DateTime.Now;
                
                // The label is redrawn only when HP changed, so frames at full HP skip it.
                if (oldHp != GameData._SavedData.CurrentHP) {
                    RefreshHP();
                }
            }
        }
    }
}
