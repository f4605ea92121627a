using System.Collections.Generic;
using System.Security.Principal;
using Framework.Web.Types.Teams;

namespace Framework.Web.Types.Authorization
{
    /// <summary>
    /// This object represents a user that is authenticated on the backend systems.
    /// </summary>
    public interface IWebUser : IPrincipal
    {
        ///<summary>
        ///Gets the display name of this account.
        ///</summary>
        ///<value>Property value for DisplayName.</value>
        string DisplayName { get; }

        /// <summary>
        /// Gets the fully qualified name.
        /// </summary>
        /// <value>The fully qualified name.</value>
        string FullyQualifiedName { get; }

        /// <summary>
        /// Gets the privileges.
        /// </summary>
        ///<value>Property value for all privileges for this user.</value>
        IReadOnlyCollection<string> Privileges { get; }

        /// <summary>
        ///Determines whether the user has the privilege.
        /// </summary>
        /// <param name="privilege">The privilege.</param>
        /// <returns><c>true</c> if the user has the privilege; otherwise, <c>false</c>.</returns>
        bool HasPrivilege(string privilege);

        /// <summary>
        /// Gets the teams this user belongs to.
        /// </summary>
        /// <value>The teams.</value>
        IReadOnlyCollection<WebTeam> Teams { get; }
    }
}
