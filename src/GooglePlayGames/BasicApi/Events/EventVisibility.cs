namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// This starts at 1, so zero or default names no visibility.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The Hidden event visibility.<br />
        /// I.e. do not display event in Games UI.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The Revealed event visibility.<br />
        /// I.e. display event in Games UI.
        /// </summary>
        Revealed = 2
    }
}
