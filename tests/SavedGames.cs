// Saves the tests start from, written by the game itself: a new game (THIEF_F) with the intro skipped, made once by
// a paced run and copied into each test's save folder.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class SavedGames
{
    /// <summary>Splash, options (changed first by the given taps), loading, character selection: the map opens with the intro.</summary>
    public static string[] NewGame(params string[] options)
    {
        return Concat(new[] { "button SceneLoad Go" }, options, new[] { "tap btnContinue", "wait 3", "tap THIEF_F" });
    }

    static readonly Lazy<string> skippedIntro = new Lazy<string>(() =>
    {
        using (Play play = new Play { Paced = true })
        {
            play.Run(Concat(NewGame(), new[] { "wait 4", "gui SKIP INTRO", "wait 2" }));
            return File.ReadAllText(play.PrefsFile);
        }
    });

    /// <summary>Puts the skipped-intro save in the play's folder, its save data changed by edit.</summary>
    public static void SkippedIntro(Play play, Action<SaveData> edit = null)
    {
        JObject prefs = JObject.Parse(skippedIntro.Value);
        SaveData save = JsonConvert.DeserializeObject<SaveData>((string)prefs["save"]);
        edit?.Invoke(save);
        prefs["save"] = JsonConvert.SerializeObject(save);
        File.WriteAllText(play.PrefsFile, prefs.ToString());
    }

    public static string[] Concat(params string[][] parts) { return parts.SelectMany(p => p).ToArray(); }
}
