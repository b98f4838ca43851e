// The map scene's jobs through the player: loading, skip intro, continue, scroll and navigation, music and sound,
// the tutorial played and failed.
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Each test opens its own Play and drives the game with text commands, then searches the snapshots
/// its show commands return for the scenes, HUD texts, music and sounds expected.
/// </summary>
public class MapTests
{
    /// <summary>A save left by earlier play: 30 levels won, level 3, the camera limit at node 31 (Forest).</summary>
    static void SavedGame(Play play)
    {
        // LastCompletedLevelId 30 is what the continue test reads back as 'levels: 1-30 grey (30),
        // open 31'. MaxY -18 is the camera y the navigation test expects after NavDown or Escape.
        play.Save(new SaveData
        {
            SelectedCharacter = "WARRIOR_M", CurrentGold = 120, CurrentHP = 850, CurrentSteps = 4000, CurrentXP = 30,
            CurrentLevel = 3, LastCompletedLevelId = 30, MaxY = -18f,
        });
    }

    [Fact]
    public void LoadingRunsToLaunchingGameThenCharacterSelectionOrTheMap()
    {
        using (Play play = new Play())
        {
            // Eight pairs of 'wait 0' and 'show', sixteen commands, so the loading screen is
            // snapshotted several times as it moves through its messages.
            string[] frames = Enumerable.Repeat(new[] { "wait 0", "show" }, 8).SelectMany(c => c).ToArray();
            // The final tap THIEF_F comes after the last show, so it is never seen here. The
            // character it picks is what sends the second start through Launching Game to
            // CityMapScene.
            string[] first = Play.Shows(play.Run(new[] { "button SceneLoad Go", "tap btnContinue", "show" }.Concat(frames).Append("tap THIEF_F").ToArray()));
            Assert.StartsWith("_Loading", first[0]);
            Assert.Contains("LoadingText: Authenticating ...", first[0]);
            Assert.Contains("Tip: Tip: ", first[0]);
            Assert.Contains(first, s => s.Contains("LoadingText: Loading Story ..."));
            Assert.StartsWith("CharacterSelectionScene", first.Last());

            string[] second = Play.Shows(play.Run(new[] { "button SceneLoad Go" }.Concat(frames).ToArray()));
            Assert.Contains(second, s => s.StartsWith("_Loading") && s.Contains("LoadingText: Launching Game ..."));
            Assert.StartsWith("CityMapScene", second.Last());
        }
    }

    [Fact]
    public void ContinueShowsTheSavedHudAndLevels()
    {
        using (Play play = new Play())
        {
            SavedGame(play);
            string map = Play.Shows(play.Run("button SceneLoad Go", "wait 1", "show")).Last();
            Assert.StartsWith("CityMapScene", map);
            // Each line is only a substring of the snapshot. The 850, 120, 3 and 4000 come from
            // the save; the maxima after the slash are not save fields.
            foreach (string line in new[] { "txtHP: 850/1200", "txtMoney: 120", "txtLevel: Lvl 3", "txtSteps: 4000/9000", "levels: 1-30 grey (30), open 31" })
                Assert.Contains(line, map);
            // Only the form of the XP line is pinned, plus that it is not zero for a level-3 save
            // holding 30 XP.
            Assert.Matches(@"txtXp: \d+ XP to next", map);
            Assert.DoesNotContain("txtXp: 0 XP", map);
        }
    }

    [Fact]
    public void NavEscapeAndDragMoveTheCameraAndTheAreaMusic()
    {
        using (Play play = new Play())
        {
            SavedGame(play);
            string[] shows = Play.Shows(play.Run("button SceneLoad Go", "wait 1", "show",
                "gui btnTexture_NavDown", "show", "gui btnTexture_NavUp", "show",
                "key Escape", "show", "key Escape", "show",
                "swipe map_part1 0 300", "wait 2", "show", "swipe map_part1 0 -300", "wait 2", "show"));
            // One entry per show. 'camera y:track' checks both, while PLAINS checks only the music
            // after the upward swipe. Example: NavDown takes y 0 with 0_Intro to y -18 with
            // 2_woods, and NavUp or the second Escape brings it back.
            string[] expected = { "0:0_Intro", "-18:2_woods", "0:0_Intro", "-18:2_woods", "0:0_Intro", "PLAINS", "0:0_Intro" };
            for (int i = 0; i < expected.Length; i++)
            {
                if (expected[i] == "PLAINS") { Assert.Contains("music: 1_Plains", shows[i]); continue; }
                string[] yAndTrack = expected[i].Split(':');
                // The trailing newline makes the y match whole, so 'camera y: 0' cannot be
                // satisfied by a line such as 'camera y: 0.5'.
                Assert.Contains("camera y: " + yAndTrack[0] + "\n", shows[i]);
                Assert.Contains("music: " + yAndTrack[1], shows[i]);
            }
        }
    }

