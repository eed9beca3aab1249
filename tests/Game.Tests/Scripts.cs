using System;
using System.IO;
using System.Linq;

/// <summary>Command scripts and readers of the start's output that several tests share.</summary>
internal static class Scripts
{
    internal const string GuestLogin = "wait 10\ntap GuestButton\nwait 10\n";

    /// <summary>A new guest in the lobby closes the rules prompt and enters room 1 (fee 250 of the 1000 coins, reward 475).</summary>
    internal const string ToRoom1 = "wait 12\ntap GuestButton\nwait 10\nkey Escape\nwait 1\ntap RoomButton1\nwait 2\ntap PlayButton\n";

    /// <summary>From the lobby into room 1, and time for the matchmaking to give up and start the bot match.</summary>
    internal const string BotMatchInRoom1 = "tap RoomButton1\nwait 1\ntap PlayButton\nwait 25\n";

    /// <summary>In the match, the player says hello by the chat.</summary>
    internal const string SayHello = "tap PlayerAvatar\ntap ChatOption3\nshow\nwait 2\nshow\n";

    /// <summary>What each `show` of the run printed, in order.</summary>
    internal static string[] Shows(string output) { return output.Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0]).ToArray(); }

    internal static int Count(string output, string text) { return output.Split('\n').Count(l => l.Contains(text)); }

    /// <summary>The names of the fake people the bot plays as.</summary>
    internal static string[] FakePeople()
    {
        return File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "FakePeople.csv")).Select(l => l.Split(',')[0]).ToArray();
    }
}
