using Framework.Dependencies;
using Framework.Web.Types.Logging;

namespace Framework.Web.Types.Licensing
{
    /// <summary>
    /// Provides necessary resources and methods to allow web applications to access license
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
    public static class LicenseSupport
    {
        /// <summary>
        /// Location used by logging to identify this as
        /// a location to locate issues in the code base
        /// </summary>
        private const string Location = "LicenseSupport";

        /// <summary>
        /// Object for locking
        /// </summary>
        private static readonly object Sync = new object();

        /// <summary>
        /// License provider instance
        /// </summary>
        private static IWebLicenseProvider _licenseProvider;

        /// <summary>
        /// Gets the license provider.
        /// </summary>
        /// <value>The license provider.</value>
        /// <exception cref="ResolutionFailedException">Cannot resolve web license provider.</exception>
        /// <required>
        /// Requires a concrete implementation of the Framework.Web.Types.Licensing.IWebLicenseProvider
        /// interface in order for this code to work correctly.
        /// </required>
        public static IWebLicenseProvider LicenseProvider
        {
            get
            {
                // The first check skips the lock once the provider is resolved. The second check
                // inside the lock ensures only one thread performs the resolution.
                if (_licenseProvider == null)
                {
                    lock (Sync)
                    {
                        if (_licenseProvider == null)
                        {
                            try
                            {
                                _licenseProvider = ObjectFactory.Resolve<IWebLicenseProvider>();
                            }
                            catch (ResolutionFailedException rfex)
                            {
                                // The failure is logged and rethrown, and the field stays null, so
                                // the next access tries to resolve again.
                                Logger.LogError(Location, "IWebLicenseProvider", "Cannot resolve implementation.", rfex);
                                throw;
                            }
                        }
                    }
                }

                return _licenseProvider;
            }
        }
    }
}
