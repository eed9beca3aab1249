// The scene table: build index → the builder that makes that scene's objects.
using System;
using System.Collections.Generic;

static partial class Scenes
{
    static readonly Dictionary<int, Action> table = new Dictionary<int, Action>
    {
        { 0, Boot },
        { 1, Loader },
        { 2, Lobby },
        { 3, Matchmaking },
        { 4, BotMatch },
        { 5, Tutorial },
        { 6, TwoSeat },
        { 7, HotSeat },
        { 8, OldNetwork },
    };

    public static bool Create(int index)
    {
        if (!table.TryGetValue(index, out Action build)) return false;
        build();
        return true;
    }
}
