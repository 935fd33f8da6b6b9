namespace BestHTTP
{
    #region Enums

    /// <summary>
    /// Identifies the state of the connection object.
    /// </summary>
    internal enum HTTPConnectionStates
    {
        /// <summary>
        /// A connection starts at Initial; Free and Closed are its idle and end states.
        /// </summary>
        Initial,
        Processing,
        Redirected,

        Upgraded,
        WaitForProtocolShutdown,
        WaitForRecycle,
        Free,
        Closed
    }
    #endregion
}
