using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Matchmaking with the bot fallback, the match against the bot and its result (scenes 3 and 4).</summary>
public class BotMatchTests
{
    static int Count(string output, string text) { return output.Split('\n').Count(l => l.Contains(text)); }

    /// <summary>The player run command by command: each answer is what the program printed for it.</summary>
    sealed class Session : IDisposable
    {
        readonly Process process;
        readonly List<string> log = new List<string>();
        int sync;

        public Session(int scene, string seed) { process = new PlayerRun().Start(scene, seed); }

        public string Output { get { return string.Join("\n", log); } }

        public List<string> Send(string command)
        {
            sync++;
            process.StandardInput.Write(command + "\n#sync" + sync + "\n");
            process.StandardInput.Flush();
            var lines = new List<string>();
            for (string line; (line = process.StandardOutput.ReadLine()) != null && line != "> #sync" + sync;) lines.Add(line);
            log.AddRange(lines);
            return lines;
        }

        public void Dispose()
        {
            process.StandardInput.Write("quit\n");
            process.StandardInput.Close();
            log.AddRange(process.StandardOutput.ReadToEnd().Split('\n'));
            process.WaitForExit(30000);
            process.Dispose();
        }
    }

    /// <summary>What `show` prints of the table: the own hand, the opponent's card count, the talon's
    /// slots (attacking card first) and the trump suit.</summary>
    sealed class TableView
    {
        public readonly List<string> hand = new List<string>();
        public readonly List<List<string>> talon = new List<List<string>>();
        public int enemyCards;
        public string trump;

        public TableView(IEnumerable<string> show)
        {
            var slots = new Dictionary<string, List<string>>();
            foreach (string line in show)
            {
                Match m;
                if ((m = Regex.Match(line, "^  Table/HandHolderPlayer/CardInstance(.+)/Face")).Success) hand.Add(m.Groups[1].Value);
                else if (line.StartsWith("  Table/HandHolderEnemy/")) enemyCards++;
                else if ((m = Regex.Match(line, "^  Table/TalonCollider/Talon/(Slot\\d+)/CardInstance(.+)/Face")).Success)
                {
                    if (!slots.ContainsKey(m.Groups[1].Value)) talon.Add(slots[m.Groups[1].Value] = new List<string>());
                    slots[m.Groups[1].Value].Add(m.Groups[2].Value);
                }
                else if ((m = Regex.Match(line, "^  Table/TrumpIcons/Trump(\\w+):")).Success) trump = m.Groups[1].Value;
            }
        }

        static readonly string[] names = { "Jack", "Queen", "King", "Ace" };
        public static int Value(string card) { string v = card.Split(' ')[0]; int i = Array.IndexOf(names, v); return i >= 0 ? 11 + i : int.Parse(v); }
        public static string Suit(string card) { return card.Substring(card.LastIndexOf(' ') + 1); }
        public bool IsTrump(string card) { return Suit(card) == trump; }
        /// <summary>Lowest first, trumps after the rest.</summary>
        public int Rank(string card) { return (IsTrump(card) ? 100 : 0) + Value(card); }
        public bool Beats(string card, string attack)
        {
            return Suit(card) == Suit(attack) ? Value(card) > Value(attack) : IsTrump(card);
        }
    }
}
