using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Plays bot matches by taps from what `show` and the log print, as a user would.</summary>
internal static class MatchPlayer
{
    /// <summary>Plays the match: it leads with its lowest card and the others of that value, beats the first
    /// unbeaten card with its lowest card that beats it or takes, adds a card of a value on the table or passes,
    /// and gives once the bot has taken. With probes it first tries each illegal move once (a lower card of the
    /// suit on defence, more attacking cards than the bot holds, two values at once) and stops when all were tried.</summary>
    internal static List<string> PlayByTaps(Session s, bool probe = false)
    {
        var done = new List<string>();
        int start = s.log.Count, mark = start;
        for (int step = 0; step < 400; step++)
        {
            if (s.log.Skip(start).Any(l => l.Contains("Celebrate") || l.Contains("Moan") || l.Contains("Draw??") || l.Contains("izgubio si"))) break;
            if (s.log.LastOrDefault(l => l == "PlayerStartedTurn" || l == "EnemyStartedTurn") != "PlayerStartedTurn") { s.Send("wait 0.5"); continue; }
            var t = new TableView(s.Send("show"));
            List<string> since = s.log.Skip(mark).ToList();
            mark = s.log.Count;
            List<List<string>> undefended = t.talon.Where(g => g.Count == 1).ToList();
            if (t.hand.Count == 0) { s.Send("wait 0.5"); continue; }
            bool give = since.Contains("ukljuci give dugme") || (undefended.Count > 0 && since.Any(l => l.Contains("Bot se brani---klik na take")));
            if (probe)
            {
                string lower = undefended.Count > 0 && !give && !done.Contains("lower") ? t.hand.FirstOrDefault(c =>
                    TableView.Suit(c) == TableView.Suit(undefended[0][0]) && TableView.Value(c) < TableView.Value(undefended[0][0])) : null;
                if (lower != null)
                {
                    s.Tap(new[] { lower, undefended[0][0], lower });
                    done.Add("lower");
                }
                if (undefended.Count == 0 || give)
                {
                    IEnumerable<int> allowed = t.talon.Count > 0 ? t.talon.SelectMany(g => g).Select(TableView.Value) : t.hand.Select(TableView.Value);
                    List<string> over = done.Contains("over") ? null : allowed.Select(v => t.hand.Where(c => TableView.Value(c) == v).ToList())
                        .FirstOrDefault(cs => cs.Count > 0 && cs.Count + undefended.Count > t.enemyCards);
                    string other = t.talon.Count == 0 && !done.Contains("values") ? t.hand.FirstOrDefault(c => TableView.Value(c) != TableView.Value(t.hand[0])) : null;
                    foreach (List<string> cards in new[] { over, other == null ? null : new List<string> { t.hand[0], other } })
                    {
                        if (cards == null) continue;
                        s.Tap(cards);
                        s.Send("tap TalonCollider");
                        s.Tap(cards);
                        done.Add(cards == over ? "over" : "values");
                    }
                }
                if (done.Contains("lower") && done.Contains("over") && done.Contains("values")) break;
            }
            if (t.talon.Count == 0)
            {
                string lead = t.hand.OrderBy(t.Rank).First();
                List<string> cards = t.hand.Where(c => TableView.Value(c) == TableView.Value(lead) && (!t.IsTrump(c) || t.IsTrump(lead))).Take(t.enemyCards).ToList();
                s.Tap(cards);
                done.Add(cards.Count > 1 ? "pair" : "lead");
                s.Send("tap TalonCollider");
            }
            else if (give) { s.Send("tap GiveButton"); done.Add("give"); }
            else if (undefended.Count > 0)
            {
                string attack = undefended[0][0];
                string beat = t.hand.Where(c => t.Beats(c, attack)).OrderBy(t.Rank).FirstOrDefault();
                if (beat == null) { s.Send("tap TakeButton"); done.Add("take"); continue; }
                s.Tap(new[] { beat, attack });
                done.Add(t.IsTrump(beat) && !t.IsTrump(attack) ? "trump defence" : "suit defence");
            }
            else
            {
                string add = t.hand.FirstOrDefault(c => !t.IsTrump(c) && t.talon.SelectMany(g => g).Any(o => TableView.Value(o) == TableView.Value(c)));
                if (add == null || t.enemyCards == 0) { s.Send("tap PassButton"); done.Add("pass"); continue; }
                s.Tap(new[] { add });
                s.Send("tap TalonCollider");
                done.Add("add");
            }
        }
        return done;
    }

    /// <summary>Logs in, then plays bot matches in room 1 from the lobby until one ends as `until` says, leaving
    /// each by the `exit` button of the result screen; returns how the last one ended.</summary>
    internal static string PlayFromTheLobby(Session s, Func<string, bool> until, string exit = "ExitButton")
    {
        s.SendScript(Scripts.GuestLogin);
        string end = null;
        for (int match = 0; match < 4; match++)
        {
            s.SendScript(Scripts.BotMatchInRoom1);
            int from = s.log.Count;
            PlayByTaps(s);
            s.SendScript("wait 12\ntap " + exit + "\nwait 10");
            end = new[] { "Celebrate", "Moan", "Draw??" }.FirstOrDefault(s.log.Skip(from).Contains);
            Assert.Contains("prikazuje main ekran", s.log.Skip(from));
            if (until(end)) break;
        }
        return end;
    }
}

/// <summary>What `show` prints of the table: the own hand, the opponent's card count, the talon's
/// slots (attacking card first) and the trump suit.</summary>
internal sealed class TableView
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
