using System;
using System.IO;
using System.Web;
using Framework.Dependencies;

namespace Framework.Web.Types.Logging
{
    /// <summary>
    /// Allows for logging within web applications 
    /// </summary>
    /// <remarks>
    /// Uses the logging framework internally and connects to
    /// the correct logging providers by using dependency injector.
    /// </remarks>
    public class Logger
    {
        /// <summary>
        /// The default location
        /// </summary>
        private const string DEFAULT_LOCATION = "Framework.Web";

        /// <summary>
        /// The location, typically this is either the calling class name or,
        /// since we're dealing with web applications, the directory in the web
        /// application that is making this request.
        /// </summary>
        private string _location;

        /// <summary>
        /// The web specific logger
        /// </summary>
        private IWebLogger _webLogger;

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <value>The location.</value>
        public string Location => _location ?? (_location = GetWebApplicationName());

        /// <summary>
        /// Gets the web logger instance.
        /// </summary>
        /// <value>The web logger instance.</value>
        /// <exception cref="Framework.Dependencies.ResolutionFailedException">Cannot resolve web logger.</exception>
        public IWebLogger Instance
        {
            get
            {
                // Resolution happens once per Logger instance. Each static helper below creates a
                // new Logger, so every log call resolves IWebLogger again.
                if (_webLogger == null)
                {
                    _webLogger = ObjectFactory.Resolve<IWebLogger>();
                    // The location is passed to the underlying logger once, at resolution time.
                    _webLogger.SetLocation(Location);
                }

                return _webLogger;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Logger"/> class.
        /// </summary>
        /// <param name="location">The location.</param>
        public Logger(string location)
        {
            // A null location makes Location fall back to the web application name on first read.
            _location = location;
        }

        /// <summary>
        /// Logs an audit message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        public static void LogAudit(string location, string category, string details)
        {
            // A ResolutionFailedException from Instance reaches the caller of any of these
            // helpers.
            var logger = new Logger(location);
            logger.Instance.LogAudit(category, details);
        }

        /// <summary>
        /// Logs an audit message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="extendedInformation">The extended information.</param>
        public static void LogAudit(string location, string category, string details, string extendedInformation)
        {
            var logger = new Logger(location);
            logger.Instance.LogAudit(category, details, extendedInformation);
        }

        /// <summary>
        /// Logs an debug message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        public static void LogDebug(string location, string category, string details)
        {
            var logger = new Logger(location);
            logger.Instance.LogDebug(category, details);
        }

        /// <summary>
        /// Logs an debug message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="extendedInformation">The extended information.</param>
        public static void LogDebug(string location, string category, string details, string extendedInformation)
        {
            var logger = new Logger(location);
            logger.Instance.LogDebug(category, details, extendedInformation);
        }

        /// <summary>
        /// Logs an debug message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="exception">The exception.</param>
        public static void LogDebug(string location, string category, string details, Exception exception)
        {
            var logger = new Logger(location);
            logger.Instance.LogDebug(category, details, exception);
        }

        /// <summary>
        /// Logs an information message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        public static void LogInformation(string location, string category, string details)
        {
            var logger = new Logger(location);
            logger.Instance.LogInformation(category, details);
        }

        /// <summary>
        /// Logs an information message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="extendedInformation">The extended information.</param>
        public static void LogInformation(string location, string category, string details, string extendedInformation)
        {
            var logger = new Logger(location);
            logger.Instance.LogInformation(category, details, extendedInformation);
        }

        /// <summary>
        /// Logs an information message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="exception">The exception.</param>
        public static void LogInformation(string location, string category, string details, Exception exception)
        {
            var logger = new Logger(location);
            logger.Instance.LogInformation(category, details, exception);
        }       

        /// <summary>
        /// Logs an warning message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        public static void LogWarning(string location, string category, string details)
        {
            var logger = new Logger(location);
            logger.Instance.LogWarning(category, details);
        }

        /// <summary>
        /// Logs an warning message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="extendedInformation">The extended information.</param>
        public static void LogWarning(string location, string category, string details, string extendedInformation)
        {
            var logger = new Logger(location);
            logger.Instance.LogWarning(category, details, extendedInformation);
        }

        /// <summary>
        /// Logs an warning message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="exception">The exception.</param>
        public static void LogWarning(string location, string category, string details, Exception exception)
        {
            var logger = new Logger(location);
            logger.Instance.LogWarning(category, details, exception);
        }
        
        /// <summary>
        /// Logs an error message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        public static void LogError(string location, string category, string details)
        {
            var logger = new Logger(location);
            logger.Instance.LogError(category, details);
        }

        /// <summary>
        /// Logs an error message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="extendedInformation">The extended information.</param>
        public static void LogError(string location, string category, string details, string extendedInformation)
        {
            var logger = new Logger(location);
            logger.Instance.LogError(category, details, extendedInformation);
        }

        /// <summary>
        /// Logs an error message to the underlying logging provider.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="exception">The exception.</param>
        public static void LogError(string location, string category, string details, Exception exception)
        {
            var logger = new Logger(location);
            logger.Instance.LogError(category, details, exception);
        }

        /// <summary>
        /// Used internally to determine what the name of the web application is requesting
        /// the logging if no other location details are available.
        /// </summary>
        /// <returns>Web-application name.</returns>
        private static string GetWebApplicationName()
        {
            try
            {
                string applicationName = string.Empty;
                // Outside a request there is no context, and the default location is used.
                if (HttpContext.Current != null)
                {
                    // MapPath("~") gives the physical root of the application, and its last
                    // segment is used. For example, C:\sites\App gives "App".
                    applicationName = Path.GetFileName(HttpContext.Current.Server.MapPath("~"));
                }

                // An empty or whitespace name also falls back to the default location.
                return string.IsNullOrWhiteSpace(applicationName) ? DEFAULT_LOCATION : applicationName;
            }
            catch (NullReferenceException)
            {
                // Completely officially okay not to have a Path or Server object
            }
            catch (HttpException)
            {
                // Or throws an exception if the following is not true
                // - Request must execute in the context of an HTTP request. The log file format requires the use of the HTTP request SCRIPT_NAME variable.
            }
            catch (ArgumentException)
            {
                // Or handle this too if we muck things up really bad
                // - 'path' is empty .NET Framework - 3.5
                // - path contains one or more of the invalid characters defined in GetInvalidPathChars. -or- The system could not retrieve the absolute path.
            }

            // Reached only after one of the caught exceptions.
            return DEFAULT_LOCATION;
        }

        /// <summary>
        /// Gets the client details and returns a string with current provider (if available) and client information.
        /// </summary>
        /// <returns>A string containing details about the client.</returns>
        /// <remarks>
        /// This usually uses the <c>HttpContext.Current</c> to find the current request (if available) and
        /// obtain all relative information such as <c>REMOTE_ADDR</c>, etc. from the current context.
        /// </remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We never want to block logging if there is an exception here.")]
        public static string GetClientDetails()
        {
            string results = string.Empty;
            try
            {
                // Any failure while reading the current request gives an empty string, so logging
                // is never blocked.
                var request = HttpContext.Current?.Request;
                if (request != null)
                {
                    results = GetClientDetails(new HttpRequestWrapper(request));
                }
            }
            catch
            {
                // DO NOTHING NOT ALLOWED TO BLOCK
                results = string.Empty;
            }

            return results;
        }

        /// <summary>
        /// Gets the client details and returns a string with current provider (if available) and client information.
        /// </summary>
        /// <param name="request">The current object request.</param>
        /// <returns>A string containing details about the client.</returns>
        public static string GetClientDetails(HttpRequest request)
        {
            return GetClientDetails(new HttpRequestWrapper(request));
        }

        /// <summary>
        /// Gets the client details and returns a string with current provider (if available) and client information.
        /// </summary>
        /// <param name="requestBase">The current object request.</param>
        /// <returns>A string containing details about the client.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We never want to block logging if there is an exception here.")]
        public static string GetClientDetails(HttpRequestBase requestBase)
        {
            if (requestBase == null)
            {
                return string.Empty;
            }

            string username;
            try
            {
                // The user name always comes from the current HttpContext, not from requestBase.
                username = HttpContext.Current?.User?.Identity?.Name;
            }
            catch 
            {
                // DO NOTHING NOT ALLOWED TO BLOCK
                username = string.Empty;
            }

            return
                "Authenticated User: '" + username + "'; " +
                $"Requested URL: '{requestBase.Url}'; " +
                "Request Method: '" + requestBase.HttpMethod + "'; " +
                "REMOTE_ADDR: '" + requestBase.ServerVariables["REMOTE_ADDR"] + "'; " +
                "USER_AGENT: '" + requestBase.UserAgent + "'; " +
                "HTTP_X_FORWARDED_FOR: '" + requestBase.ServerVariables["HTTP_X_FORWARDED_FOR"] + "'; ";
        }
    }
}
