namespace Framework.Web.Types.Security
{
    /// <summary>
    /// Object used for retrieving timeout related setting from
    /// specific web applications.
    /// </summary>
    public class TimeoutSettings
    {
        /// <summary>
        /// Gets or sets the web session timeout (in seconds).
        /// </summary>
        /// <value>The web session timeout (in seconds).</value>
        public int WebSessionTimeout { get; set; }

        /// <summary>
        /// Gets or sets the windows session timeout (in seconds).
        /// </summary>
        /// <value>The windows session timeout (in seconds).</value>
        public int WindowsSessionTimeout { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [windows session timeout supported].
        /// </summary>
        /// <value><c>true</c> if [windows session timeout supported]; otherwise, <c>false</c>.</value>
        public bool WindowsSessionTimeoutSupported { get; set; }
    }
}
