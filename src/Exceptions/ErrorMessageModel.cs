namespace Framework.Web.Types.Exceptions
{
    using System;

    /// <summary>
    /// The error message model class.
    /// </summary>
    public class ErrorMessageModel
    {
        /// <summary>
        /// Gets or sets the title of this message.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the body of this message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets a URI to additional information.
        /// </summary>
        public Uri TryAgainUri { get; set; }
    }
}
