namespace Framework.Web.Types.Data
{
    using Framework.Dependencies;
    using Framework.Web.Types.Logging;

    /// <summary>
    /// The web data provider.
    /// </summary>
    public static class DataSupport
    {
        /// <summary>
        /// This logging location for log messages.
        /// </summary>
        private const string Location = "DataSupport";

        /// <summary>
        /// The web data provider.
        /// </summary>
        private static IWebDataProvider _dataProvider;

        /// <summary>
        /// The synchronization root.
        /// </summary>
        private static readonly object Sync = new object();

        /// <summary>
        /// Gets the web data provider.
        /// </summary>
        public static IWebDataProvider DataProvider
        {
            get
            {
                // The check before the lock keeps reads cheap once resolved; the check inside
                // stops two threads both resolving.
                if (_dataProvider == null)
                {
                    lock (Sync)
                    {
                        if (_dataProvider == null)
                        {
                            // Load the data provider implementation.
                            try
                            {
                                // Cached for the process lifetime after the first successful
                                // resolve.
                                _dataProvider = ObjectFactory.Resolve<IWebDataProvider>();
                                return _dataProvider;
                            }
                            catch (ResolutionFailedException ex)
                            {
                                Logger.LogError(Location, "IWebDataProvider", "Cannot resolve implementation.", ex);
                                // Rethrown after logging; nothing is cached on failure, so a later
                                // read retries the resolve.
                                throw;
                            }
                        }
                    }
                }

                return _dataProvider;
            }
        }
    }
}