    [Fact]
    public void MusicAndBeepsFollowTheOptions()
    {
        using (Play on = new Play(), off = new Play())
        {
            // The show given to NewGame yields the first snapshot, with F_Levelup and Beep_02. The
            // appended show yields the second, with the map's 0_Intro.
            string[] shows = Play.Shows(on.Run(SavedGames.NewGame("show").Append("show").ToArray()));
            Assert.Contains("music: F_Levelup", shows[0]);
            Assert.Contains("sound: Beep_02", shows[0]);
            Assert.Contains("music: 0_Intro", shows[1]);
            Assert.Contains("sound: Beep_02", shows[1]);

            // The two off taps come before the first show, so neither snapshot has music, and the
            // map one has no sound either.
            shows = Play.Shows(off.Run(SavedGames.NewGame("tap btnMusicOff", "tap btnSfxOff", "show").Append("show").ToArray()));
            Assert.DoesNotContain("music:", shows[0]);
            Assert.StartsWith("CityMapScene", shows[1]);
            Assert.DoesNotContain("music:", shows[1]);
            Assert.DoesNotContain("sound:", shows[1]);
        }
    }

}

/// <summary>The intro skipped: a paced run (real seconds), in a class of its own so it runs beside the others.</summary>
public class SkipIntroTests
{
    [Fact]
    public void SkipIntroGivesFullHpTheClubAndOneItem()
    {
        // Paced, so 'wait 4' and 'wait 2' take real seconds; the other tests run unpaced.
        using (Play play = new Play { Paced = true })
        {
            string[] shows = Play.Shows(play.Run(SavedGames.NewGame().Concat(new[] { "wait 4", "show", "gui SKIP INTRO", "wait 2", "show" }).ToArray()));
            Assert.Contains("gui button: SKIP INTRO", shows[0]);
            Assert.Contains("txtHP: 300/1000", shows[0]);
            Assert.DoesNotContain("SKIP INTRO", shows[1]);
            Assert.Contains("txtHP: 1000/1000", shows[1]);
            Assert.Contains("gui button: btnTexture_NavDown", shows[1]);
            Assert.Contains("levels: open 1", shows[1]);
            // Saved() reads the stored save, so the equipped club (7001) and the single item 4001
            // are checked where they persist, not just on screen.
            SaveData save = play.Saved();
            Assert.Equal(7001, save.EquippedWeaponId);
            Assert.Equal(4001, Assert.Single(save.InventoryEntries).ItemId);
            Assert.Equal(1, save.InventoryEntries[0].Quantity);
        }
    }
}

/// <summary>The tutorial played through, and failed.</summary>
public class IntroTests
{
    /// <summary>The tutorial from a new game, up to the arena's "Ready for a fight?" (phase 9).</summary>
    static List<string> TutorialToTheArena()
    {
        // Each count and wait advances the tutorial in order, and every later tap assumes the
        // earlier ones landed, so changing one number shifts everything after it.
        List<string> c = SavedGames.NewGame().ToList();
        // Phase 1: the walks and dialogs to the shop. Phase 2: the shop, combine the shells.
        c.Add("wait 2.5"); c.AddRange(Play.Taps(3, "map_part1")); c.Add("wait 3.5"); c.AddRange(Play.Taps(12, "map_part1")); c.Add("wait 13");
        c.AddRange(Play.Taps(12, "map_part1")); c.Add("wait 4"); c.AddRange(Play.Taps(4, "map_part1"));
        c.Add("tap Store"); c.AddRange(Play.Taps(4, "Talk", "3")); c.AddRange(Play.Taps(2, "Transmute"));
        c.AddRange(new[] { "tap btnBuy", "tap btnYes", "tap btnYes", "tap btnBack" });
        // Phase 3: back to the field and the scripted loss (4); 5-7: knocked out, woken in the shop.
        c.AddRange(Play.Taps(3, "Talk", "3")); c.AddRange(Play.Taps(2, "Back")); c.Add("wait 1"); c.AddRange(Play.Taps(3, "map_part1")); c.Add("wait 4");
        c.AddRange(Play.Taps(5, "map_part1")); c.Add("wait 15");
        c.AddRange(Play.Taps(3, "map_part1")); c.Add("wait 3"); c.AddRange(Play.Taps(5, "map_part1", "2")); c.AddRange(Play.Taps(8, "Talk", "3"));
        c.AddRange(Play.Taps(2, "Back")); c.Add("wait 1");
        // Phase 8: the temple heals. Phase 9: the arena.
        c.AddRange(new[] { "tap Temple", "wait 3" }); c.AddRange(Play.Taps(5, "ButtonHeal", "3")); c.AddRange(new[] { "tap btnYes", "wait 3" });
        c.AddRange(Play.Taps(4, "ButtonBack", "3"));
        c.AddRange(new[] { "tap Cavern", "wait 3" }); c.AddRange(Play.Taps(6, "Button_Normal", "3"));
        // Stops just before the fight question is answered, so each caller decides: fifty attacks
        // to win, or only waiting to lose.
        return c;
    }

