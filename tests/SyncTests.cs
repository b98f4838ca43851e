// Step sync: through the player, and the rules of sync.SaveSteps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SyncTests
{
    [Fact]
    public void LoadingAndRefreshSyncTheDaysStepsOnce()
    {
        using (Play play = new Play { FitSteps = "500" })
        {
            Assert.Contains("txtSteps: 0/8000", Play.Shows(play.Run(SavedGames.NewGame().Append("show").ToArray())).Last());

            string[] shows = Play.Shows(play.Run("button SceneLoad Go", "wait 1", "show", "gui btnTexture_Refresh", "wait 1", "show"));
            Assert.StartsWith("CityMapScene", shows[0]);
            Assert.Contains("txtSteps: 500/8000", shows[0]);
            Assert.Contains("txtHP: 800/1000", shows[0]);
            Assert.Contains("gui label: Success", shows[1]);
            Assert.Contains("txtSteps: 500/8000", shows[1]);
            Assert.Contains("txtHP: 800/1000", shows[1]);

            play.FitSteps = "9500";
            string map = Play.Shows(play.Run("button SceneLoad Go", "wait 1", "show")).Last();
            Assert.Contains("txtSteps: 8000/8000", map);
            Assert.Contains("txtHP: 1000/1000", map);
        }
    }

}

/// <summary>sync.SaveSteps in-process: it sets the GameData statics, so it runs in the engine collection.</summary>
[Collection("engine")]
public class SaveStepsTests
{
    [Fact]
    public void SaveStepsCountsOnlyNewStepsCapsThemAndHealsPriestsTwice()
    {
        string today = DateTime.Now.Date.ToString("yyyyMMdd");
        GameData.StepSetting = 2;
        GameData._SavedData = new SaveData { SelectedCharacter = "THIEF_F", CurrentHP = 100, CurrentSteps = 0 };
        GameData.GoogleSyncHistory = new Dictionary<string, int> { [today] = 1000 };
        GameData.CurrentEncounterLevel = 5;
        sync steps = new GameObject("AndroidGoogleIntegration").AddComponent<sync>();

        // Steps already counted that day count once: only what is above the day's last count.
        steps.SaveSteps(DateTime.Now.Date, 1500);
        Assert.Equal((500, 600, 1500), (GameData._SavedData.CurrentSteps, GameData._SavedData.CurrentHP, GameData.GoogleSyncHistory[today]));

        // A day not synced before counts whole; HP stops at MaxHp, steps at MaxSteps, and the excess
        // gives (encounter level - 1) * excess / (MaxSteps / 4) gold: 4 * 2500 / 2000 = 5.
        steps.SaveSteps(DateTime.Now.Date.AddDays(-1), 10000);
        Assert.Equal((8000, 1000, 5), (GameData._SavedData.CurrentSteps, GameData._SavedData.CurrentHP, GameData._SavedData.CurrentGold));

        // Priests heal two HP a step.
        GameData._SavedData = new SaveData { SelectedCharacter = "PRIESTESS_F", CurrentHP = 100 };
        steps.SaveSteps(DateTime.Now.Date.AddDays(-2), 200);
        Assert.Equal((200, 500), (GameData._SavedData.CurrentSteps, GameData._SavedData.CurrentHP));
    }
}
