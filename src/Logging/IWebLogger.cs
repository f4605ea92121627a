using System;
using Framework.Dependencies;

namespace Framework.Web.Types.Logging
{
    /// <summary>
    /// Defines a logging object to be used by the rest of the system.
    /// </summary>
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface IWebLogger
    {
        /// <summary>
        /// Sets the location.
        /// </summary>
        /// <param name="location">The location.</param>
        void SetLocation(string location);

        /// <summary>
        /// Logs the audit.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        void LogAudit(string category, string details);

        /// <summary>
        /// Logs the audit.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="extendedInformation">The extended information contains author, host, session id, and URL.</param>
        void LogAudit(string category, string details, string extendedInformation);

        /// <summary>
        /// Logs the debug information.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        void LogDebug(string category, string details);

        /// <summary>
        /// Logs the debug information.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="extendedInformation">The extended information contains author, host, session id, and URL.</param>
        void LogDebug(string category, string details, string extendedInformation);
        
        /// <summary>
        /// Logs the debug information.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="exception">The exception.</param>
        void LogDebug(string category, string details, Exception exception);

        /// <summary>
        /// Logs the informational log entry.
        /// </summary>
        /// <param name="category">The category of the log entry.</param>
        /// <param name="details">The details of the log entry.</param>
        void LogInformation(string category, string details);

        /// <summary>
        /// Logs the informational log entry.
        /// </summary>
        /// <param name="category">The category of the log entry.</param>
        /// <param name="details">The details of the log entry.</param>
        /// <param name="extendedInformation">The extended information contains author, host, session id, and URL.</param>
        void LogInformation(string category, string details, string extendedInformation);
        
        /// <summary>
        /// Logs the informational log entry.
        /// </summary>
        /// <param name="category">The category of the log entry.</param>
        /// <param name="details">The details of the log entry.</param>
        /// <param name="exception">The exception.</param>
        void LogInformation(string category, string details, Exception exception);

        /// <summary>
        /// Logs the warning.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        void LogWarning(string category, string details);

        /// <summary>
        /// Logs the warning.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="extendedInformation">The extended information contains author, host, session id, and URL.</param>
        void LogWarning(string category, string details, string extendedInformation);
        
        /// <summary>
        /// Logs the warning.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="exception">The exception.</param>
        void LogWarning(string category, string details, Exception exception);

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        void LogError(string category, string details);

        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="extendedInformation">The extended information contains author, host, session id, and URL.</param>
        void LogError(string category, string details, string extendedInformation);
        
        /// <summary>
        /// Logs the error.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="details">The details.</param>
        /// <param name="exception">The exception.</param>
        void LogError(string category, string details, Exception exception);
    }
}