    [Fact]
    public void TheTutorialEndsInNormalPlayWithTheClubEquipped()
    {
        using (Play play = new Play())
        {
            List<string> c = TutorialToTheArena();
            // btnYes accepts the fight, and the fifty attack taps are meant to end it in the win
            // that the normal-play checks below depend on.
            c.Add("tap btnYes"); c.AddRange(Play.Taps(50, "btnAttack", "1.7")); c.Add("wait 3");
            // Phase 10: the arena's praise; 11: home, equip the club; 12: the last words on the map.
            c.AddRange(Play.Taps(6, "ButtonBack", "3"));
            // The club is equipped from the first inventory slot through Home, Equip and Weapon.
            // Two Backs then return to the map for the snapshot with the last words.
            c.AddRange(new[] { "tap Home", "tap Equip", "tap Weapon", "tap InventorySlot0", "tap btnEquip", "tap Back", "tap Back", "wait 1", "show" });
            c.AddRange(Play.Taps(5, "map_part1", "2")); c.AddRange(new[] { "wait 1", "show" });
            string[] shows = Play.Shows(play.Run(c.ToArray()));
            Assert.StartsWith("CityMapScene", shows[0]);
            Assert.Contains("gui label: Ah, Jazak I'm coming for you!", shows[0]);
            Assert.StartsWith("CityMapScene", shows[1]);
            foreach (string line in new[] { "gui button: btnTexture_Refresh", "gui button: btnTexture_NavDown", "levels: open 1", "txtLevel: Lvl 1" })
                Assert.Contains(line, shows[1]);
            SaveData save = play.Saved();
            Assert.Equal(7001, save.EquippedWeaponId);
            Assert.Equal(4001, Assert.Single(save.InventoryEntries).ItemId);
            // Saved in normal play: a fresh start continues to the map with no intro.
            Assert.Contains("levels: open 1", Play.Shows(play.Run("button SceneLoad Go", "wait 1", "show")).Last());
        }
    }

    [Fact]
    public void LosingTheArenaFightThreeTimesResetsTheGame()
    {
        using (Play play = new Play())
        {
            List<string> c = TutorialToTheArena();
            // Three fights, each accepted with btnYes and then waited out for 90 seconds with no
            // attack. The second and third fights need the Button_Normal dialog again to reach the
            // question.
            for (int loss = 1; loss <= 3; loss++)
            {
                if (loss > 1) c.AddRange(Play.Taps(6, "Button_Normal", "3"));
                c.AddRange(new[] { "tap btnYes", "wait 90" });
            }
            c.AddRange(new[] { "tap ButtonBack", "wait 3", "show" }); c.AddRange(Play.Taps(3, "ButtonBack", "3")); c.Add("show");
            c.AddRange(Play.Taps(5, "map_part1", "2")); c.Add("show");
            string[] shows = Play.Shows(play.Run(c.ToArray()));
            Assert.Contains("TextArea: GAME OVER", shows[0]);
            Assert.StartsWith("CityMapScene", shows[1]);
            Assert.Contains("gui label: (LOL, you couldn't even beat the tutorial monster...)", shows[1]);
            Assert.StartsWith("_Splash", shows[2]);
            // Without CONTINUE the splash looks like a new profile's, and the empty
            // SelectedCharacter shows the save itself was reset.
            Assert.DoesNotContain("CONTINUE", shows[2]);
            Assert.Equal("", play.Saved().SelectedCharacter);
        }
    }
}
