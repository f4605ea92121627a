/*
 * Checks how InternationalizationSupport sets the thread culture and UI culture from
 * TestInternationalizationProvider. System settings are cached until ClearCache is called, and
 * settings are applied per user. When a user's settings fail, one error is logged and the culture
 * stays as it was. The constructor resets the cache, the call counter and the static settings,
 * because the provider and the cache both outlive a single test.
 */
using System;
using System.Globalization;
using System.Threading;
using Framework.Web.Types.Internationalization;
using Xunit;

namespace Framework.Web.Types.Tests
{
    public class InternationalizationTests : WebTestBase
    {
        public InternationalizationTests()
        {
            InternationalizationSupport.ClearCache();
            TestInternationalizationProvider.Calls = 0;
            TestInternationalizationProvider.System = new InternationalizationSettings { Language = "fr", Region = "fr-FR" };
            TestInternationalizationProvider.UserSettings["alice"] = new InternationalizationSettings { Language = "de", Region = "de-CH" };
            TestInternationalizationProvider.UserSettings["bad"] = new InternationalizationSettings { Language = "no-such-language", Region = "en-GB" };
            InternationalizationSupport.SetThreadCultureToInvariant(false);
        }

        /// <summary>
        /// Gives the UI culture first and then the culture, for example "fr/fr-FR".
        /// </summary>
        private static string Current => Thread.CurrentThread.CurrentUICulture.Name + "/" + Thread.CurrentThread.CurrentCulture.Name;

        [Fact]
        public void SystemCulture_IsSetAndCachedUntilCleared()
        {
            InternationalizationSupport.SetSystemCulture();
            Assert.Equal("fr/fr-FR", Current);

            InternationalizationSupport.SetThreadCultureToInvariant(false);
            Assert.Equal("en/en-US", Current);
            InternationalizationSupport.SetSystemCulture(false);
            Assert.Equal("fr/fr-FR", Current);
            // The count stays at 1 because the second SetSystemCulture call was served from the
            // cache.
            Assert.Equal(1, TestInternationalizationProvider.Calls);

            InternationalizationSupport.ClearCache();
            InternationalizationSupport.SetSystemCulture(false);
            // After ClearCache, the provider is asked again, so the count reaches 2.
            Assert.Equal(2, TestInternationalizationProvider.Calls);
            // These are process-wide defaults, so the test sets them back to null and they do not
            // leak into later tests.
            Assert.Equal("fr-FR", CultureInfo.DefaultThreadCurrentCulture.Name);
            CultureInfo.DefaultThreadCurrentCulture = null;
            CultureInfo.DefaultThreadCurrentUICulture = null;
        }

        [Fact]
        public void UserCulture_IsSetPerUser_AndAFailureLeavesTheCultureAsItWas()
        {
            InternationalizationSupport.SetUserCulture("alice", false);
            Assert.Equal("de/de-CH", Current);

            // The three calls fail in different ways: a language name that is not valid, an id
            // missing from the dictionary (KeyNotFoundException), and a null key
            // (ArgumentNullException).
            InternationalizationSupport.SetUserCulture("bad", false);
            InternationalizationSupport.SetUserCulture("unknown", false);
            InternationalizationSupport.SetUserCulture(null, false);

            Assert.Equal("de/de-CH", Current);
            // The count is 3 because each failed call logs one error, and the constructor's setup
            // logged nothing.
            Assert.Equal(3, TestLogger.Entries.Count);
            Assert.All(TestLogger.Entries, e => Assert.StartsWith("Error|InternationalizationSupport||Could not set localization culture: ", e));
            // A null culture throws instead of being logged.
            Assert.Throws<ArgumentNullException>(() => InternationalizationSupport.SetThreadCulture(null, false));
        }
    }
}
