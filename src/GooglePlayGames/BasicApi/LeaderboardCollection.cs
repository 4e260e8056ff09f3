namespace GooglePlayGames.BasicApi
{
    /// <summary> Which collection of a leaderboard is shown. </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Values start at 1, so the default value 0 matches no member.
        /// </summary>
        Public = 1,
        Social = 2
    }
}
