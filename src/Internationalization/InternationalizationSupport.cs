/*
 * Applies system or per-user locale settings to the current thread, fetching them from a lazily
 * resolved IWebInternationalizationProvider and caching them per identifier for ten seconds.
 * SetSystemCulture and SetUserCulture check the cache, ask the provider on a miss, store the
 * result and pass it to SetThreadCulture, logging and swallowing any exception. One Sync lock
 * guards both provider fields and both cache dictionaries, which must be changed together: a
 * lookup only hits when an identifier is in both.
 */
using Framework.Dependencies;
using Framework.Web.Types.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
namespace Framework.Web.Types.Internationalization
{
    public static class InternationalizationSupport
    {
        #region ----- Fields -----
        private const string Location = "InternationalizationSupport";
        private const string SystemIdentifier = "System";

        /// <summary>
        /// Settings per identifier, "System" or a user's identity id; a stored null counts as a
        /// miss.
        /// </summary>
        private static readonly Dictionary<string, InternationalizationSettings> _i18nSettingsCache = new Dictionary<string, InternationalizationSettings>();
        /// <summary>
        /// Expiry time per identifier, set to now plus CacheLifetimeInSeconds; an entry cached at t
        /// is served until t + 10 s.
        /// </summary>
        private static readonly Dictionary<string, DateTime> _i18nSettingsCacheExpiryUtc = new Dictionary<string, DateTime>();
        private static readonly object Sync = new object();

        // Time-To-Live (TTL) of the I18N settings cache. 
        private const int CacheLifetimeInSeconds = 10; // Minimum is one, zero effectively means the cache is disabled.

        private static IWebInternationalizationProvider _internationalizationProvider;
        private static IWebTimeZoneProvider _timeZoneProvider;
        #endregion

        /// <summary>
        /// Resolved once from ObjectFactory with double-checked locking; a failed resolution is
        /// logged, rethrown and not cached, so the next read tries again.
        /// </summary>
        public static IWebInternationalizationProvider InternationalizationProvider
        {
            get
            {
                if (_internationalizationProvider == null)
                {
                    lock (Sync)
                    {
                        if (_internationalizationProvider == null)
                        {
                            try
                            {
                                _internationalizationProvider = ObjectFactory.Resolve<IWebInternationalizationProvider>();
                            }
                            catch (ResolutionFailedException rfe)
                            {
                                Logger.LogError(Location, nameof(IWebInternationalizationProvider), "Cannot resolve implementation.", rfe);
                                throw;
                            }
                        }
                    }
                }

                return _internationalizationProvider;
            }
        }

        /// <summary>
        /// Resolved lazily in the same way as InternationalizationProvider, under the same lock.
        /// </summary>
        public static IWebTimeZoneProvider TimeZoneProvider
        {
            get
            {
                if (_timeZoneProvider == null)
                {
                    lock (Sync)
                    {
                        if (_timeZoneProvider == null)
                        {
                            try
                            {
                                _timeZoneProvider = ObjectFactory.Resolve<IWebTimeZoneProvider>();
                            }
                            catch (ResolutionFailedException rfe)
                            {
                                Logger.LogError(Location, nameof(IWebTimeZoneProvider), "Cannot resolve implementation.", rfe);
                                throw;
                            }
                        }
                    }
                }

                return _timeZoneProvider;
            }
        }

        /// <summary>
        /// Empties both dictionaries together so no identifier is left in only one; resolved
        /// providers are kept.
        /// </summary>
        public static void ClearCache()
        {
            lock (Sync)
            {
                _i18nSettingsCache.Clear();
                _i18nSettingsCacheExpiryUtc.Clear();
            }
        }

        /// <summary>
        /// Also updates the defaults used by threads that have not set their own culture.
        /// </summary>
        public static void SetSystemCulture()
        {
            SetSystemCulture(true);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Don't want this to halt processing.")]
        public static void SetSystemCulture(bool updateThreadDefaults)
        {
            try
            {
                // get default settings
                InternationalizationSettings i18nSettings = GetCachedSettings(SystemIdentifier);

                if (i18nSettings == null)
                {
                    i18nSettings = InternationalizationProvider.GetSystemSettings();
                    CacheSettings(SystemIdentifier, i18nSettings);
                }

                SetThreadCulture(i18nSettings, updateThreadDefaults);
            }
            catch (Exception exc)
            {
                Logger logger = new Logger(Location);
                logger.Instance.LogError(null, "Could not set localization culture: " + exc.Message, exc);
            }
        }

        /// <summary>
        /// A null identityId makes the dictionary lookup throw, which is logged here like any other
        /// failure; a provider returning null settings is stored as a miss and leads to a logged
        /// ArgumentNullException.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Don't want this to halt processing.")]
        public static void SetUserCulture(string identityId, bool updateThreadDefaults)
        {
            try
            {
                // get user's preferred languages and locales
                InternationalizationSettings i18nSettings = GetCachedSettings(identityId);

                if (i18nSettings == null)
                {
                    i18nSettings = InternationalizationProvider.GetUserSettings(identityId);
                    CacheSettings(identityId, i18nSettings);
                }

                SetThreadCulture(i18nSettings, updateThreadDefaults);
            }
            catch (Exception exc)
            {
                Logger logger = new Logger(Location);
                logger.Instance.LogError(null, "Could not set localization culture: " + exc.Message, exc);
            }
        }

        public static void SetThreadCultureToInvariant(bool updateThreadDefaults)
        {
            // Uses the en UI culture and en-US formatting culture directly, bypassing the provider
            // and cache.
            SetThreadCulture(new InternationalizationSettings() { Region = "en-US", Language = "en" }, updateThreadDefaults);
        }

        /// <summary>
        /// Throws ArgumentNullException for null settings; an unknown or null Language or Region
        /// makes CultureInfo.GetCultureInfo throw. The UI culture is set first, so a bad Region
        /// leaves the new UI culture in place.
        /// </summary>
        public static void SetThreadCulture(InternationalizationSettings settings, bool updateThreadDefaults)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            // Set the current UI Culture
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(settings.Language);
            // Set the current Display Culture
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(settings.Region);

            if (updateThreadDefaults)
            {
                // Process-wide defaults: new threads and threads without an explicit culture pick
                // these up.
                CultureInfo.DefaultThreadCurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture;
            }
        }

        /// <summary>
        /// Returns null on a miss or once the entry has reached its expiry; an expired identifier
        /// loses only its expiry record, which is enough to make later lookups miss until
        /// CacheSettings writes both again.
        /// </summary>
        private static InternationalizationSettings GetCachedSettings(string identifier)
        {
            lock (Sync)
            {
                InternationalizationSettings result = null;

                if (_i18nSettingsCache.ContainsKey(identifier) && _i18nSettingsCacheExpiryUtc.ContainsKey(identifier))
                {
                    // If this value has expired, assume it's stale and cleanup after ourselves, and don't return a result.
                    if (_i18nSettingsCacheExpiryUtc[identifier] <= DateTime.UtcNow)
                    {
                        _i18nSettingsCacheExpiryUtc.Remove(identifier);
                    }
                    else
                    {
                        result = _i18nSettingsCache[identifier];
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Overwrites any earlier entry and restarts its ten-second lifetime.
        /// </summary>
        private static void CacheSettings(string identifier, InternationalizationSettings settings)
        {
            lock (Sync)
            {
                _i18nSettingsCache[identifier] = settings;
                _i18nSettingsCacheExpiryUtc[identifier] = DateTime.UtcNow.AddSeconds(CacheLifetimeInSeconds);
            }
        }
    }
}
