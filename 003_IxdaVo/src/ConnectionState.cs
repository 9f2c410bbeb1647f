namespace IxdaVo
{
    /// <summary>
    /// state of the connection
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Listed order sets the underlying values, CREATED being 0, so reordering changes any
        /// stored number.
        /// </summary>
        CREATED,
        KICKSTART,
        LOGGING_IN,
        POLLING,
        POLL_WAIT,
        ERROR
    };
}
