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

    /// <summary>Plays the commands; with `then`, plays what it makes of the output so far too.</summary>
    public string Play(string commands, string args = "", Func<string, string> then = null)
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
            host.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
            var output = "";
            if (then != null)
            {
                host.StandardInput.WriteLine("pause");
                host.StandardInput.Flush();
                for (var line = host.StandardOutput.ReadLine(); line != null && line != "? unknown command pause"; line = host.StandardOutput.ReadLine())
                    output += line + "\n";
                host.StandardInput.Write(then(output).Replace("; ", "\n") + "\n");
            }
            host.StandardInput.Close();
            output += host.StandardOutput.ReadToEnd();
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
