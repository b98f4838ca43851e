// Runs the player as the README starts it (a process of its own, so each run is a fresh start of the game),
// on a save folder of the test's, and gives back what it printed.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public sealed class Play : IDisposable
{
    public readonly string DataPath = Directory.CreateTempSubdirectory("save").FullName;
    public string FitSteps;
    /// <summary>Frames paced to real time, for what the scripts time with the wall clock (the SKIP INTRO window).</summary>
    public bool Paced;

    /// <summary>Starts the player, types the commands, and returns what it printed (the engine's log after "log:").</summary>
    public string Run(params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        if (!Paced) start.Environment["PLAYER_UNPACED"] = "1";
        if (FitSteps != null) start.Environment["FIT_STEPS"] = FitSteps;
        using (Process p = Process.Start(start))
        {
            var err = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(string.Join("\n", commands) + "\n");
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output + "log:\n" + err.Result;
        }
    }

    /// <summary>Each `show` of a run's output, in order (each begins with the scene's name).</summary>
    public static string[] Shows(string output)
    {
        return output.Substring(0, output.IndexOf("log:\n", StringComparison.Ordinal)).Split("scene: ").Skip(1).ToArray();
    }

    /// <summary>The commands repeated n times.</summary>
    public static string[] Repeat(int n, params string[] commands) { return Enumerable.Repeat(commands, n).SelectMany(c => c).ToArray(); }

    /// <summary>n taps on the target, each followed by a wait of that many seconds if given.</summary>
    public static string[] Taps(int n, string target, string wait = null)
    {
        return wait == null ? Repeat(n, "tap " + target) : Repeat(n, "tap " + target, "wait " + wait);
    }

    public string PrefsFile { get { return Path.Combine(DataPath, "PlayerPrefs.json"); } }

    /// <summary>A save left by earlier play: the save data and the other PlayerPrefs keys (step cost on unless given).</summary>
    public void Save(SaveData save, params (string key, string value)[] prefs)
    {
        var all = new Dictionary<string, string> { ["save"] = JsonConvert.SerializeObject(save), ["stepsetting"] = "2" };
        foreach (var (key, value) in prefs) all[key] = value;
        File.WriteAllText(PrefsFile, JsonConvert.SerializeObject(all));
    }

    /// <summary>The PlayerPrefs the game saved (key to string).</summary>
    public JObject Prefs() { return JObject.Parse(File.ReadAllText(PrefsFile)); }

    /// <summary>The save data the game wrote.</summary>
    public SaveData Saved() { return JsonConvert.DeserializeObject<SaveData>((string)Prefs()["save"]); }

    public void Dispose() { Directory.Delete(DataPath, true); }
}
