namespace Framework.Web.Types.Data
{
    /// <summary>
    /// Represents the status of a request for data.
    /// </summary>
    public enum DataResponseStatus
    {
        /// <summary>
        /// Response status is unknown.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// No error occurred.
        /// </summary>
        NoError = 0,

        /// <summary>
        /// Communication to backend service was down.
        /// </summary>
        CommunicationError,

        /// <summary>
        /// Server Error.
        /// </summary>
        SystemError,

        /// <summary>
        /// Requester does not have access.
        /// </summary>
        AccessDenied,

        /// <summary>
        /// Requested source does not exist.
        /// </summary>
        SourceUnknown,

        /// <summary>
        /// Data is pending.
        /// </summary>
        Pending,

        /// <summary>
        /// Data is not available.
        /// </summary>
        NotAvailable,

        /// <summary>
        /// The request is invalid.
        /// </summary>
        Invalid,

        /// <summary>
        /// Configuration error.
        /// </summary>
        ConfigurationError,

        /// <summary>
        /// Indicates that the hierarchy node is non numeric, other than the allowed text nodes.
        /// </summary>
        HierarchyNonnumeric
    }
}
