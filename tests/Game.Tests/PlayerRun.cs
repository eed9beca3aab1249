/*
 * Launches the player program as a child dotnet process with its own data folder and a server
 * folder that several runs may share, and reads or rewrites the JSON files those runs leave
 * behind. PlayerRun.Run writes a whole script at once and returns everything printed, while
 * Session keeps one process open and sends commands one at a time, so a test can interleave two
 * processes on one server folder. Tests in this assembly run one after another.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start (player/) as a child process with a command script, as a user would.</summary>
public class PlayerRun
{
    public readonly string data = NewFolder("data"), server;
    public string output = "";

    /// <summary>
    /// Passing another run's server folder makes both processes use the same playfab.json; null
    /// gives this run a fresh server folder.
    /// </summary>
    public PlayerRun(string server = null) { this.server = server ?? NewFolder("server"); }

    /// <summary>A run whose new guest has logged in once and quit.</summary>
    internal static PlayerRun GuestLoggedInOnce()
    {
        var run = new PlayerRun();
        run.Run(Scripts.GuestLogin + "quit\n");
        return run;
    }

    public static string NewFolder(string what)
    {
        // Eight hex characters of a new GUID keep folders of separate runs apart, e.g.
        // "data-3f9a0c1d" under the temp directory.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", what + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
        Directory.CreateDirectory(dir);
        return dir;
    }

    static string PlayerDll
    {
        get
        {
            // From bin/<config>/net10.0/ five levels up is the repository root; the folder above
            // bin's last level names the configuration, so the player of the same build is used.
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
            // Reading starts before the script is written so a full output pipe cannot stall the
            // child; carriage returns are dropped, and closing input ends the script.
            Task<string> read = p.StandardOutput.ReadToEndAsync();
            p.StandardInput.Write(script.Replace("\r", ""));
            p.StandardInput.Close();
            Assert.True(p.WaitForExit(180000), "the player did not end");
            output = read.Result;
            return output;
        }
    }

    /// <summary>The device's saved PlayerPrefs (the engine stand-in's prefs.json).</summary>
    internal JsonNode Prefs() { return ReadJson(data, "prefs.json"); }

    /// <summary>Edits the saved PlayerPrefs between runs: the int keys, then the string keys.</summary>
    internal void EditPrefs(Action<JsonObject, JsonObject> edit) { EditJson(data, "prefs.json", prefs => edit(prefs["int"].AsObject(), prefs["string"].AsObject())); }

    /// <summary>The PlayFab stand-in's saved state (playfab.json in the server folder).</summary>
    internal JsonNode ServerState() { return ReadJson(server, "playfab.json"); }

    internal void EditServerState(Action<JsonNode> edit) { EditJson(server, "playfab.json", edit); }

    internal JsonArray Accounts() { return ServerState()["accounts"].AsArray(); }

    /// <summary>The player's account: the first one in the server's state.</summary>
    internal JsonNode Account() { return Accounts()[0]; }

    internal void EditAccount(Action<JsonNode> edit) { EditServerState(state => edit(state["accounts"][0])); }

    internal int Coins() { return (int)Account()["currencies"]["CO"]; }

    static JsonNode ReadJson(string folder, string file) { return JsonNode.Parse(File.ReadAllText(Path.Combine(folder, file))); }

    static void EditJson(string folder, string file, Action<JsonNode> edit)
    {
        // The edit changes the parsed node in place, and the whole file is then written back.
        JsonNode json = ReadJson(folder, file);
        edit(json);
        File.WriteAllText(Path.Combine(folder, file), json.ToJsonString());
    }
}

/// <summary>The start run command by command: each answer is what the program printed for it.</summary>
internal sealed class Session : IDisposable
{
    public readonly PlayerRun run;
    public readonly List<string> log = new List<string>();
    readonly Process process;
    int sync;

    public Session(PlayerRun run, string seed = "1")
    {
        this.run = run;
        process = run.Start(0, seed);
    }

    public string Output { get { return string.Join("\n", log); } }

    public List<string> Send(string command)
    {
        // Each command is followed by "#sync" and a counter; reading stops at the echoed "> #sync
        // N" line, so only this command's output is returned, or everything up to the end of
        // output if the process exits first.
        sync++;
        process.StandardInput.Write(command + "\n#sync" + sync + "\n");
        process.StandardInput.Flush();
        var lines = new List<string>();
        for (string line; (line = process.StandardOutput.ReadLine()) != null && line != "> #sync" + sync;) lines.Add(line);
        log.AddRange(lines);
        return lines;
    }

    /// <summary>
    /// Empty entries are dropped so a trailing newline sends no blank command.
    /// </summary>
    public void SendScript(string script) { foreach (string command in script.Split('\n', StringSplitOptions.RemoveEmptyEntries)) Send(command); }

    public string Show() { return string.Join("\n", Send("show")); }

    public void Tap(IEnumerable<string> cards) { foreach (string card in cards) Send("tap CardInstance" + card); }

    public void Dispose()
    {
        process.StandardInput.Write("quit\n");
        process.StandardInput.Close();
        // The remaining output is drained into the log before waiting, so an exit blocked on a
        // full pipe does not use up the 30-second wait.
        log.AddRange(process.StandardOutput.ReadToEnd().Split('\n'));
        process.WaitForExit(30000);
        process.Dispose();
    }
}
