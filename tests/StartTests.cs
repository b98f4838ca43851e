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
            play.Run(SavedGames.NewGame);
            string next = play.Run("show", "button SceneLoad Go", "show");
            Assert.Contains("scene: _Splash\nButtonText: CONTINUE", next);
            Assert.Contains("scene: _Loading", next);
        }
    }
}
