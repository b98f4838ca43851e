// Runs the player as the README starts it (a process of its own, so each run is a fresh start of the game),
// on a save folder of the test's, and gives back what it printed.
using System;
using System.Diagnostics;
using System.IO;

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

    public void Dispose() { Directory.Delete(DataPath, true); }
}
