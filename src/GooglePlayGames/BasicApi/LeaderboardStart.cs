namespace GooglePlayGames.BasicApi
{
    /// <summary> Where a leaderboard listing starts. </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Values start at 1, so the default value 0 matches no member.
        /// </summary>
        TopScores = 1,
        PlayerCentered = 2
    }
}
