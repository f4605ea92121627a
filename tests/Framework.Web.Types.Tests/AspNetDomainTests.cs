/*
 * Exercises AuthorizationSupport's multi-use tokens, forms sign-in and per-user session
 * information inside a real ASP.NET application domain. AspNetDomainTests lazily builds one
 * temporary site whose bin holds copies of the test DLLs, then creates AspNetHost in it through
 * ApplicationHost. Because AspNetHost is a MarshalByRefObject, each call crosses into that domain,
 * so its results are flattened to strings, string arrays or bools. Each host method starts a fresh
 * fake request, while configuration and stored sessions inside the host persist across all tests
 * of the class.
 */
using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;
using Framework.Web.Types.Authorization;
using Xunit;

namespace Framework.Web.Types.Tests
{
    /// <summary>
    /// Runs inside an ASP.NET application domain, where FormsAuthentication and MachineKey read
    /// the web configuration.
    /// </summary>
    public class AspNetHost : MarshalByRefObject
    {
        /// <summary>
        /// The worker request's output goes to a StringWriter that is thrown away. The optional
        /// value is added as the forms cookie on the request so AuthorizationSupport sees it as
        /// coming from the browser.
        /// </summary>
        private static HttpContext BeginRequest(string authCookieValue)
        {
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("page", "", new StringWriter()));
            if (authCookieValue != null)
            {
                HttpContext.Current.Request.Cookies.Add(new HttpCookie(FormsAuthentication.FormsCookieName, authCookieValue));
            }

            return HttpContext.Current;
        }

        public bool IsMultiuseTokenFunctionalityEnabled(string setting)
        {
            // The entries are cleared first so a value set by an earlier call cannot leak into
            // this one. A null setting leaves the key missing, which the test expects to mean
            // disabled.
            TestConfigurationProvider.Entries.Clear();
            if (setting != null)
            {
                TestConfigurationProvider.Set("Web Framework", "Server", "MultiUseTokenEnabled", setting);
            }

            return AuthorizationSupport.IsMultiuseTokenFunctionalityEnabled();
        }

        public string GenerateMultiuseAuthToken(string userName, string password) =>
            AuthorizationSupport.GenerateMultiuseAuthToken(userName, password);

        /// <summary>
        /// The name and password are returned as a plain string array so they can cross the
        /// application domain boundary.
        /// </summary>
        public string[] ReadMultiuseAuthToken(string token)
        {
            var credentials = AuthorizationSupport.GetUserCredentialsFromMultiuseAuthToken(token);
            return new[] { credentials.Name, credentials.Password };
        }

        /// <summary>
        /// Signs the user in and returns the forms cookie's value and the stored session information.
        /// </summary>
        public string[] SignIn(string identityId, string sessionInformation)
        {
            // No incoming cookie is given here. SetAuthCookie writes the forms cookie to the
            // response, and that cookie is read back on the next line.
            var context = BeginRequest(null);
            AuthorizationSupport.SetAuthCookie(new TestUser(identityId), sessionInformation);
            var cookie = context.Response.Cookies[FormsAuthentication.FormsCookieName];
            // The first element is the cookie value, followed by every session value stored so
            // far. That can include values from earlier calls, which is why the test checks with
            // Contains.
            return new[] { cookie.Value }.Concat(TestSessionInformationProvider.Sessions.Values).ToArray();
        }

        /// <summary>
        /// On a request carrying the cookie, returns the user set, the session information, and the
        /// session information after replacing it.
        /// </summary>
        public string[] Revisit(string authCookieValue, string replacement)
        {
            var context = BeginRequest(authCookieValue);
            // The user is taken from the request's cookie. For a value that is not a valid ticket,
            // the test expects the user, the stored value and the replaced value all to be null.
            AuthorizationSupport.SetHttpContextUser(context.Request);
            string user = context.User?.Identity?.Name;
            string before = AuthorizationSupport.GetCurrentUserSessionInformation();
            AuthorizationSupport.ReplaceCurrentUserSessionInformation(replacement);
            return new[] { user, before, AuthorizationSupport.GetCurrentUserSessionInformation() };
        }
    }

    public class AspNetDomainTests
    {
        /// <summary>
        /// Static and Lazy, so the site is built at most once per run and only when a test first
        /// needs it. The GUID in "N" form makes the directory name unique. All DLLs are copied so
        /// the new domain can load AspNetHost's assembly.
        /// </summary>
        private static readonly Lazy<AspNetHost> Host = new Lazy<AspNetHost>(() =>
        {
            string site = Path.Combine(Path.GetTempPath(), "fwt-site-" + Guid.NewGuid().ToString("N"));
            string bin = Directory.CreateDirectory(Path.Combine(site, "bin")).FullName;
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                File.Copy(file, Path.Combine(bin, Path.GetFileName(file)));
            }

            return (AspNetHost)ApplicationHost.CreateApplicationHost(typeof(AspNetHost), "/", site);
        });

        [Fact]
        public void MultiuseToken_RoundTripsNameAndPassword()
        {
            string token = Host.Value.GenerateMultiuseAuthToken("alice", "s3cret é");

            Assert.Equal(new[] { "alice", "s3cret é" }, Host.Value.ReadMultiuseAuthToken(token));
            // A null password comes back as an empty string.
            Assert.Equal(new[] { "bob", "" }, Host.Value.ReadMultiuseAuthToken(Host.Value.GenerateMultiuseAuthToken("bob", null)));
        }

        [Fact]
        public void MultiuseToken_Tampered_IsRejected()
        {
            // A changed byte is not tried: Mono's MachineKey.Unprotect throws NullReferenceException
            // where the signature does not match.
            string token = Host.Value.GenerateMultiuseAuthToken("alice", "pw");

            // Both a changed last character and an extra appended character must raise
            // ArgumentException, and an empty token must raise ArgumentNullException.
            Assert.Throws<ArgumentException>(() => Host.Value.ReadMultiuseAuthToken(token.Substring(0, token.Length - 1) + "x"));
            Assert.Throws<ArgumentException>(() => Host.Value.ReadMultiuseAuthToken(token + "0"));
            Assert.Throws<ArgumentNullException>(() => Host.Value.ReadMultiuseAuthToken(""));
        }

        [Fact]
        public void MultiuseToken_FunctionalityFollowsTheSetting()
        {
            // "1" and "TRUE" both enable the feature, while "0" or a missing setting disables it.
            Assert.True(Host.Value.IsMultiuseTokenFunctionalityEnabled("1"));
            Assert.True(Host.Value.IsMultiuseTokenFunctionalityEnabled("TRUE"));
            Assert.False(Host.Value.IsMultiuseTokenFunctionalityEnabled("0"));
            Assert.False(Host.Value.IsMultiuseTokenFunctionalityEnabled(null));
        }

        [Fact]
        public void SignIn_StoresSessionInformation_ThatALaterRequestReadsAndReplaces()
        {
            string[] signIn = Host.Value.SignIn("alice", "dashboard=7");
            Assert.Contains("dashboard=7", signIn.Skip(1));

            // The cookie from sign-in identifies alice on a later request, which reads
            // "dashboard=7" and then sees its replacement "dashboard=9".
            Assert.Equal(new[] { "alice", "dashboard=7", "dashboard=9" }, Host.Value.Revisit(signIn[0], "dashboard=9"));
            Assert.Equal(new string[] { null, null, null }, Host.Value.Revisit("not-a-ticket", "x"));
        }
    }
}
