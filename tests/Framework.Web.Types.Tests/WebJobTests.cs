/*
 * Checks the parts of the framework that rely on the test providers. This covers how support
 * classes find providers, how log calls reach TestLogger with their location, and how client
 * details and the current user are read from HttpContext. It also covers principal extensions that
 * compare identities through the provider, and how return URLs are filtered against hosts stored
 * in TestConfigurationProvider. No type here implements IWebSelectionProvider, which is how the
 * failed-resolution case is produced.
 */
using System;
using System.Linq;
using Framework.Dependencies;
using Framework.Web.Types.Authorization;
using Framework.Web.Types.Configuration;
using Framework.Web.Types.Logging;
using Framework.Web.Types.Selection;
using Xunit;

namespace Framework.Web.Types.Tests
{
    public class WebJobTests : WebTestBase
    {
        [Fact]
        public void ProviderResolution_ReturnsTheCallersImplementation_OrLogsAndRethrows()
        {
            // Each support class resolves to the implementation from this assembly.
            Assert.IsType<TestConfigurationProvider>(ConfigurationSupport.ConfigurationProvider);
            Assert.IsType<TestAuthorizationProvider>(AuthorizationSupport.AuthorizationProvider);

            // Finding no implementation logs an error under the SelectionSupport location, then
            // rethrows.
            Assert.Throws<ResolutionFailedException>(() => SelectionSupport.SelectionProvider);
            Assert.Contains("Error|SelectionSupport|IWebSelectionProvider|Cannot resolve implementation.", TestLogger.Entries);
        }

        [Fact]
        public void Logging_ReachesTheWebLoggerWithItsLocation()
        {
            // The static call takes the location from its first argument.
            Logger.LogWarning("Reports", "Export", "slow");
            // A null location falls back to "Framework.Web", as the second expected entry shows.
            new Logger(null).Instance.LogAudit("Sign-in", "done");

            Assert.Equal(new[] { "Warning|Reports|Export|slow", "Audit|Framework.Web|Sign-in|done" }, TestLogger.Entries);
        }

        [Fact]
        public void GetClientDetails_DescribesTheCurrentRequest()
        {
            // With no current request, the result is an empty string rather than an exception.
            Assert.Equal(string.Empty, Logger.GetClientDetails());

            BeginRequest(new TestUser("alice"));
            string details = Logger.GetClientDetails();

            // The method is "GET" because the request built by BeginRequest is a GET request.
            Assert.StartsWith("Authenticated User: 'alice'; Requested URL: 'http://localhost/app/'; Request Method: 'GET';", details);
        }

        [Fact]
        public void CurrentUser_IsReadFromTheRequest()
        {
            BeginRequest(new TestUser("alice"));

            Assert.Equal("alice", AuthorizationSupport.GetCurrentUserIdentity());
            Assert.Equal("alice", AuthorizationSupport.GetCurrentUser().IdentityId());
            Assert.True(AuthorizationSupport.IsValidIdentityId("bob"));
            Assert.False(AuthorizationSupport.IsValidIdentityId("mallory"));

            // "mallory" is not a valid identity, so no web user is returned.
            BeginRequest(new TestUser("mallory"));
            Assert.Null(AuthorizationSupport.GetCurrentUser());
        }

        [Fact]
        public void CurrentUser_OutsideARequest_IsNotSupported()
        {
            // Reset set HttpContext.Current to null, and each call refuses to run without a
            // request.
            Assert.Throws<NotSupportedException>(() => AuthorizationSupport.GetCurrentUserIdentity());
            Assert.Throws<NotSupportedException>(() => AuthorizationSupport.GetCurrentUser());
            Assert.Throws<NotSupportedException>(() => AuthorizationSupport.IsValidIdentityId("alice"));
        }

        [Fact]
        public void PrincipalExtensions_CompareThroughTheProvider()
        {
            var alice = new TestUser("alice");

            Assert.True(alice.IsAuthenticated());
            // The comparison goes through AreEqual, which ignores case. An empty name never
            // matches.
            Assert.True(alice.IsCurrentUser("ALICE"));
            Assert.False(alice.IsCurrentUser("bob"));
            Assert.False(alice.IsCurrentUser(""));

            // An empty name makes GenericIdentity unauthenticated, and it matches nothing, not
            // even "".
            var anonymous = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(""), null);
            Assert.False(anonymous.IsAuthenticated());
            Assert.False(anonymous.IsCurrentUser(""));
            // A null principal gives a null identity id instead of throwing.
            Assert.Null(((System.Security.Principal.IPrincipal)null).IdentityId());
        }

        [Fact]
        public void GetSafeReturnUrl_KeepsRelativeAndAllowedHosts_ElseGivesTheDefault()
        {
            TestConfigurationProvider.Set("Web Application", "Valid Redirect Host", "1", "Trusted.Example.com");
            // Several hosts go in one value, separated by spaces.
            TestConfigurationProvider.Set("Web Framework", "Server", "HostsThatCanBeRedirectedTo", "legacy.example.com other.example.com");

            // A relative URL is trimmed and kept as it is.
            Assert.Equal("/app/page?x=1", AuthorizationSupport.GetSafeReturnUrl(" /app/page?x=1 "));
            Assert.Equal("http://trusted.example.com/a", AuthorizationSupport.GetSafeReturnUrl("http://trusted.example.com/a"));
            Assert.Equal("https://other.example.com/b", AuthorizationSupport.GetSafeReturnUrl("https://other.example.com/b"));
            // localhost is accepted without being configured.
            Assert.Equal("http://localhost/c", AuthorizationSupport.GetSafeReturnUrl("http://localhost/c"));
            // Hosts on neither list get the default. "/Web" is used while no DefaultWebsiteUrl is
            // set.
            Assert.Equal("/Web", AuthorizationSupport.GetSafeReturnUrl("http://evil.example.com/"));
            // The leading "/\" is removed, which leaves a relative path with no scheme.
            Assert.Equal("evil.example.com/x", AuthorizationSupport.GetSafeReturnUrl("/\\evil.example.com/x"));
            Assert.Equal("/Web", AuthorizationSupport.GetSafeReturnUrl("null"));

            // Once this is set, the configured value replaces "/Web" as the default.
            TestConfigurationProvider.Set("Web Framework", "URL", "DefaultWebsiteUrl", "/Home");
            Assert.Equal("/Home", AuthorizationSupport.GetSafeReturnUrl(""));
        }
    }
}
