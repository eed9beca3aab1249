/*
 * Asset holding a list of leaderboard entries, each with display names, an avatar location, a rank
 * and a score.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "fakePeople", menuName = "CardTemplate/LeaderboardPeople", order = 13)]
public class LeaderboardPeopleSO : ScriptableObject
{
    public List<LeaderboardPerson> listOfPeople;
}

[System.Serializable]
public class LeaderboardPerson
{
    public string name;
    public string lastName;
    public string userName;
    public string countryCode; //to get flag.. ignore this
    public string avatarLocation; // local or remote(url from fb)
    /// <summary>
    /// Zero-based rank; LeaderboardPersonObject shows position + 1 and picks the crown and frame
    /// from it.
    /// </summary>
    public int position;
    public int statValue;
    public bool isLocalPerson;
}
