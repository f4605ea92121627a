using System;
using System.Collections.Generic;
using System.Linq;
using Framework.Dependencies;
using Framework.Web.Types.Logging;

namespace Framework.Web.Types.Teams
{
    /// <summary>
    /// Provides necessary resources and methods to allow web applications to access team
    /// related methods.
    /// </summary>
    /// <required>
    /// Dependencies on projects with references to this assembly, must have
    /// the corresponding implementation(s) of the interface(s) referenced here
    /// for the dependency injection to be able to locate concretions.
    /// 
    /// This normally set up through a global.asax.Application_Start for a web application
    /// that is hosted using IIS.
    /// </required>
    public static class TeamSupport
    {
        /// <summary>
        /// Location used by logging to identify this as
        /// a location to locate issues in the code base
        /// </summary>
        private const string Location = "TeamSupport";

        /// <summary>
        /// Object for locking
        /// </summary>
        private static readonly object Sync = new object();

        /// <summary>
        /// Team provider instance
        /// </summary>
        private static IWebTeamProvider _teamProvider;

        /// <summary>
        /// Gets the team provider.
        /// </summary>
        /// <value>The team provider.</value>
        /// <exception cref="ResolutionFailedException">Cannot resolve web team provider.</exception>
        /// <required>
        /// Requires a concrete implementation of the Framework.Web.Types.Teams.IWebTeamProvider
        /// interface in order for this code to work correctly.
        /// </required>
        public static IWebTeamProvider TeamProvider
        {
            get
            {
                // The first check skips the lock once the provider is resolved. The second check
                // inside the lock ensures only one thread performs the resolution.
                if (_teamProvider == null)
                {
                    lock (Sync)
                    {
                        if (_teamProvider == null)
                        {
                            try
                            {
                                _teamProvider = ObjectFactory.Resolve<IWebTeamProvider>();
                            }
                            catch (ResolutionFailedException rfex)
                            {
                                // The failure is logged and rethrown, and the field stays null, so
                                // the next access tries to resolve again.
                                Logger.LogError(Location, "IWebTeamProvider", "Cannot resolve implementation.", rfex);
                                throw;
                            }
                        }
                    }
                }

                return _teamProvider;
            }
        }

        /// <summary>
        /// Determines if the provided list of team identifiers contains the id for the
        /// application's global team.
        /// </summary>
        /// <param name="teamIds">The team ids.</param>
        /// <returns>
        ///   <c>true</c> if team ids contains the id for the application's global team; otherwise, <c>false</c>.
        /// </returns>
        public static bool ContainsGlobalTeamId(IEnumerable<Guid> teamIds)
        {
            // A null list returns false without touching TeamProvider, so no resolution is
            // attempted.
            if(teamIds == null)
            {
                return false;
            }

            // GetGlobalTeamId is called once per element until a match is found. An empty list
            // returns false without resolving the provider.
            return teamIds.Any(t => t == TeamProvider.GetGlobalTeamId());
        }
    }
}
