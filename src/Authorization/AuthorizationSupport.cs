/*
 * Connects web authentication to pluggable providers resolved from ObjectFactory. The
 * authorization provider checks identities and builds IWebUser objects, while a
 * session-information provider stores per-login data keyed by a GUID. SetAuthCookie writes that
 * GUID into the forms ticket's UserData. GetCurrentUserSessionInformation and
 * ReplaceCurrentUserSessionInformation later read it back from the request cookie to find the
 * stored data, and SetHttpContextUser rebuilds the request principal from the same cookie. Return
 * URLs are checked against a host allowlist built from configuration. Multiuse tokens are JSON
 * objects protected with MachineKey and written as three-digit decimal bytes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.Security;

using Framework.Dependencies;
using Framework.Web.Types.Configuration;
using Framework.Web.Types.Logging;
using Framework.Web.Types.Security;

namespace Framework.Web.Types.Authorization
{
  public static class AuthorizationSupport
  {
    /// <summary>
    /// Lock used by the lazy provider getter below; it is held only while the provider is first
    /// resolved.
    /// </summary>
    private static readonly Object Sync = new Object();
    private const string Location = "AuthorizationSupport";
    /// <summary>
    /// MachineKey purpose string; EncryptObject and DecryptObject must pass the same value, or
    /// unprotecting fails.
    /// </summary>
    private const string PROTECT_PURPOSE = "ThirdPartyAuthentication";

    private static IWebAuthorizationProvider _authorizationProvider;
    /// <summary>
    /// Resolves the provider once with double-checked locking. If resolution throws, the error is
    /// logged and rethrown and the field stays null, so the next access tries again.
    /// </summary>
    public static IWebAuthorizationProvider AuthorizationProvider
    {
      get
      {
        if (_authorizationProvider == null)
        {
          lock (Sync)
          {
            if (_authorizationProvider == null)
            {
              try
              {
                _authorizationProvider = ObjectFactory.Resolve<IWebAuthorizationProvider>();
              }
              catch (ResolutionFailedException exc)
              {
                Logger.LogError(AuthorizationSupport.Location, "IWebAuthorizationProvider", "Cannot resolve implementation.", exc);
                throw;
              }
            }
          }
        }
        return _authorizationProvider;
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "HttpContext")]
    public static string GetCurrentUserIdentity()
    {
      // Throws when there is no request context; a context with no user or identity yields null
      // rather than throwing.
      if (HttpContext.Current == null)
      { throw new NotSupportedException("HttpContext.Current must not be null."); }
      return HttpContext.Current?.User?.Identity?.Name;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "HttpContext")]
    public static IWebUser GetCurrentUser()
    {
      if (HttpContext.Current == null)
      { throw new NotSupportedException("HttpContext.Current must not be null."); }
      var identity = HttpContext.Current?.User?.Identity?.Name;
      // Passes the identity name, which may be null, to the provider; an invalid result is
      // returned as null.
      var validation = AuthorizationSupport.AuthorizationProvider.GetWebUser(identity);
      return validation.IsValidUser ? validation.AuthorizedUser : null;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "HttpContext")]
    public static bool IsValidIdentityId(string identityId)
    {
      if (HttpContext.Current == null)
        throw new NotSupportedException("HttpContext.Current must not be null.");
      return AuthorizationProvider.IsValidIdentityId(identityId);
    }

    #region Member Extensions
    /// <summary>
    /// Checks if the specified user is the current user.
    /// </summary>
    /// <param name="webUser"></param>
    /// <param name="testIdentityId">IdentityId we are testing the current user for.</param>
    public static bool IsCurrentUser(this IPrincipal webUser, string testIdentityId)
    {
      // Each guard returns false: a null or unauthenticated principal, an empty test value, or a
      // blank name on the principal.
      if (webUser.IsAuthenticated() == false)
      { return false; }

      if (String.IsNullOrEmpty(testIdentityId))
      {
        return false;
      }

      // Equality is decided by the provider's AreEqual rather than by a string comparison here, so
      // the provider's matching rules apply.
      string identityId = webUser.IdentityId();

      //Test for whitespace.
      if (string.IsNullOrWhiteSpace(identityId))
      { return false; }

      //Compare the identityIds.
      return AuthorizationProvider.AreEqual(identityId, testIdentityId);
    }

    /// <summary>
    /// Checks to see if a user has a valid identity.
    /// </summary>
    public static bool IsAuthenticated(this IPrincipal webUser)
    {
      // A null principal or null identity counts as unauthenticated.
      return webUser?.Identity?.IsAuthenticated ?? false;
    }

    /// <summary>
    /// Gets the identity name of the user.
    /// </summary>
    public static string IdentityId(this IPrincipal webUser)
    {
      if (webUser == null) { return null; }
      return webUser.Identity?.Name;
    }

	#endregion

	/// <summary>
	/// Returns a redirect target only if it is relative or points to an allowed host. Every other
	/// case falls back to the configured default URL: null, empty, the literal text null in any
	/// letter case, unparsable input, or an absolute URL on any other host.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "This is a method to use Uri to convert to safe Uri strings")]
	[SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#",
	  Justification = "This is a method to use Uri to convert to safe Uri strings")]
	public static string GetSafeReturnUrl(string requestedUrl)
	{
		var retVal = string.Empty;

		if (string.IsNullOrEmpty(requestedUrl) || requestedUrl.Equals("null", StringComparison.InvariantCultureIgnoreCase))
		{
			return GetDefaultRedirectUrl();
		}

		// Surrounding whitespace is removed before parsing.
		requestedUrl = requestedUrl.Trim();

		var isValidUrl = false;
		try
		{
			// A parse failure is raised as UriFormatException so that it goes down the logged path
			// in the catch below and ends at the default URL.
			if(!Uri.TryCreate(requestedUrl, UriKind.RelativeOrAbsolute, out var returnUri))
			{
				throw new UriFormatException(requestedUrl);
			}
			if(!returnUri.IsAbsoluteUri)
			{
				// Backslashes are converted to forward slashes before the check. A relative value
				// that then starts with two slashes has all its leading slashes stripped and is
				// validated again recursively; for example, an original string of /\x becomes //x
				// and is re-checked as x.
				if(returnUri.OriginalString.Replace('\\', '/').StartsWith("//", StringComparison.InvariantCulture))
				{
					return GetSafeReturnUrl(returnUri.OriginalString.Replace('\\', '/').TrimStart('/'));
				}
				// Any other relative reference is accepted and returned in its Uri string form.
				isValidUrl = true;
        retVal = returnUri.ToString();
			}
			else
			{
				// The host is lowercased because every allowlist entry is lowercased and
				// List.Contains compares ordinally; for example, a host Intranet matches a
				// configured entry intranet.
				var whiteListedHosts = GetWhiteListedRedirectHosts();
				var requestedHost = returnUri.Host.ToLowerInvariant();

				// An absolute URL on any other host leaves isValidUrl false and falls through to
				// the default URL.
				if (whiteListedHosts.Contains(requestedHost))
				{
					isValidUrl = true;
          retVal = returnUri.ToString();
        }
			}
		}
		catch (UriFormatException exc)
		{
			// Only format errors are logged and absorbed here; other exceptions propagate to the
			// caller.
			var message = "Invalid Redirect URL format: " + requestedUrl;
			var logger = new Logger("Authorization Support");
			logger.Instance.LogWarning("Auth", message, exc);
		}

		if (!isValidUrl)
		{
			return GetDefaultRedirectUrl();
		}

		return retVal;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "If it fails for any reason, return false.")]
	public static bool IsMultiuseTokenFunctionalityEnabled()
    {
      // Reads the Server setting MultiUseTokenEnabled and defaults to false when it is unset. Any
      // failure, including a configuration provider that cannot be resolved, also yields false.
      try
      {
        return ConfigurationSupport.GetConfigurationValue(ConfigurationSupport.ConfigurationProvider, "Web Framework", "Server", "MultiUseTokenEnabled", false);
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Generates an authentication Token Based off of the User's Name and Password.
    /// Password is optional. 
    /// </summary>
    /// <param name="userName"></param>
    /// <param name="password"></param>
    public static string GenerateMultiuseAuthToken(string userName, string password)
    {
      string passwordProtected = null;

      // Without a password, the token's Password stays null. Otherwise it holds the Base64 of the
      // UTF-8 bytes (for example, abc becomes YWJj), and EncryptObject then protects the whole
      // token.
      if (!String.IsNullOrEmpty(password))
      { passwordProtected = Convert.ToBase64String(Encoding.UTF8.GetBytes(password)); }

      var token = new MultiuseAuthToken
      {
        Name = userName,
        Password = passwordProtected,
        GenerationDate = DateTime.UtcNow
      };

      return EncryptObject(token);
    }

    /// <summary>
    /// Reads the Credentials for the user from the User Token.
    /// </summary>
    /// <param name="userToken">Token generated by GenerateMultiuseAuthToken.</param>
    /// <returns>The UserCredentials as a MultiuseAuthToken</returns>
    /// <exception cref="ArgumentException">userToken was could not be decrypted.</exception>
    /// <exception cref="ArgumentNullException">userToken was null or an empty string.</exception>
    public static MultiuseAuthToken GetUserCredentialsFromMultiuseAuthToken(string userToken)
    {
      // An empty string is rejected with ArgumentNullException, just as null is.
      if (String.IsNullOrEmpty(userToken))
      { throw new ArgumentNullException("userToken"); }

      try
      {
        // Decoding faults surface as the exception types caught below: a length that is not a
        // multiple of three, non-digit text, a three-digit group above 255 (300 raises
        // OverflowException), or a MachineKey failure. Each is rethrown as ArgumentException.
        var cred = DecryptObject<MultiuseAuthToken>(userToken);
        // Reverses the Base64 step of GenerateMultiuseAuthToken through SecuritySupport, then
        // stores the plain-text result back in Password. The using block releases the disposable
        // intermediate value.
        using (var securePasswordString = SecuritySupport.DecodeBase64String(cred.Password))
        {
          cred.Password = SecuritySupport.SecureStringToString(securePasswordString);
          return cred;
        }
      }
      catch (ArgumentException exc)
      {
        throw new ArgumentException("The userToken could not be decrypted.", exc);
      }
      catch (System.Security.Cryptography.CryptographicException exc)
      {
        throw new ArgumentException("The userToken could not be decrypted.", exc);
      }
      catch(FormatException exc)
      {
        throw new ArgumentException("The userToken could not be decrypted.", exc);
      }
      catch(OverflowException exc)
      {
        throw new ArgumentException("The userToken could not be decrypted.", exc);
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public static void SetHttpContextUser(HttpRequest request)
    {
      // Returns early when there is no request or the principal is already an IWebUser, so a user
      // that was already resolved is not looked up again.
      if (request == null)
      { return; }

      if ((HttpContext.Current.User as IWebUser) != null)
      { return; }

      // A missing cookie, a ticket that does not decrypt, an invalid user or any exception all
      // leave HttpContext.Current.User unchanged.
      var cookie = request.Cookies[FormsAuthentication.FormsCookieName];
      if (cookie == null) { return; }
      try
      {
        var ticket = FormsAuthentication.Decrypt(cookie.Value);
        if (ticket == null) { return; }
        var ident = new FormsIdentity(ticket);

        var validation = AuthorizationProvider.GetWebUser(ident.Name);
        if (!validation.IsValidUser) { return; }
        // Copies the ticket's UserData onto the result before the user is installed; for cookies
        // issued by SetAuthCookie, this is the session GUID.
        validation.SessionInformation = ticket.UserData;
        HttpContext.Current.User = validation.AuthorizedUser;
      }
      catch
      {
        return;
      }
    }

    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "HttpContext")]
    [SuppressMessage("Microsoft.Design","CA1011:ConsiderPassingBaseTypesAsParameters", Justification="We use IWebUser for all calls. This is consistent.")]
    public static void SetAuthCookie(IWebUser webUser, string sessionInformation)
    {
      // A null user throws, and so does a missing response.
      if (webUser == null)
      { throw new ArgumentNullException("webUser"); }

      var response = HttpContext.Current?.Response;
      if (response == null)
      { throw new NotSupportedException("The HttpContext.Current.Response was null."); }

      // FormsAuthentication.SetAuthCookie adds a cookie to the response. That cookie is removed
      // below and replaced by one whose ticket carries the session GUID, so only one forms cookie
      // is sent.
      FormsAuthentication.SetAuthCookie(webUser.IdentityId(), false);
      var cookie = FormsAuthentication.GetAuthCookie(webUser.IdentityId(), false);

      // Create a new cookie, passing the session ID as the cookie
      // data so that it's accessible via a custom IPrincipal.
      response.Cookies.Remove(FormsAuthentication.FormsCookieName);
      // Decrypting the freshly issued cookie supplies the version, name, dates, persistence and
      // path to copy into the new ticket; only UserData changes.
      var tmpTicket = FormsAuthentication.Decrypt(cookie.Value);
      if (tmpTicket == null)
      { throw new InvalidOperationException("Failed to decrypt a valid Forms Authentication Ticket from the cookie."); }
      // The GUID's default string form is the hyphenated D format (8-4-4-4-12 hex digits), which
      // is the format the session lookups parse with TryParseExact.
      var guidValue = Guid.NewGuid();

      var ticket = new FormsAuthenticationTicket(tmpTicket.Version, tmpTicket.Name, tmpTicket.IssueDate, tmpTicket.Expiration, tmpTicket.IsPersistent, guidValue.ToString(), tmpTicket.CookiePath);
      var newValue = FormsAuthentication.Encrypt(ticket);

      cookie.Value = newValue;
      response.Cookies.Add(cookie);
      // Session data is stored under the same GUID after the cookie is queued, which links the
      // cookie to the stored information.
      AuthorizationSupport.GetSessionInformationProvider().SaveSessionInformation(guidValue, sessionInformation);
    }

    /// <summary>
    /// Returns the Session Information from the Machine based upon the Identity of the user.
    /// </summary>
    /// <exception cref="NotSupportedException">HttpContext.Current is null.</exception>
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "HttpContext")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "In this case, returning a NULL is fine")]
    public static string GetCurrentUserSessionInformation()
    {
      if (HttpContext.Current == null)
      { throw new NotSupportedException("HttpContext.Current must not be null."); }

      // Returns null for a blank identity, or one the provider rejects, before the cookie is read.
      var identityId = GetCurrentUserIdentity();

      //Test for whitespace.
      if (string.IsNullOrWhiteSpace(identityId) || !IsValidIdentityId(identityId))
      { return null; }

      try
      {
        //Direct accessed cause of Session ID unavailability
        var cookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
        // No cookie, a ticket that does not decrypt, or UserData that is not a D-format GUID all
        // produce null; any exception does too.
        var ticket = cookie == null ? null : FormsAuthentication.Decrypt(cookie.Value);
        var sessionIdKey = ticket?.UserData;
        Guid sessionId;
        if (!Guid.TryParseExact(sessionIdKey, "D", out sessionId))
        { return null; }
        return AuthorizationSupport.GetSessionInformationProvider().GetSessionInformation(sessionId);
      }
      catch
      { return null; }
    }

    /// <summary>
    /// Replaces the current users Session Information with the new Replacement information.
    /// </summary>
    /// <param name="sessionInformation">New Session Information.</param>
    /// <exception cref="NotSupportedException">HttpContext.Current is null.</exception>
    [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "HttpContext")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "In this case, returning a NULL is fine")]
    public static void ReplaceCurrentUserSessionInformation(string sessionInformation)
    {
      if (HttpContext.Current == null)
      { throw new NotSupportedException("HttpContext.Current must not be null."); }

      var identityId = GetCurrentUserIdentity();

      //Test for whitespace.
      if (string.IsNullOrWhiteSpace(identityId) || !IsValidIdentityId(identityId))
      { return; }

      // Uses the same cookie lookup as GetCurrentUserSessionInformation. A missing or malformed
      // session key returns silently, and exceptions from the lookup or the save propagate to the
      // caller.
      try
      {
        //Direct accessed cause of Session ID unavailability
        var cookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
        var ticket = cookie == null ? null : FormsAuthentication.Decrypt(cookie.Value);
        var sessionIdKey = ticket?.UserData;
        Guid sessionId;
        if (!Guid.TryParseExact(sessionIdKey, "D", out sessionId))
        { return; }
        // Overwrites the entry keyed by the existing GUID, so the cookie itself needs no change.
        AuthorizationSupport.GetSessionInformationProvider().SaveSessionInformation(sessionId, sessionInformation);
      }
      catch
      { throw;}
    }

    /// <summary>
    /// Serializes the object to JSON, protects the UTF-8 bytes with MachineKey under
    /// PROTECT_PURPOSE, and writes each byte as three decimal digits. For example, bytes 7 and 255
    /// become 007255, so the output is always three times the length of the protected data.
    /// </summary>
    internal static string EncryptObject(object obj)
    {
      string serializedProtectedText = JsonSerializer.Serialize(obj);

      var protectedText = MachineKey.Protect(Encoding.UTF8.GetBytes(serializedProtectedText), PROTECT_PURPOSE);

      var builder = new StringBuilder();

      foreach (byte current in protectedText)
        builder.Append(current.ToString("D3"));

      return builder.ToString();
    }

    internal static T DecryptObject<T>(string cypherText) where T : class
    {
      var bytes = new List<byte>();

      // Reads the text in three-character steps, the inverse of the D3 formatting in
      // EncryptObject; for example, 007255 yields bytes 7 and 255.
      for (int i = 0; i < cypherText.Length; i += 3)
      {
        byte current = byte.Parse(cypherText.Substring(i, 3));
        bytes.Add(current);
      }

      var unprotectedData = MachineKey.Unprotect(bytes.ToArray(), PROTECT_PURPOSE);

      if (unprotectedData == null)
        throw new InvalidOperationException("Unable to decrypt value");

      return JsonSerializer.Deserialize<T>(Encoding.UTF8.GetString(unprotectedData));
    }

    private static IList<string> GetWhiteListedRedirectHosts()
    {
      // The list is rebuilt on each call. localhost and the server's machine name are always
      // allowed, and every entry is lowercased to match the lowercased host in GetSafeReturnUrl.
      var whiteListedHosts = new List<string>
      {
        "localhost",
        System.Environment.MachineName.ToLowerInvariant()
      };

      const string category = "Web Application";
      const string type = "Valid Redirect Host";

      var webConfig = ConfigurationSupport.ConfigurationProvider;

      // Each non-empty Valid Redirect Host value under Web Application adds one host.
      var validRedirectHosts = webConfig.GetConfigurationValues(category, type);
      foreach (var validRedirectHost in validRedirectHosts)
      {
        if (!string.IsNullOrEmpty(validRedirectHost.Value))
        {
          whiteListedHosts.Add(validRedirectHost.Value.ToLowerInvariant());
        }
      }

      // this is to help facilitate migrations from the old to the new
      var legacyConfig = webConfig.GetConfigurationValue("Web Framework", "Server", "HostsThatCanBeRedirectedTo");
      // The older Server setting holds several hosts in one space-separated value; for example,
      // hostA  HostB gives hosta and hostb. Duplicates with other sources do no harm because the
      // list is only searched with Contains.
      if (legacyConfig != null)
      {
        whiteListedHosts.AddRange(legacyConfig.Value.ToLowerInvariant().Split(new[]{' '}, StringSplitOptions.RemoveEmptyEntries));
      }

      return whiteListedHosts;
    }

    private static string GetDefaultRedirectUrl()
    {
      // Falls back to /Web when the DefaultWebsiteUrl setting is absent.
      return ConfigurationSupport.GetConfigurationValue(ConfigurationSupport.ConfigurationProvider, "Web Framework", "URL", "DefaultWebsiteUrl", "/Web");
    }

		private static ISessionInformationProvider GetSessionInformationProvider()
		{
			// Resolved from ObjectFactory on every call rather than cached; a resolution failure
			// is logged and rethrown to the caller.
			ISessionInformationProvider provider = null;
			try
			{
				provider = ObjectFactory.Resolve<ISessionInformationProvider>();
			}
			catch (ResolutionFailedException exc)
			{
				Logger.LogError(Location, "ISessionInformationProvider", "Cannot resolve implementation.", exc);
				throw;
			}
			return provider;
		}
	}
}
