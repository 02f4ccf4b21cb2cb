/// <summary>
/// PvP leaderboard kinds, passed as int to ELeaderboardType (0 and 1 are the boss boards).
/// </summary>
public static class eLeaderboardType
{
    public const int eLeaderboardType_PVP = 2;
    public const int E_LEADERBOARD_PVP_AROUND_SELF = 3;
}
