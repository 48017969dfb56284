using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// Runs the start (host/) in a process of its own, as a player would, with its own PlayerPrefs
/// file, and returns what it printed.
/// </summary>
public class Game
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    public string Play(string commands, string args = "")
    {
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" " + args)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["PLAYER_PREFS"] = Prefs;
        using (var host = Process.Start(start))
        {
            host.StandardInput.Write(commands.Replace("; ", "\n"));
            host.StandardInput.Close();
            var output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }
    }

    /// <summary>Asserts that the texts appear in this order.</summary>
    public static void InOrder(string output, params string[] texts)
    {
        int at = 0;
        foreach (var text in texts)
        {
            int found = output.IndexOf(text, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "\"" + text + "\" not found in order in:\n" + output);
            at = found + text.Length;
        }
    }
}
