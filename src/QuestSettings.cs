/*
 * Serializable holder for the QuestType a quest counts, ranging from card actions to game results.
 */
using UnityEngine;
using System;

[Serializable]
public class QuestSettings
{
    public enum QuestType
    {
        CardDropped,
        CardTaken,
        PassPlayed,
        GivePlayed,
        TakePlayed,
        GameWon,
        GameLost,
        GamePlayed
    }

    public QuestType questType;
    int cardValue;
}
