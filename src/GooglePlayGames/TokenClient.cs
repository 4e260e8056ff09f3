namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using System;

    internal interface TokenClient
    {
        string GetEmail();

        /// <summary>
        /// One overload returns the email directly, and this one passes it to a callback with a
        /// CommonStatusCodes value.
        /// </summary>
        void GetEmail(Action<CommonStatusCodes, string> callback);

        string GetAccessToken();

        void GetIdToken(
            string serverClientId,
            Action<string> idTokenCallback);

        /// <summary>
        /// Sets a rationale for why the user is seeing the dialog that will be built
        /// internally.
        /// </summary>
        /// <param name="rationale">Rationale.</param>
        void SetRationale(string rationale);
    }
}
