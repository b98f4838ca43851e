/*
 * Runs the start of the game through Play. The splash offers CONTINUE only once a new game has
 * picked a character, and a badly formatted sync time in the stored prefs stops the load with a
 * FormatException. The new-game options warn before costly choices and store their values in the
 * prefs once Continue is pressed.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void NewProfileGoesToOptionsAndASavedOneContinues()
    {
        using (Play play = new Play())
        {
            string first = play.Run("show", "button SceneLoad Go", "show");
            Assert.Contains("scene: _Splash", first);
            Assert.Contains("scene: _MainOptions", first);
            Assert.DoesNotContain("CONTINUE", first);

            // Once a new game is started (a character chosen), the next start continues it.
            play.Run(SavedGames.NewGame());
            string next = play.Run("show", "button SceneLoad Go", "show");
            Assert.Contains("scene: _Splash\nButtonText: CONTINUE", next);
            Assert.Contains("scene: _Loading", next);

            // A sync time written in another phone's date format stops the load, which says so.
            var prefs = play.Prefs();
            // The day comes first and is above 12, so a month-first reading has no valid month;
            // the test expects the load to fail.
            prefs["timeSynched"] = "31/12/2026 10:00:00";
            System.IO.File.WriteAllText(play.PrefsFile, prefs.ToString());
            Assert.Contains("System.FormatException", play.Run("button SceneLoad Go"));
        }
    }

    [Fact]
    public void NewGameOptionsWarnOfTheirCostAndContinueSavesThemAndLoads()
    {
        using (Play play = new Play())
        {
            string[] shows = Play.Shows(play.Run("button SceneLoad Go",
                "tap btnDifficultyHardcore", "show", "tap btnYes",
                "tap btnStepNone", "show", "tap btnYes",
                "tap btnFlashingOff", "tap btnContinue", "show"));
            Assert.Contains("MessageBoxLabel: Warning: In this diffuclty mode, / dying only once will reset the / game!", shows[0]);
            Assert.Contains("MessageBoxLabel: Warning: When playing without steps, you", shows[1]);
            Assert.StartsWith("_Loading", shows[2]);
            var prefs = play.Prefs();
            // The tapped options are stored as strings: Hardcore as difficulty "3", no steps as
            // stepsetting "0", and flashing off as flash "False".
            Assert.Equal(("3", "0", "False"), ((string)prefs["difficulty"], (string)prefs["stepsetting"], (string)prefs["flash"]));
        }
    }
}
