using System;
using Framework.Dependencies;

namespace Framework.Web.Types.Authorization
{
    /// <summary>
    /// Defines objects able to store and fetch session information.
    /// </summary>
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface ISessionInformationProvider
    {
        /// <summary>
        /// Saves the session information for given id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="sessionInformation">The session information.</param>
        void SaveSessionInformation(Guid id, string sessionInformation);
        /// <summary>
        /// Gets the session information for given id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The session information or empty if does not exists.</returns>
        string GetSessionInformation(Guid id);
        /// <summary>
        ///  Deletes the session information for given id.
        /// </summary>
        /// <param name="id">The id.</param>
        void DeleteSessionInformation(Guid id);
    }
}
