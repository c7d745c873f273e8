using System.Linq;

namespace GooglePlayGames.BasicApi.Nearby {
    /// <summary>
    /// Status codes for initializing the <seealso cref="INearbyConnectionClient"/>.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// Success, ready to manage connections.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Returned when Google Play Services must be updated to use the API.
        /// </summary>
        VersionUpdateRequired = 1,

        /// <summary>
        /// Internal error.
        /// </summary>
        InternalError = 2
    }

    /// <summary>
    /// Listener interface for when messages are received from a remote endpoint.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Callback when a message is received.
        /// </summary>
        /// <param name="remoteEndpointId">Remote endpoint identifier.</param>
        /// <param name="data">Data.</param>
        /// <param name="isReliableMessage">If set to <c>true</c> is reliable message.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Callback when a remote endpoint is disconnected.
        /// </summary>
        /// <param name="remoteEndpointId">Remote endpoint identifier.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }

}
