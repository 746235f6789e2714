using System;
using System.Diagnostics;
using System.IO;

// Runs the host as a user would: a fresh process fed commands on standard input, with its own
// PlayerPrefs file. Returns everything it printed, then the saved PlayerPrefs file.
public static class HostRun
{
    public static string Play(string commands, string scene = null, string prefs = null)
    {
        var prefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        if (prefs != null)
        {
            File.WriteAllText(prefsFile, prefs);
        }
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll") + (scene == null ? "" : " " + scene))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["PLAYERPREFS_FILE"] = prefsFile;
        using var process = Process.Start(start);
        var output = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
        process.StandardInput.Close();
        if (!process.WaitForExit(120000))
        {
            process.Kill();
        }
        var saved = File.Exists(prefsFile) ? File.ReadAllText(prefsFile) : "";
        File.Delete(prefsFile);
        return output.Result + "\nPLAYERPREFS " + saved;
    }
}
