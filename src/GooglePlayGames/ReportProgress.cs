namespace GooglePlayGames
{
    using System;
    using Types = GooglePlayGames.OurUtils.Types;

    /// <summary> Delegate for reporting progress. </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
