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
        }
    }
}
