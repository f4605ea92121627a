/*
 * Supplies the provider implementations used by the tests, with every record held in static
 * collections that tests set up and then read back. Members the tests do not exercise throw
 * NotImplementedException, so an unexpected call fails the test at once. The assembly attribute
 * turns off parallel test runs, because all tests share this static state. WebTestBase clears the
 * log, configuration, library items, teams and the current HttpContext before and after each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Principal;
using System.Threading;
using System.Web;
using Framework.Web.Types.Authorization;
using Framework.Web.Types.Configuration;
using Framework.Web.Types.Internationalization;
using Framework.Web.Types.Library;
using Framework.Web.Types.Logging;
using Framework.Web.Types.Teams;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Framework.Web.Types.Tests
{
    // The web application's part: provider implementations that ObjectFactory finds in this
    // assembly. Their state is static, since the library caches the first instance it resolves.

    public class TestLogger : IWebLogger
    {
        /// <summary>
        /// Every TestLogger instance shares this list. WebTestBase.Reset clears it.
        /// </summary>
        public static readonly List<string> Entries = new List<string>();
        /// <summary>
        /// Set through SetLocation. The expected entries show values such as "LibrarySupport" or
        /// "FileStoreManager" here.
        /// </summary>
        private string _location;

        public void SetLocation(string location) => _location = location;
        /// <summary>
        /// For example, location "Reports" with LogWarning("Export", "slow") produces
        /// "Warning|Reports|Export|slow".
        /// </summary>
        private void Add(string level, string category, string details) => Entries.Add($"{level}|{_location}|{category}|{details}");

        public void LogAudit(string category, string details) => Add("Audit", category, details);
        /// <summary>
        /// The overloads drop extended information and exceptions, so each entry holds only level,
        /// location, category and details.
        /// </summary>
        public void LogAudit(string category, string details, string extendedInformation) => Add("Audit", category, details);
        public void LogDebug(string category, string details) => Add("Debug", category, details);
        public void LogDebug(string category, string details, string extendedInformation) => Add("Debug", category, details);
        public void LogDebug(string category, string details, Exception exception) => Add("Debug", category, details);
        public void LogInformation(string category, string details) => Add("Information", category, details);
        public void LogInformation(string category, string details, string extendedInformation) => Add("Information", category, details);
        public void LogInformation(string category, string details, Exception exception) => Add("Information", category, details);
        public void LogWarning(string category, string details) => Add("Warning", category, details);
        public void LogWarning(string category, string details, string extendedInformation) => Add("Warning", category, details);
        public void LogWarning(string category, string details, Exception exception) => Add("Warning", category, details);
        public void LogError(string category, string details) => Add("Error", category, details);
        public void LogError(string category, string details, string extendedInformation) => Add("Error", category, details);
        public void LogError(string category, string details, Exception exception) => Add("Error", category, details);
    }

    public class TestConfigurationProvider : IWebConfigurationProvider
    {
        public static readonly List<ConfigurationEntry> Entries = new List<ConfigurationEntry>();

        /// <summary>
        /// A null owner stores a global entry. A non-null owner stores an entry that only the
        /// identity lookup finds.
        /// </summary>
        public static void Set(string type, string identifier, string key, string value, string owner = null)
        {
            Entries.Add(new ConfigurationEntry { ItemType = type, ItemIdentifier = identifier, ItemKey = key, Value = value, OwnerIdentityId = owner });
        }

        /// <summary>
        /// Matching uses ordinal, case-sensitive ==, so a null owner matches only global entries.
        /// </summary>
        private static IEnumerable<ConfigurationEntry> Find(string owner, string type, string identifier) =>
            Entries.Where(e => e.OwnerIdentityId == owner && e.ItemType == type && e.ItemIdentifier == identifier);

        /// <summary>
        /// If a key appears twice, the entry added first wins.
        /// </summary>
        public ConfigurationEntry GetConfigurationValue(string itemTypeName, string itemIdentifier, string itemKey) =>
            Find(null, itemTypeName, itemIdentifier).FirstOrDefault(e => e.ItemKey == itemKey);
        public ConfigurationEntry GetConfigurationValueForIdentity(string forIdentityId, string itemTypeName, string itemIdentifier, string itemKey) =>
            Find(forIdentityId, itemTypeName, itemIdentifier).FirstOrDefault(e => e.ItemKey == itemKey);
        public IReadOnlyCollection<ConfigurationEntry> GetConfigurationValues(string itemTypeName, string itemIdentifier) =>
            Find(null, itemTypeName, itemIdentifier).ToList();
        /// <summary>
        /// Gives the same privilege name for every item.
        /// </summary>
        public string GetRequiredPrivilegeToSaveGlobalConfigurationViaWeb(string itemTypeName, string itemIdentifier, string itemKey) => "FromProvider";

        public string GetLocalSystemDataServiceAddress(string relativeAddress) => throw new NotImplementedException();
        public IReadOnlyCollection<ConfigurationEntry> GetConfigurationValues(string itemTypeName) => throw new NotImplementedException();
        public IReadOnlyCollection<ConfigurationEntry> GetConfigurationValuesForIdentity(string forIdentityId, string itemTypeName) => throw new NotImplementedException();
        public IReadOnlyCollection<ConfigurationEntry> GetConfigurationValuesForIdentity(string forIdentityId, string itemTypeName, string itemIdentifier) => throw new NotImplementedException();
        public void RemoveConfigurationValues(string itemTypeName) => throw new NotImplementedException();
        public void RemoveConfigurationValues(string itemTypeName, string itemIdentifier) => throw new NotImplementedException();
        public void RemoveConfigurationValue(string itemTypeName, string itemIdentifier, string itemKey) => throw new NotImplementedException();
        public void RemoveConfigurationValue(string ownerIdentityId, string itemTypeName, string itemIdentifier, string itemKey) => throw new NotImplementedException();
        public void SaveConfigurationValue(string ownerIdentityId, string itemTypeName, string itemIdentifier, string itemKey, string value) => throw new NotImplementedException();
        public void SaveConfigurationValue(ConfigurationEntry configuration) => throw new NotImplementedException();
        public void SaveConfigurationValues(IEnumerable<ConfigurationEntry> configurations) => throw new NotImplementedException();
    }

    public class TestUser : GenericPrincipal, IWebUser
    {
        private readonly string[] _privileges;

        public TestUser(string name, string[] privileges = null, params WebTeam[] teams)
            : base(new GenericIdentity(name, "Forms"), new string[0])
        {
            // A null privilege list becomes empty, so HasPrivilege never sees null.
            _privileges = privileges ?? new string[0];
            Teams = teams;
        }

        public string DisplayName => Identity.Name;
        public string FullyQualifiedName => Identity.Name;
        public IReadOnlyCollection<string> Privileges => _privileges;
        /// <summary>
        /// The match is exact and case-sensitive.
        /// </summary>
        public bool HasPrivilege(string privilege) => _privileges.Contains(privilege);
        public IReadOnlyCollection<WebTeam> Teams { get; }
    }

    public class TestAuthorizationProvider : IWebAuthorizationProvider
    {
        /// <summary>
        /// Only these two ids are valid identities. Any other id, such as "mallory", fails
        /// validation.
        /// </summary>
        public static readonly string[] Users = { "alice", "bob" };

        public bool IsValidIdentityId(string identityId) => Users.Contains(identityId);
        /// <summary>
        /// Ignores case, which lets "ALICE" and "BOB" match in the tests.
        /// </summary>
        public bool AreEqual(string identityIdA, string identityIdB) => string.Equals(identityIdA, identityIdB, StringComparison.OrdinalIgnoreCase);
        /// <summary>
        /// Valid ids get a new TestUser with no privileges or teams. Other ids get an empty result,
        /// which AuthorizationSupport turns into a null user.
        /// </summary>
        public AuthorizationResult GetWebUser(string identityId) =>
            IsValidIdentityId(identityId) ? new AuthorizationResult { IsValidUser = true, AuthorizedUser = new TestUser(identityId) } : new AuthorizationResult();

        public bool AreEqual(IWebUser webUserA, IWebUser webUserB) => throw new NotImplementedException();
        public AuthorizationResult GetWebUser(string userName, SecureString password) => throw new NotImplementedException();
        public AuthorizationResult GetWebUserByValidationCode(string identityId, string validationCode) => throw new NotImplementedException();
        public AuthorizationResult GetWebUser(string identityId, bool allowCache) => throw new NotImplementedException();
        public AuthorizationResult GetWebUser(WindowsIdentity windowsIdentity) => throw new NotImplementedException();
        public AuthorizationResult GetWebUser(WindowsIdentity windowsIdentity, bool allowCache) => throw new NotImplementedException();
    }

    public class TestSessionInformationProvider : ISessionInformationProvider
    {
        public static readonly Dictionary<Guid, string> Sessions = new Dictionary<Guid, string>();

        public void SaveSessionInformation(Guid id, string sessionInformation) => Sessions[id] = sessionInformation;
        /// <summary>
        /// An unknown id gives an empty string rather than null.
        /// </summary>
        public string GetSessionInformation(Guid id) => Sessions.TryGetValue(id, out var value) ? value : string.Empty;
        public void DeleteSessionInformation(Guid id) => throw new NotImplementedException();
    }

    public class TestInternationalizationProvider : IWebInternationalizationProvider
    {
        /// <summary>
        /// Set by the InternationalizationTests constructor. Reset does not clear it.
        /// </summary>
        public static InternationalizationSettings System;
        public static readonly Dictionary<string, InternationalizationSettings> UserSettings = new Dictionary<string, InternationalizationSettings>();
        /// <summary>
        /// Both getters increase this count, so tests can tell a provider call from a cached
        /// result.
        /// </summary>
        public static int Calls;

        public InternationalizationSettings GetSystemSettings() { Calls++; return System; }
        /// <summary>
        /// Uses the dictionary indexer, which throws KeyNotFoundException for an unknown id and
        /// ArgumentNullException for null.
        /// </summary>
        public InternationalizationSettings GetUserSettings(string identityId) { Calls++; return UserSettings[identityId]; }

        public LanguageIdentifier[] GetAvailableLanguages() => throw new NotImplementedException();
        public RegionIdentifier[] GetAvailableRegions() => throw new NotImplementedException();
        public LanguageIdentifier SaveUserLanguageSettings(string identityId, string language) => throw new NotImplementedException();
        public LanguageIdentifier SaveSystemLanguageSettings(string language) => throw new NotImplementedException();
        public RegionIdentifier SaveUserRegionalSettings(string identityId, string region) => throw new NotImplementedException();
        public RegionIdentifier SaveSystemRegionalSettings(string region, string currencySymbol) => throw new NotImplementedException();
        public ResourceSet GetStringsForResourceSetAndLocale(string resourceSet, string localeName) => throw new NotImplementedException();
        public IReadOnlyCollection<ResourceSet> GetStringsForResourceSetsAndLocale(string[] resourceSets, string localeName) => throw new NotImplementedException();
        public IEnumerable<string> GetCurrencySymbols() => throw new NotImplementedException();
        public string GetDefaultCurrencySymbol() => throw new NotImplementedException();
        public string GetCurrencySymbolForRegion(string region) => throw new NotImplementedException();
    }

    public class TestLibraryProvider : IWebLibraryProvider
    {
        public static readonly Dictionary<Guid, LibraryContentItemModel> Items = new Dictionary<Guid, LibraryContentItemModel>();

        public string GetApplicationName(Guid applicationId) => "Reports";
        /// <summary>
        /// Ignores the user and the license flag. An unknown id gives null.
        /// </summary>
        public LibraryContentItemModel GetSingleLibraryItem(Guid itemId, IWebUser asUser, bool checkLicenses) =>
            Items.TryGetValue(itemId, out var item) ? item : null;

        public IEnumerable<LibraryContentItemModel> GetLibraryItemList(Guid contentType, IWebUser asUser, bool includeSharedItems, bool checkLicenses) => throw new NotImplementedException();
        public bool SaveSingleLibraryItemAndChildren(LibraryContentItemModel model) => throw new NotImplementedException();
        public bool DeleteSingleLibraryItem(Guid itemId) => throw new NotImplementedException();
        public void UpdateShareInformation(Guid itemId, string nameWhenShared, Guid[] teamsSharedWith) => throw new NotImplementedException();
    }

    public class TestTeamProvider : IWebTeamProvider
    {
        public static readonly Guid GlobalTeamId = new Guid("00000000-0000-0000-0000-0000000000aa");
        /// <summary>
        /// GetTeams hands out this list itself, so items added in a test are seen at once.
        /// </summary>
        public static readonly List<WebTeam> Teams = new List<WebTeam>();

        public Guid GetGlobalTeamId() => GlobalTeamId;
        public IEnumerable<WebTeam> GetTeams() => Teams;

        public bool IsTeamModeEnabled() => throw new NotImplementedException();
        public string GetGlobalTeamName() => throw new NotImplementedException();
        public string GetUnassignedTeamName() => throw new NotImplementedException();
        public Guid GetUnassignedTeamId() => throw new NotImplementedException();
        public IEnumerable<WebTeam> GetTeams(IWebUser webUser) => throw new NotImplementedException();
        public IEnumerable<WebTeam> GetTeams(string identityId) => throw new NotImplementedException();
    }

    /// <summary>
    /// Clears the providers' state and the current request around each test.
    /// </summary>
    public abstract class WebTestBase : IDisposable
    {
        /// <summary>
        /// Captured when each test instance is built, and restored in Dispose, because tests change
        /// the thread cultures.
        /// </summary>
        private readonly CultureInfo _culture = Thread.CurrentThread.CurrentCulture;
        private readonly CultureInfo _uiCulture = Thread.CurrentThread.CurrentUICulture;

        protected WebTestBase()
        {
            // Also resets at the start, so state left over from earlier code cannot reach the
            // first test.
            Reset();
        }

        /// <summary>
        /// Starts a request to http://localhost/app/ as the given user, as ASP.NET does.
        /// </summary>
        protected static HttpContext BeginRequest(IPrincipal user)
        {
            // The empty file name and query string make a plain GET request for that URL. The
            // response writes into a throwaway StringWriter.
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/app/", ""), new HttpResponse(new StringWriter())) { User = user };
            return HttpContext.Current;
        }

        public void Dispose()
        {
            Reset();
            Thread.CurrentThread.CurrentCulture = _culture;
            Thread.CurrentThread.CurrentUICulture = _uiCulture;
        }

        private static void Reset()
        {
            // With no current context, tests that never call BeginRequest run as if outside a
            // request.
            HttpContext.Current = null;
            TestLogger.Entries.Clear();
            TestConfigurationProvider.Entries.Clear();
            TestLibraryProvider.Items.Clear();
            TestTeamProvider.Teams.Clear();
        }
    }
}
