using System.Security.Principal;
using System.Security;
using Framework.Dependencies;

namespace Framework.Web.Types.Authorization
{
    /// <summary>
    /// Interface for web authorization providers.
    /// </summary>
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface IWebAuthorizationProvider
    {
        /// <summary>
        /// Determines whether [is valid identifier identifier] [the specified identifier identifier].
        /// </summary>
        /// <param name="identityId">The identifier identifier.</param>
        /// <returns><c>true</c> if [is valid identifier identifier] [the specified identifier identifier]; otherwise, <c>false</c>.</returns>
        bool IsValidIdentityId(string identityId);

        /// <summary>
        /// Determines whether the specified web user a are equal.
        /// </summary>
        /// <param name="webUserA">The web user a.</param>
        /// <param name="webUserB">The web user b.</param>
        /// <returns><c>true</c> if web user a are equal; otherwise, <c>false</c>.</returns>
        bool AreEqual(IWebUser webUserA, IWebUser webUserB);

        /// <summary>
        /// Determines whether the specified identifier identifier a are equal.
        /// </summary>
        /// <param name="identityIdA">The identifier identifier a.</param>
        /// <param name="identityIdB">The identifier identifier b.</param>
        /// <returns><c>true</c> if identifier identifier a are equal; otherwise, <c>false</c>.</returns>
        bool AreEqual(string identityIdA, string identityIdB);

        /// <summary>
        /// Gets the web user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <returns></returns>
        AuthorizationResult GetWebUser(string userName, SecureString password);

        /// <summary>
        /// Gets the web user by validation code.
        /// </summary>
        /// <param name="identityId">The identifier.</param>
        /// <param name="validationCode">The validation code.</param>
        /// <returns></returns>
        AuthorizationResult GetWebUserByValidationCode(string identityId, string validationCode);

        /// <summary>
        /// Gets the web user.
        /// </summary>
        /// <param name="identityId">The identifier.</param>
        /// <returns>Result of the authorization.</returns>
        AuthorizationResult GetWebUser(string identityId);

        /// <summary>
        /// Gets the web user.
        /// </summary>
        /// <param name="identityId">The identifier.</param>
        /// <param name="allowCache">if set to <c>true</c> the results from the database will be cached.</param>
        /// <returns></returns>
        AuthorizationResult GetWebUser(string identityId, bool allowCache);

        /// <summary>
        /// Gets the web user.
        /// </summary>
        /// <param name="windowsIdentity">The windows identity.</param>
        /// <returns>Result of the authorization.</returns>
        AuthorizationResult GetWebUser(WindowsIdentity windowsIdentity);

        /// <summary>
        /// Gets the web user.
        /// </summary>
        /// <param name="windowsIdentity">The windows identity.</param>
        /// <param name="allowCache">if set to <c>true</c> the results from the database will be cached.</param>
        /// <returns></returns>
        AuthorizationResult GetWebUser(WindowsIdentity windowsIdentity, bool allowCache);
    }
}
