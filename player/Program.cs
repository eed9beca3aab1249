// The start: plays Unity's part. It builds scene N (0 unless an argument names another), runs the
// frames on a game clock of 1/30 s steps and takes the user's taps as typed commands (see README).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program
{
    const float FrameTime = 1f / 30f;
    static readonly bool fast = Environment.GetEnvironmentVariable("PLAYER_FAST") == "1";
    static readonly Stopwatch clock = Stopwatch.StartNew();
    static double gameSeconds;

    static int Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        int scene = args.Length > 0 ? int.Parse(args[0]) : 0;
        var commands = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        EngineLoop.sceneBuilder = Scenes.Create;
        EngineLoop.LoadSceneNow(scene);
        Frame();

        while (!EngineLoop.quitRequested)
        {
            if (commands.TryTake(out string command, fast ? -1 : 0))
            {
                Console.Out.WriteLine("> " + command);
                if (!Commands.Run(command)) break;
                Frame();
            }
            else if (commands.IsCompleted) break;
            else Frame();
        }
        Console.Out.Flush();
        return 0;
    }

    /// <summary>Runs one frame, paced with the real clock unless PLAYER_FAST=1; none while paused.</summary>
    public static void Frame()
    {
        if (EngineLoop.paused) { Time.realtimeSinceStartup += FrameTime; Pace(); return; }
        EngineLoop.Frame(FrameTime);
        Pace();
    }

    static void Pace()
    {
        gameSeconds += FrameTime;
        if (fast) return;
        double ahead = gameSeconds - clock.Elapsed.TotalSeconds;
        if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime) && !EngineLoop.quitRequested; i++) Frame();
    }
}
