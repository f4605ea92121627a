namespace Framework.Web.Types.Exceptions
{
    /// <summary>
    /// The error response class.
    /// </summary>
    public class ErrorResponse
    {
        /// <summary>
        /// Gets or sets the error message, short description for display.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets additional details about the error, that can optionally be shown in the view to users.
        /// </summary>
        public string Details { get; set; }

        /// <summary>
        /// Gets or sets the error code returned.
        /// </summary>
        public int Code { get; set; }
    }
}
