/*
 * Checks behaviour of several framework helpers: LogMessageTracker counting, typed configuration
 * lookups with identity overrides and defaults, the order of rules for save privileges,
 * ConfigurationEntry copying, JSON serialization with optional anti-XSS sanitizing,
 * authorized-host lists, HTTP header merging, SecureString helpers, global team lookup, embedded
 * resource strings and XML reading of FrameworkApplication. Configuration values are seeded
 * through TestConfigurationProvider.Set, whose trailing optional argument names an identity. The
 * expected values are the rules each helper keeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Framework.Web.Types.Applications;
using Framework.Web.Types.Configuration;
using Framework.Web.Types.Logging;
using Framework.Web.Types.Resx;
using Framework.Web.Types.Security;
using Framework.Web.Types.Teams;
using Xunit;

namespace Framework.Web.Types.Tests
{
    public class CoreJobTests : WebTestBase
    {
        [Fact]
        public void LogMessageTracker_CountsRepeatedMessages()
        {
            var tracker = new LogMessageTracker();

            // The first sighting of a message counts as new and a repeat does not. A
            // whitespace-only message is never new and is not tracked, so Count stays 1 while
            // "disk full" has been seen twice.
            Assert.True(tracker.IsNewMessage("disk full"));
            Assert.False(tracker.IsNewMessage("disk full"));
            Assert.False(tracker.IsNewMessage(" "));
            Assert.Equal(2, tracker.MessageCount("disk full"));
            Assert.Equal(0, tracker.MessageCount("other"));
            Assert.Equal(1, tracker.Count);

            // Reset(message) returns true only when the message was tracked, after which it counts
            // as new again. Reset() with no argument empties the tracker.
            Assert.True(tracker.Reset("disk full"));
            Assert.False(tracker.Reset("disk full"));
            Assert.True(tracker.IsNewMessage("disk full"));
            tracker.Reset();
            Assert.Equal(0, tracker.Count);
        }

        [Fact]
        public void ConfigurationValues_AreTypedWithDefaults()
        {
            var config = ConfigurationSupport.ConfigurationProvider;
            // The global values come first, and the entries given "alice" as a fifth argument
            // override them for that identity only.
            TestConfigurationProvider.Set("T", "I", "on", "1");
            TestConfigurationProvider.Set("T", "I", "off", "False");
            TestConfigurationProvider.Set("T", "I", "odd", "maybe");
            TestConfigurationProvider.Set("T", "I", "count", "1,234");
            TestConfigurationProvider.Set("T", "I", "on", "0", "alice");
            TestConfigurationProvider.Set("T", "I", "count", "7", "alice");
            TestConfigurationProvider.Set("T", "I", "name", "Alice's", "alice");

            Assert.True(config.GetConfigurationValue("T", "I", "on", false));
            Assert.False(config.GetConfigurationValue("T", "I", "off", true));
            // "maybe" cannot be read as a bool or an int, so the default is returned, just as for
            // a missing key. "1,234" is read with its group separator as 1234, and the string
            // overload returns the stored text "1" unconverted.
            Assert.True(config.GetConfigurationValue("T", "I", "odd", true));
            Assert.True(config.GetConfigurationValue("T", "I", "missing", true));
            Assert.Equal(1234, config.GetConfigurationValue("T", "I", "count", 0));
            Assert.Equal(5, config.GetConfigurationValue("T", "I", "odd", 5));
            Assert.Equal("1", config.GetConfigurationValue("T", "I", "on", "d"));
            Assert.Equal("d", config.GetConfigurationValue("T", "I", "missing", "d"));

            // Alice's "0" overrides the global "1". Bob has no "name" value of his own and there
            // is no global one, so the default "d" comes back.
            Assert.False(config.GetConfigurationValueForIdentity("alice", "T", "I", "on", true));
            Assert.Equal(7, config.GetConfigurationValueForIdentity("alice", "T", "I", "count", 0));
            Assert.Equal("Alice's", config.GetConfigurationValueForIdentity("alice", "T", "I", "name", "d"));
            Assert.Equal("d", config.GetConfigurationValueForIdentity("bob", "T", "I", "name", "d"));
            // An empty key or an empty identity raises ArgumentNullException rather than falling
            // back to the default.
            Assert.Throws<ArgumentNullException>(() => config.GetConfigurationValue("T", "I", "", 0));
            Assert.Throws<ArgumentNullException>(() => config.GetConfigurationValueForIdentity("", "T", "I", "on", true));
        }

        [Fact]
        public void SavePrivilege_ComesFromTheFixedRulesThenTheMapThenTheProvider()
        {
            var config = ConfigurationSupport.ConfigurationProvider;

            // The rules are checked in order. Web Framework/URL/Logout is never modifiable, and
            // any Web Framework/Server key needs Configuration.Security. ApplicationLogo is mapped
            // to Configuration.Theme, and any other key gets whatever the provider answers, which
            // is "FromProvider" here. A null provider throws.
            Assert.Equal("NeverAllowedToModify", ConfigurationSupport.GetRequiredPrivilegeToSaveGlobalConfigurationViaWebController(config, "Web Framework", "URL", "Logout"));
            Assert.Equal("Configuration.Security", ConfigurationSupport.GetRequiredPrivilegeToSaveGlobalConfigurationViaWebController(config, "Web Framework", "Server", "Any"));
            Assert.Equal("Configuration.Theme", ConfigurationSupport.GetRequiredPrivilegeToSaveGlobalConfigurationViaWebController(config, "Web Application", "Shared Settings", "ApplicationLogo"));
            Assert.Equal("FromProvider", ConfigurationSupport.GetRequiredPrivilegeToSaveGlobalConfigurationViaWebController(config, "Web Application", "Shared Settings", "Other"));
            Assert.Throws<ArgumentNullException>(() => ConfigurationSupport.GetRequiredPrivilegeToSaveGlobalConfigurationViaWebController(null, "a", "b", "c"));
        }

        [Fact]
        public void ConfigurationEntry_CopyIsIndependent()
        {
            var entry = new ConfigurationEntry { ItemType = "T", ItemIdentifier = "I", ItemKey = "K", OwnerIdentityId = "alice", Value = "v" };

            // Only the copy's Value is changed; the original keeps "v" and the copy keeps all the
            // other fields.
            var copy = entry.Copy();
            copy.Value = "changed";

            Assert.Equal(new[] { "T", "I", "K", "alice", "v" }, new[] { entry.ItemType, entry.ItemIdentifier, entry.ItemKey, entry.OwnerIdentityId, entry.Value });
            Assert.Equal(new[] { "T", "I", "K", "alice" }, new[] { copy.ItemType, copy.ItemIdentifier, copy.ItemKey, copy.OwnerIdentityId });
        }

        /// <summary>
        /// Missing is never set, so the expected JSON without a "Missing" member shows that null
        /// properties are left out.
        /// </summary>
        public class Message
        {
            public string Text { get; set; }
            public DateTime Sent { get; set; }
            public string Missing { get; set; }
        }

        [Fact]
        public void Json_RoundTripsAndSanitizesBothWays()
        {
            var message = new Message { Text = "<b>hi</b> &#60;", Sent = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc) };

            string json = JsonSerializer.Serialize(message);
            // Without sanitizing, '<' and '&' pass through unescaped, and a UTC DateTime is
            // written in ISO 8601 form ending in Z, which round-trips to an equal value.
            Assert.Equal("{\"Text\":\"<b>hi</b> &#60;\",\"Sent\":\"2020-01-02T03:04:05Z\"}", json);
            var back = JsonSerializer.Deserialize<Message>(json);
            Assert.Equal(message.Text, back.Text);
            Assert.Equal(message.Sent, back.Sent);

            // With sanitizing, a space is inserted after '<' and '&' when a tag-like or
            // entity-like text follows: "<b>" becomes "< b>" and "&#60;" becomes "& #60;".
            // Deserializing sanitizes the same way and ignores the unknown "Extra" member. "a < b"
            // is unchanged and null stays null.
            Assert.Equal("{\"Text\":\"< b>hi< /b> & #60;\",\"Sent\":\"2020-01-02T03:04:05Z\"}", JsonSerializer.Serialize(message, true));
            Assert.Equal("< i>x", JsonSerializer.Deserialize<Message>("{\"Text\":\"<i>x\",\"Extra\":1}", true).Text);
            Assert.Equal("a < b", JsonSerializer.SanitizeAntiXss("a < b"));
            Assert.Null(JsonSerializer.SanitizeAntiXss(null));
        }

        [Fact]
        public void AuthorizedHosts_AreLowercasedWithoutBlanksOrDuplicates()
        {
            var settings = new AuthorizedHostsSettings();
            // The Add methods lowercase each host, skip blank ones and drop duplicates regardless
            // of case, keeping the order of first addition.
            settings.AddHostThatCanFrame("Portal.Example.com");
            settings.AddHostsThatCanFrame(new[] { "portal.example.COM", " ", "b.example.com" });
            settings.AddHostThatCanBeRedirectedTo("SSO.example.com");

            Assert.Equal(new[] { "portal.example.com", "b.example.com" }, settings.HostsThatCanFrame);
            Assert.Equal(new[] { "sso.example.com" }, settings.HostsThatCanBeRedirectedTo);
            var xml = new XmlSerializer(typeof(AuthorizedHostsSettings));
            var writer = new StringWriter();
            xml.Serialize(writer, settings);
            // An XML serializer round trip keeps both lists unchanged.
            var back = (AuthorizedHostsSettings)xml.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(settings.HostsThatCanFrame, back.HostsThatCanFrame);
            Assert.Equal(settings.HostsThatCanBeRedirectedTo, back.HostsThatCanBeRedirectedTo);

            settings.ClearHostsThatCanFrame();
            // Assigning the list directly bypasses the normalizing, so the mixed case is kept.
            // Passing a null host to an Add method throws.
            settings.HostsThatCanBeRedirectedTo = new List<string> { "Kept.As.Given" };
            Assert.Empty(settings.HostsThatCanFrame);
            Assert.Equal(new[] { "Kept.As.Given" }, settings.HostsThatCanBeRedirectedTo);
            Assert.Throws<ArgumentNullException>(() => settings.AddHostThatCanFrame(null));
        }

        [Fact]
        public void HttpHeaders_AreAddedRemovedAndGivenAContentSecurityPolicy()
        {
            var headers = new HttpHeaderInformation();
            // A later add with false replaces the value, giving SAMEORIGIN, and an add with true
            // appends it after ';', giving "a;b". A blank header name is ignored, and removing the
            // same header twice lists it once.
            headers.AddHeaderToSend("X-Frame-Options", "DENY", false);
            headers.AddHeaderToSend("X-Custom", "a", false);
            headers.AddHeaderToSend("X-Custom", "b", true);
            headers.AddHeaderToSend("X-Frame-Options", "SAMEORIGIN", false);
            headers.AddHeaderToSend(" ", "ignored", false);
            headers.AddHeaderToRemove("Server");
            headers.AddHeaderToRemove("Server");
            // The second policy's default-src replaces the first one's, img-src is kept, and the
            // valueless upgrade-insecure-requests is dropped, with each directive ended by ';'.
            // The plain add of script-src afterwards leaves the policy unchanged, so the header
            // count stays 3.
            headers.SetContentSecurityPolicy("default-src 'self'; img-src * data:; upgrade-insecure-requests");
            headers.SetContentSecurityPolicy("default-src 'none'");
            headers.AddHeaderToSend("Content-Security-Policy", "script-src *", false);

            Assert.Equal(new[] { "Server" }, headers.HeadersToRemove);
            Assert.Equal(3, headers.HeadersToAdd.Count);
            Assert.Equal("SAMEORIGIN", headers.HeadersToAdd["X-Frame-Options"]);
            Assert.Equal("a;b", headers.HeadersToAdd["X-Custom"]);
            Assert.Equal("default-src 'none';img-src * data:;", headers.HeadersToAdd["Content-Security-Policy"]);
        }

        [Fact]
        public void SecureStrings_RoundTrip()
        {
            // The Base64 input is the UTF-8 form of the password. Decoding gives a read-only
            // SecureString, while input that is not Base64, or a null string, gives an empty one.
            string encoded = Convert.ToBase64String(Encoding.UTF8.GetBytes("pässword"));

            using (var secure = SecuritySupport.DecodeBase64String(encoded))
            {
                Assert.True(secure.IsReadOnly());
                Assert.Equal("pässword", SecuritySupport.SecureStringToString(secure));
            }

            Assert.Equal("abc", SecuritySupport.SecureStringToString(SecuritySupport.StringToSecureString("abc")));
            Assert.Equal(0, SecuritySupport.DecodeBase64String("not base64!").Length);
            Assert.Equal(0, SecuritySupport.StringToSecureString(null).Length);
        }

        [Fact]
        public void GlobalTeam_IsFoundAmongTeamIds()
        {
            // The global team ID is found even among other IDs, and a null list counts as not
            // containing it.
            Assert.True(TeamSupport.ContainsGlobalTeamId(new[] { Guid.NewGuid(), TestTeamProvider.GlobalTeamId }));
            Assert.False(TeamSupport.ContainsGlobalTeamId(new[] { Guid.NewGuid() }));
            Assert.False(TeamSupport.ContainsGlobalTeamId(null));
        }

        [Fact]
        public void FrameworkResources_AreReadFromTheEmbeddedResource()
        {
            // CouldNotLoadApplication holds a {0} placeholder that string.Format fills with the
            // application name.
            Assert.Equal("The system is not licensed.", FrameworkResources.NotLicensed);
            Assert.Equal("The application 'Docs' could not be loaded.", string.Format(FrameworkResources.CouldNotLoadApplication, "Docs"));
        }

        [Fact]
        public void FrameworkApplication_IsReadFromXml()
        {
            // The element must be in FrameworkApplication.ConfigurationNamespace. The attributes
            // map to properties, with order read as the int 3 and enabled as false, and the absent
            // description stays null.
            string xml = "<FrameworkApplication xmlns=\"" + FrameworkApplication.ConfigurationNamespace + "\" id=\"docs\" displayName=\"Documents\" " +
                         "enabled=\"false\" privilege=\"Docs.View\" order=\"3\" target=\"_blank\" />";

            var application = (FrameworkApplication)new XmlSerializer(typeof(FrameworkApplication)).Deserialize(new StringReader(xml));

            Assert.Equal(new[] { "docs", "Documents", "Docs.View", "_blank" }, new[] { application.Id, application.DisplayName, application.RequiredPrivilege, application.Target });
            Assert.False(application.Enabled);
            Assert.Equal(3, application.Order);
            Assert.Null(application.Description);
        }
    }
}
