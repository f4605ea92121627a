using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using Framework.Dependencies;
using Framework.Web.Types.Logging;

namespace Framework.Web.Types.Security
{
    /// <summary>
    /// Provides necessary resources and methods to allow web applications to access security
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
    public static class SecuritySupport
    {
        /// <summary>
        /// Location used by logging to identify this as
        /// a location to locate issues in the code base
        /// </summary>
        private const string Location = "SecuritySupport";

        /// <summary>
        /// Object for locking
        /// </summary>
        private static readonly object Sync = new object();

        /// <summary>
        /// Security settings provider instance
        /// </summary>
        private static IWebSecuritySettingsProvider _securitySettingsProvider;

        /// <summary>
        /// Gets the security settings provider.
        /// </summary>
        /// <value>The security settings provider.</value>
        /// <exception cref="ResolutionFailedException">Cannot resolve web security settings provider.</exception>
        /// <required>
        /// Requires a concrete implementation of the Framework.Web.Types.Security.IWebSecuritySettingsProvider
        /// interface in order for this code to work correctly.
        /// </required>
        public static IWebSecuritySettingsProvider SecuritySettingsProvider
        {
            get
            {
                // The first check skips the lock once the provider is resolved. The second check
                // inside the lock ensures only one thread performs the resolution.
                if (_securitySettingsProvider == null)
                {
                    lock (Sync)
                    {
                        if (_securitySettingsProvider == null)
                        {
                            try
                            {
                                _securitySettingsProvider = ObjectFactory.Resolve<IWebSecuritySettingsProvider>();
                            }
                            catch (ResolutionFailedException rfex)
                            {
                                // The failure is logged and rethrown, and the field stays null, so
                                // the next access tries to resolve again.
                                Logger.LogError(Location, "IWebSecuritySettingsProvider", "Cannot resolve implementation.", rfex);
                                throw;
                            }
                        }
                    }
                }

                return _securitySettingsProvider;
            }
        }

        /// <summary>
        /// Converts from base64 encoded string to a <c>SecureString</c>.
        /// </summary>
        /// <param name="encodedData">The encoded data.</param>
        /// <returns>A <c>SecureString</c></returns>
        /// <remarks>
        /// It is up to the caller to dispose of the <c>SecureString</c> properly to prevent memory leaks.
        /// </remarks>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "It is up to the caller to dispose of the SecureString properly.")]
        public static SecureString DecodeBase64String(string encodedData)
        {
            // Every path returns this same instance made read-only, so callers can never append to
            // the result.
            SecureString value = new SecureString();
            // Null, empty or whitespace input gives an empty read-only SecureString.
            if (string.IsNullOrWhiteSpace(encodedData))
            {
                value.MakeReadOnly();
                return value;
            }

            try
            {
                // Input that is not valid base64 throws FormatException, which is caught below and
                // gives an empty read-only result.
                byte[] bytes = Convert.FromBase64String(encodedData);
                char[] chars = Encoding.UTF8.GetChars(bytes);
                // The decoded bytes are zeroed right after conversion to shorten how long the
                // plain value sits in managed memory.
                for (int i = 0; i < bytes.Length; i++)
                {
                    bytes[i] = 0; // remove this value immediately
                }

                foreach (char c in chars)
                {
                    value.AppendChar(c);
                }

                // The char copy is wiped once it has been appended to the SecureString.
                for (int i = 0; i < chars.Length; i++)
                {
                    chars[i] = '\0'; // remove this value immediately
                }

                value.MakeReadOnly();
                return value;
            }
            catch (FormatException)
            {
                // return a readonly empty SecureString
                value.MakeReadOnly();
                return value;
            }
        }

        /// <summary>
        /// Converts from <c>string</c> to a <c>SecureString</c>.
        /// </summary>
        /// <param name="data">The string data.</param>
        /// <returns>A <c>SecureString</c></returns>
        /// <remarks>
        /// It is up to the caller to dispose of the <c>SecureString</c> properly to prevent memory leaks.
        /// </remarks>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
            Justification = "It is up to the caller to dispose of the SecureString properly.")]
        public static SecureString StringToSecureString(string data)
        {
            SecureString value = new SecureString();
            // Null, empty or whitespace input gives an empty read-only SecureString.
            if (string.IsNullOrWhiteSpace(data))
            {
                value.MakeReadOnly();
                return value;
            }

            try
            {
                // ToCharArray makes a copy that can be wiped afterwards. The input string itself
                // cannot be cleared.
                var chars = data.ToCharArray();
                foreach (char c in chars)
                {
                    value.AppendChar(c);
                }

                for (int i = 0; i < chars.Length; i++)
                {
                    chars[i] = '\0'; // remove this value immediately
                }

                value.MakeReadOnly();
                return value;
            }
            catch (FormatException)
            {
                // return a readonly empty SecureString
                value.MakeReadOnly();
                return value;
            }
        }

        /// <summary>
        /// Converts <c>SecureString</c> to a string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>A string</returns>
        public static string SecureStringToString(SecureString value)
        {
            var ptr = IntPtr.Zero;

            try
            {
                // This copies the secret into an unmanaged buffer. If the call throws, ptr stays
                // IntPtr.Zero.
                ptr = Marshal.SecureStringToGlobalAllocUnicode(value);
                return Marshal.PtrToStringUni(ptr);
            }
            finally
            {
                // The unmanaged copy is zeroed and freed on every path. The returned managed
                // string remains until it is collected.
                Marshal.ZeroFreeGlobalAllocUnicode(ptr);
            }
        }
    }
}
