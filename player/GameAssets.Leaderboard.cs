// The weekly leaderboard's lists, shared by PlayFabCustomController (boot) and LeaderbordController (lobby).
static partial class GameAssets
{
    static LeaderboardPeopleSO around, top;
    public static LeaderboardPeopleSO peopleAroundPlayer => around ??= Build.Asset<LeaderboardPeopleSO>("PeopleAroundPlayer");
    public static LeaderboardPeopleSO first100Players => top ??= Build.Asset<LeaderboardPeopleSO>("First100Players");
}
