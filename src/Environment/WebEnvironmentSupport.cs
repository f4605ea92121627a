namespace Framework.Web.Types.Environment
{
    using System;
    using Framework.Dependencies;
    using Framework.Web.Types.Logging;

    /// <summary>
    /// The environment support class.
    /// </summary>
    public static class WebEnvironmentSupport
    {
        /// <summary>
        /// This logging location for log messages.
        /// </summary>
        private const string Location = "WebEnvironmentSupport";

        /// <summary>
        /// The web environment.
        /// </summary>
        private static IWebEnvironment _webEnvironment;

        /// <summary>
        /// The synchronization root.
        /// </summary>
        private static readonly object Sync = new object();

        /// <summary>
        /// Gets the shared web environment.
        /// </summary>
        public static IWebEnvironment WebEnvironment
        {
            get
            {
                // Double-checked locking resolves the instance once; later reads skip the lock.
                if (_webEnvironment == null)
                {
                    lock (Sync)
                    {
                        if (_webEnvironment == null)
                        {
                            // Load the environment.
                            try
                            {
                                // A successful resolve is cached for the life of the process; a
                                // failure caches nothing, so the next read tries again.
                                _webEnvironment = ObjectFactory.Resolve<IWebEnvironment>();
                                return _webEnvironment;
                            }
                            catch (ResolutionFailedException ex)
                            {
                                Logger.LogError(Location, "IWebEnvironment", "Cannot resolve implementation.", ex);
                                // The failure is logged and rethrown so callers still see it.
                                throw;
                            }
                        }
                    }
                }

                return _webEnvironment;
            }
        }
    }
}
