using System;

namespace GooglePlayGames
{
    /// <summary>
    /// This is internal to this assembly. GetIdToken delivers its result through the callback, not
    /// as a return value.
    /// </summary>
    internal interface TokenClient
    {
        string GetEmail();

        /// <summary>
        /// Get the Access Token for the server
        /// under the current authenticated user
        /// </summary>
        /// <returns></returns>
        string GetAccessToken();

        /// <summary>
        /// Get the Id Token for the server under
        /// the current authenticated user
        /// </summary>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
