using Framework.Dependencies;
using Framework.Web.Types.Logging;

namespace Framework.Web.Types.Selection
{
    /// <summary>
    /// Provides necessary resources and methods to allow web applications to access user selection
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
    public static class SelectionSupport
    {
        /// <summary>
        /// Location used by logging to identify this as
        /// a location to locate issues in the code base
        /// </summary>
        private const string Location = "SelectionSupport";

        /// <summary>
        /// Object for locking
        /// </summary>
        private static readonly object Sync = new object();

        /// <summary>
        /// Selection provider instance
        /// </summary>
        private static IWebSelectionProvider _selectionProvider;

        /// <summary>
        /// Gets the selection provider.
        /// </summary>
        /// <value>The selection provider.</value>
        /// <exception cref="ResolutionFailedException">Cannot resolve web selection provider.</exception>
        /// <required>
        /// Requires a concrete implementation of the Framework.Web.Types.Selection.IWebSelectionProvider
        /// interface in order for this code to work correctly.
        /// </required>
        public static IWebSelectionProvider SelectionProvider
        {
            get
            {
                // The first check skips the lock once the provider is resolved. The second check
                // inside the lock ensures only one thread performs the resolution.
                if (_selectionProvider == null)
                {
                    lock (Sync)
                    {
                        if (_selectionProvider == null)
                        {
                            try
                            {
                                _selectionProvider = ObjectFactory.Resolve<IWebSelectionProvider>();
                            }
                            catch (ResolutionFailedException rfex)
                            {
                                // The failure is logged and rethrown, and the field stays null, so
                                // the next access tries to resolve again.
                                Logger.LogError(Location, "IWebSelectionProvider", "Cannot resolve implementation.", rfex);
                                throw;
                            }
                        }
                    }
                }

                return _selectionProvider;
            }
        }
    }
}
