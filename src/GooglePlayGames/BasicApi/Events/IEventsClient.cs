using System;
using System.Collections.Generic;
using System.Linq;

namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Interface for interacting with the events feature. 
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Loads all of the events.
        /// </summary>
        /// <param name="source">The source to fetch from.</param>
        /// <param name="callback">The callback to invoke when fetching is complete.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Gets the one event with the specified ID.
        /// </summary>
        /// <param name="source">The source to fetch from.</param>
        /// <param name="eventId">The ID of the event to load.</param>
        /// <param name="callback">The callback to invoke when fetching is complete.</param>
        void FetchEvent(DataSource source, string eventId, Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Asynchronously increment the event step count.
        /// 
        /// </summary>
        /// <param name="eventId">The ID of the event to update.  Does nothing
        /// for unknown IDs.</param>
        /// <param name="stepsToIncrement">The value to add to the current steps.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
