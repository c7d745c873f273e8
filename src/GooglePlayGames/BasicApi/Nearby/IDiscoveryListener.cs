namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Listener that notify when an advertising endpoint was discovered.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Callback to notify when an endpoint was discovered.
        /// </summary>
        /// <param name="discoveredEndpoint">Discovered endpoint.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Callback to notify when an endpoint is lost.
        /// </summary>
        /// <param name="lostEndpointId">Lost endpoint identifier.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
