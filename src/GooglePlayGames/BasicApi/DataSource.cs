/*
 * Chooses where data is read from: the cache or the network, or the network only.
 */
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,

        ReadNetworkOnly = 1
    }
}
