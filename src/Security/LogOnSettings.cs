namespace Framework.Web.Types.Security
{
    /// <summary>
    /// Object used by logon pages for retrieving <c>Log On</c> settings from
    /// a web application.
    /// </summary>
    /// <remarks>
    /// Default settings if user cannot be authenticated is to set all to false to
    /// prevent failure.
    /// </remarks>
    public class LogOnSettings
    {
        /// <summary>
        /// Gets or sets a value indicating whether standard user authentication is enabled.
        /// </summary>
        /// <value><c>true</c> if standard user authentication is enabled; otherwise, <c>false</c>.</value>
        public bool StandardUserAuthenticationEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether windows authentication is enabled.
        /// </summary>
        /// <value><c>true</c> if windows authentication is enabled; otherwise, <c>false</c>.</value>
        public bool WindowsManuallyAuthenticationEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether windows one click authentication is enabled.
        /// </summary>
        /// <value><c>true</c> if windows one click authentication is enabled; otherwise, <c>false</c>.</value>
        public bool WindowsOneClickAuthenticationEnabled { get; set; }
    }
}
