using System;
using System.Collections.Generic;
using Framework.Web.Types.Authorization;

namespace Framework.Web.Types.Teams
{
    /// <summary>
    /// Defines the an interface to get web teams
    /// </summary>
    public interface IWebTeamProvider
    {
        /// <summary>
        /// Determines whether [is team mode enabled].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is team mode enabled]; otherwise, <c>false</c>.
        /// </returns>
        bool IsTeamModeEnabled();

        /// <summary>
        /// Gets the name of the global team.
        /// </summary>        
        string GetGlobalTeamName();

        /// <summary>
        /// Gets the global team id.
        /// </summary>
        /// <returns></returns>
        Guid GetGlobalTeamId();

        /// <summary>
        /// Gets the name of the default team.
        /// </summary>
        string GetUnassignedTeamName();

        /// <summary>
        /// Gets the unassigned team id.
        /// </summary>
        /// <returns></returns>
        Guid GetUnassignedTeamId();

        /// <summary>
        /// Gets the teams.
        /// </summary>
        IEnumerable<WebTeam> GetTeams();

        /// <summary>
        /// Gets the teams.
        /// </summary>
        /// <param name="webUser">IWebUser object</param>
        /// <returns></returns>
        IEnumerable<WebTeam> GetTeams(IWebUser webUser);

        /// <summary>
        /// Gets the teams.
        /// </summary>
        /// <param name="identityId"></param>
        /// <returns></returns>
        IEnumerable<WebTeam> GetTeams(string identityId);
    }
}
