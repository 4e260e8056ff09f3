namespace GooglePlayGames.BasicApi
{
    /// <summary> Where data is read from. </summary>
    public enum DataSource
    {
        /// <summary>
        /// ReadCacheOrNetwork is 0, so it is the value of an unset DataSource.
        /// </summary>
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1
    }
}
