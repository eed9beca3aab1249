using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start (player/) as a child process with a command script, as a user would.</summary>
public class PlayerRun
{
    public readonly string data = NewFolder("data"), server;
    public string output = "";

    public PlayerRun(string server = null) { this.server = server ?? NewFolder("server"); }

    public static string NewFolder(string what)
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", what + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Directory.CreateDirectory(dir);
        return dir;
    }

    static string PlayerDll
    {
        get
        {
            string bin = AppContext.BaseDirectory;
            string config = new DirectoryInfo(bin).Parent.Name;
            return Path.GetFullPath(Path.Combine(bin, "..", "..", "..", "..", "..", "player", "bin", config, "net10.0", "Player.dll"));
        }
    }

    public Process Start(int scene = 0, string seed = "1")
    {
        var info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        info.ArgumentList.Add(PlayerDll);
        info.ArgumentList.Add(scene.ToString());
        info.Environment["PLAYER_FAST"] = "1";
        info.Environment["PLAYER_DATA"] = data;
        info.Environment["PLAYER_SERVER"] = server;
        info.Environment["PLAYER_SEED"] = seed;
        return Process.Start(info);
    }

    /// <summary>Runs the script to its end and returns what the program printed.</summary>
    public string Run(string script, int scene = 0)
    {
        using (Process p = Start(scene))
        {
            Task<string> read = p.StandardOutput.ReadToEndAsync();
            p.StandardInput.Write(script.Replace("\r", ""));
            p.StandardInput.Close();
            Assert.True(p.WaitForExit(180000), "the player did not end");
            output = read.Result;
            return output;
        }
    }
}
