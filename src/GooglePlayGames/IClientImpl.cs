/*
 * Declares how to create a platform configuration and a token client, with a reset flag passed to
 * the latter.
 */
namespace GooglePlayGames
{
    using GooglePlayGames.Native.PInvoke;

    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration();

        TokenClient CreateTokenClient(bool reset);
    }
}
