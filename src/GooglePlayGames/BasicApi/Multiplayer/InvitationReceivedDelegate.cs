namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary> Delegate for when an invitation is received. </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
