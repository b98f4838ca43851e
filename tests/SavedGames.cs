// Saves the tests start from, written by the game itself: a new game (THIEF_F) with the intro skipped, made once by
// a paced run and copied into each test's save folder, and the save of a Play read back.
using System;
using System.IO;
using System.Text.Json.Nodes;

public static class SavedGames
{
    /// <summary>Splash, options, loading, character selection: the map opens with the intro.</summary>
    public static readonly string[] NewGame = { "button SceneLoad Go", "tap btnContinue", "wait 3", "tap THIEF_F" };

    static readonly Lazy<string> skippedIntro = new Lazy<string>(() =>
    {
        using (Play play = new Play { Paced = true })
        {
            play.Run(Concat(NewGame, new[] { "wait 4", "gui SKIP INTRO", "wait 2" }));
            return File.ReadAllText(Prefs(play));
        }
    });

    /// <summary>Puts the skipped-intro save in the play's folder, its save data changed by edit.</summary>
    public static void SkippedIntro(Play play, Action<JsonObject> edit = null)
    {
        JsonObject prefs = JsonNode.Parse(skippedIntro.Value).AsObject();
        JsonObject save = JsonNode.Parse((string)prefs["save"]).AsObject();
        edit?.Invoke(save);
        prefs["save"] = save.ToJsonString();
        File.WriteAllText(Prefs(play), prefs.ToJsonString());
    }

    /// <summary>The PlayerPrefs the game saved (key to string).</summary>
    public static JsonObject Prefs(Play play, out JsonObject save)
    {
        JsonObject prefs = JsonNode.Parse(File.ReadAllText(Prefs(play))).AsObject();
        save = JsonNode.Parse((string)prefs["save"]).AsObject();
        return prefs;
    }

    static string Prefs(Play play) { return Path.Combine(play.DataPath, "PlayerPrefs.json"); }

    public static string[] Concat(params string[][] parts)
    {
        int n = 0;
        foreach (string[] p in parts) n += p.Length;
        string[] all = new string[n];
        n = 0;
        foreach (string[] p in parts) { p.CopyTo(all, n); n += p.Length; }
        return all;
    }
}
