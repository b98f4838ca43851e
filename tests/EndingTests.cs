// The crown fight after level 291 and the two endings, played through to the map at level 290.
// Reaching level 291 honestly takes the whole game, so each test starts from a save the game wrote (a new game with
// the intro skipped) edited to the state of a hero who has finished level 290: LastCompletedLevelId 290, level 99
// and full HP so the level-291 boss (the Demon King) can be beaten. From there the player does the rest: node 291,
// the battle, the post dialog, the crown fight, the ending.
using System.Linq;
using Xunit;

public class EndingTests
{
    static Play AtLevel290()
    {
        Play play = new Play { FitSteps = "20000" }; // the battle's step cost
        SavedGames.SkippedIntro(play, save =>
        {
            save.LastCompletedLevelId = 290;
            save.CurrentLevel = 99;
            save.CurrentHP = 10800;
        });
        return play;
    }

    /// <summary>Node 291, Yes, the battle won by attacking, the victory closed, then taps through the post dialog.</summary>
    static readonly string[] ToCrownFight = SavedGames.Concat(
        new[] { "button SceneLoad Go", "wait 3", "tap 291", "show", "gui btnTexture_Yes", "wait 1" },
        Play.Repeat(50, "wait 2", "tap btnAttack"),
        new[] { "show", "tap battleDone", "wait 1", "show" },
        Play.Repeat(6, "tap map_part1", "wait 1"),
        new[] { "show" });

    static string[] TapThrough(int taps) { return Play.Repeat(taps, "tap Screen", "wait 1"); }

    [Fact]
    public void AttackInTheCrownFightWinsAndTheGoodEndingPlaysThroughToTheMapAt290()
    {
        using (Play play = AtLevel290())
        {
            string[] s = Play.Shows(play.Run(SavedGames.Concat(ToCrownFight,
                new[] { "tap btnAttack", "wait 2", "show" }, TapThrough(130), new[] { "show" })));
            Assert.Contains("gui label: Ready to Fight?", s[0]);
            Assert.Contains("victoryText_desc: You defeated", s[1]);
            Assert.Contains("gui label: A golden crown lies", s[2]);
            Assert.StartsWith("Cavern_Battle", s[3]);
            Assert.Contains("LabelTitle: Cursed Crown", s[3]);
            Assert.StartsWith("GoodEnding", s[4]);
            Assert.Contains("gui label: No! I won't do it! I won't wear the crown!", s[4]);
            Assert.StartsWith("CityMapScene", s[5]);
            Assert.Equal(290, play.Saved().LastCompletedLevelId);
            // The next start: node 291 is open again.
            string log = play.Run("button SceneLoad Go", "wait 3", "tap 291", "show");
            Assert.Contains("gui label: Ready to Fight?", log);
        }
    }

    [Fact]
    public void TheCrownFightLeftAloneLoadsTheBadEndingWhichPlaysThroughToTheMapAt290()
    {
        using (Play play = AtLevel290())
        {
            string[] s = Play.Shows(play.Run(SavedGames.Concat(ToCrownFight,
                new[] { "wait 4", "show", "wait 16", "show" }, TapThrough(90), new[] { "show" })));
            Assert.StartsWith("Cavern_Battle", s[3]);
            // The crown talks on each of its turns and never hurts; the turn after its last line loads the ending.
            Assert.Contains("LabelTitle: Cursed Crown", s[4]);
            Assert.DoesNotContain("You win!", s[4]);
            Assert.Contains(s[3].Split('\n').First(l => l.StartsWith("HPLeft: ")), s[4]);
            Assert.StartsWith("BadEnding", s[5]);
            Assert.Contains("gui label: Come to me and feel my power!", s[5]);
            Assert.StartsWith("CityMapScene", s[6]);
            Assert.Equal(290, play.Saved().LastCompletedLevelId);
        }
    }
}
