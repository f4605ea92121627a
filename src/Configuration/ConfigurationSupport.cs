/*
 * Gives static access to lazily resolved configuration and product-information providers, plus
 * extension helpers that read typed settings. Settings are addressed by item type, identifier and
 * key. Each typed helper validates these parts (and the identity, for per-identity reads), fetches
 * the raw entry and converts its Value, returning the caller's default when the entry is missing
 * or does not parse. A separate lookup decides which privilege is needed to save a setting from
 * the web: first fixed rules for some Web Framework groups, then a built-in table, then the
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Framework.Dependencies;
using Framework.Web.Types.Logging;

namespace Framework.Web.Types.Configuration
{
  public static class ConfigurationSupport
  {
    /// <summary>
    /// Both lazy getters share this one lock, so the first resolution of either provider waits for
    /// the other.
    /// </summary>
    private static readonly Object Sync = new Object();
    private const string Location = "ConfigurationSupport";

    private static IWebConfigurationProvider _configurationProvider;
    /// <summary>
    /// Double-checked lazy resolution. A failed resolve is logged and rethrown, and it is retried
    /// on the next access because the field remains null.
    /// </summary>
    public static IWebConfigurationProvider ConfigurationProvider
    {
      get
      {
        if (_configurationProvider == null)
        {
          lock (Sync)
          {
            if (_configurationProvider == null)
            {
              try 
              {
                _configurationProvider = ObjectFactory.Resolve<IWebConfigurationProvider>();
              }
              catch (ResolutionFailedException exc) 
              {
                Logger.LogError(ConfigurationSupport.Location, "IWebConfigurationProvider", "Cannot resolve implementation.", exc);
                throw;
              }
            }
          }
        }
        return _configurationProvider;
      }
    }

    private static IWebProductInformationProvider _productInformationProvider;
    /// <summary>
    /// Follows the same lazy pattern as ConfigurationProvider and uses the same lock.
    /// </summary>
    public static IWebProductInformationProvider ProductInformationProvider
    {
      get
      {
        if (_productInformationProvider == null)
        {
          lock (Sync)
          {
            if (_productInformationProvider == null)
            {
              try
              {
                _productInformationProvider = ObjectFactory.Resolve<IWebProductInformationProvider>();
              }
              catch (ResolutionFailedException exc)
              {
                Logger.LogError(ConfigurationSupport.Location, "IWebProductInformationProvider", "Cannot resolve implementation.", exc);
                throw;
              }
            }
          }
        }
        return _productInformationProvider;
      }
    }

    /// <summary>
    /// Get the privilege required to save configuration changes for the specified configuration.
    /// </summary>
    public static string GetRequiredPrivilegeToSaveGlobalConfigurationViaWebController(IWebConfigurationProvider configurationInstance, String itemTypeName, String itemIdentifier, String itemKey)
    {
      // Order matters: the fixed Web Framework rules take precedence over the table, and the table
      // takes precedence over the provider. The URL and General groups always get
      // NeverAllowedToModify, and Server needs Configuration.Security, whatever the key.
      if (configurationInstance == null)
        throw new ArgumentNullException("configurationInstance");
      if ((itemTypeName == "Web Framework") && (itemIdentifier == "URL"))
      { return "NeverAllowedToModify"; }
      if ((itemTypeName == "Web Framework") && (itemIdentifier == "General"))
      { return "NeverAllowedToModify"; }
      if ((itemTypeName == "Web Framework") && (itemIdentifier == "Server"))
      { return "Configuration.Security"; }

      // The table is filled on first use.
      InitializePrivilegeMap();
      // Table keys join the three parts with ::; for example, Web Application, Shared Settings and
      // ApplicationLogo give Web Application::Shared Settings::ApplicationLogo, which maps to
      // Configuration.Theme. Matching is exact and case-sensitive.
      string identifier = itemTypeName + "::" + itemIdentifier + "::" + itemKey;
      // The table is read under the same lock used while it is filled, so a reader never sees it
      // half-filled.
      lock (_defaultFrameworkSystemEditPrivileges)
      {
        if (_defaultFrameworkSystemEditPrivileges.ContainsKey(identifier)) { return _defaultFrameworkSystemEditPrivileges[identifier]; }
      }
      // Keys not found in the table are decided by the provider passed in.
      return configurationInstance.GetRequiredPrivilegeToSaveGlobalConfigurationViaWeb(itemTypeName, itemIdentifier, itemKey);
    }

    //Mapping of the privilege map for the configuration settings.
    private static Dictionary<string, string> _defaultFrameworkSystemEditPrivileges = new Dictionary<string, string>();

    /// <summary>
    /// Private method that initializes the dictionary used to map the privileges required for editing items.
    /// </summary>
    private static void InitializePrivilegeMap()
    {
      // A non-empty table means it was already filled; checking the count inside the lock ensures
      // the table is filled only once, even with concurrent callers.
      lock (_defaultFrameworkSystemEditPrivileges)
      {
        if (_defaultFrameworkSystemEditPrivileges.Count > 0)
        { return; }
        // Every built-in entry requires Configuration.Theme; they cover shared application
        // appearance settings and ColorPalette series colors.
        _defaultFrameworkSystemEditPrivileges.Add("Web Application::Shared Settings::ApplicationLogo", "Configuration.Theme");
        _defaultFrameworkSystemEditPrivileges.Add("Web Application::Shared Settings::ApplicationTitle", "Configuration.Theme");
        _defaultFrameworkSystemEditPrivileges.Add("Web Application::Shared Settings::HeaderMobileOnly", "Configuration.Theme");
        _defaultFrameworkSystemEditPrivileges.Add("Web Application::Shared Settings::ShowVendorLogo", "Configuration.Theme");
        _defaultFrameworkSystemEditPrivileges.Add("Web Application::Shared Settings::HighContrast", "Configuration.Theme");
        _defaultFrameworkSystemEditPrivileges.Add("Web Application::Shared Settings::ThemeType", "Configuration.Theme");
        _defaultFrameworkSystemEditPrivileges.Add("Web Application::Shared Settings::SelectedColor", "Configuration.Theme");
        _defaultFrameworkSystemEditPrivileges.Add("Web Application::Shared Settings::LibraryLocation", "Configuration.Theme");
        _defaultFrameworkSystemEditPrivileges.Add("Web Framework::ColorPalette::PowerSeriesColors", "Configuration.Theme");
        _defaultFrameworkSystemEditPrivileges.Add("Web Framework::ColorPalette::VoltageSeriesColors", "Configuration.Theme");
        _defaultFrameworkSystemEditPrivileges.Add("Web Framework::ColorPalette::CurrentSeriesColors", "Configuration.Theme");
        _defaultFrameworkSystemEditPrivileges.Add("Web Framework::ColorPalette::QuantitySeriesColor_Frequency", "Configuration.Theme");

      }
    }

    /// <summary>
    /// Convenience method for handling bool values.
    /// </summary>
    /// <returns>Handles all representations of true and false, bool.TryParse, 0/1.</returns>
    public static bool GetConfigurationValue(this IWebConfigurationProvider webConfig, String itemTypeName, String itemIdentifier, String itemKey, bool defaultValue)
    {
      // Empty strings are rejected with ArgumentNullException, just as null is.
      if (webConfig == null)
      { throw new ArgumentNullException("webConfig"); }
      if (String.IsNullOrEmpty(itemTypeName))
      { throw new ArgumentNullException("itemTypeName"); }
      if (String.IsNullOrEmpty(itemIdentifier))
      { throw new ArgumentNullException("itemIdentifier"); }
      if (String.IsNullOrEmpty(itemKey))
      { throw new ArgumentNullException("itemKey"); }
      var result = webConfig.GetConfigurationValue(itemTypeName, itemIdentifier, itemKey);
      // A missing entry gives the default. An entry with a null Value is treated as an empty
      // string, which fails to parse and also gives the default.
      if (result == null)
      { return defaultValue; }
      string temp = result.Value ?? String.Empty;
      // 0 and 1 are mapped to false and true before parsing. For example, 1 gives true, FALSE
      // gives false, and yes fails Boolean.TryParse and yields the default.
      if (String.Compare(temp, "0", StringComparison.Ordinal) == 0 || String.Compare(temp.ToLowerInvariant(), "false", StringComparison.Ordinal) == 0) { temp = "false"; }
      else if (String.Compare(temp, "1", StringComparison.Ordinal) == 0 || temp.ToLowerInvariant() == "true") { temp = "true"; }
      bool tempBool;
      if (!Boolean.TryParse(temp, out tempBool))
      { tempBool = defaultValue; }
      return tempBool;
    }

    /// <summary>
    /// Per-identity variant of the bool reader: forIdentity must be non-empty and the raw value
    /// comes from the provider's identity-specific lookup; the conversion is identical.
    /// </summary>
    public static bool GetConfigurationValueForIdentity(this IWebConfigurationProvider webConfig, string forIdentity, String itemTypeName, String itemIdentifier, String itemKey, bool defaultValue)
    {
      if (webConfig == null)
      { throw new ArgumentNullException("webConfig"); }
      if (String.IsNullOrEmpty(forIdentity))
      { throw new ArgumentNullException("forIdentity"); }
      if (String.IsNullOrEmpty(itemTypeName))
      { throw new ArgumentNullException("itemTypeName"); }
      if (String.IsNullOrEmpty(itemIdentifier))
      { throw new ArgumentNullException("itemIdentifier"); }
      if (String.IsNullOrEmpty(itemKey))
      { throw new ArgumentNullException("itemKey"); }
      var result = webConfig.GetConfigurationValueForIdentity(forIdentity, itemTypeName, itemIdentifier, itemKey);
      if (result == null)
      { return defaultValue; }
      string temp = result.Value ?? String.Empty;
      if (String.Compare(temp, "0", StringComparison.Ordinal) == 0 || String.Compare(temp.ToLowerInvariant(), "false", StringComparison.Ordinal) == 0) { temp = "false"; }
      else if (String.Compare(temp, "1", StringComparison.Ordinal) == 0 || temp.ToLowerInvariant() == "true") { temp = "true"; }
      bool tempBool;
      if (!Boolean.TryParse(temp, out tempBool))
      { tempBool = defaultValue; }
      return tempBool;
    }

    /// <summary>
    /// Convenience method for parsing integer values.
    /// </summary>
    public static int GetConfigurationValue(this IWebConfigurationProvider webConfig, String itemTypeName, String itemIdentifier, String itemKey, int defaultValue)
    {
      if (webConfig == null)
      { throw new ArgumentNullException("webConfig"); }
      if (String.IsNullOrEmpty(itemTypeName))
      { throw new ArgumentNullException("itemTypeName"); }
      if (String.IsNullOrEmpty(itemIdentifier))
      { throw new ArgumentNullException("itemIdentifier"); }
      if (String.IsNullOrEmpty(itemKey))
      { throw new ArgumentNullException("itemKey"); }
      var result = webConfig.GetConfigurationValue(itemTypeName, itemIdentifier, itemKey);
      if (result == null)
      { return defaultValue; }
      int tempInt;
      // NumberStyles.Any with the invariant culture accepts signs, surrounding spaces and
      // thousands separators, so 1,000 gives 1000. Text such as abc, a null Value, or a number
      // outside the Int32 range gives the default.
      if (!Int32.TryParse(result.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out tempInt))
      { tempInt = defaultValue; }
      return tempInt;
    }

    /// <summary>
    /// Per-identity integer reader with the same parsing and default handling.
    /// </summary>
    public static int GetConfigurationValueForIdentity(this IWebConfigurationProvider webConfig, string forIdentity, String itemTypeName, String itemIdentifier, String itemKey, int defaultValue)
    {
      if (webConfig == null)
      { throw new ArgumentNullException("webConfig"); }
      if (String.IsNullOrEmpty(forIdentity))
      { throw new ArgumentNullException("forIdentity"); }
      if (String.IsNullOrEmpty(itemTypeName))
      { throw new ArgumentNullException("itemTypeName"); }
      if (String.IsNullOrEmpty(itemIdentifier))
      { throw new ArgumentNullException("itemIdentifier"); }
      if (String.IsNullOrEmpty(itemKey))
      { throw new ArgumentNullException("itemKey"); }
      var result = webConfig.GetConfigurationValueForIdentity(forIdentity, itemTypeName, itemIdentifier, itemKey);
      if (result == null)
      { return defaultValue; }
      int tempInt;
      if (!Int32.TryParse(result.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out tempInt))
      { tempInt = defaultValue; }
      return tempInt;
    }

    /// <summary>
    /// Convenience method for the string values.
    /// </summary>
    public static string GetConfigurationValue(this IWebConfigurationProvider webConfig, String itemTypeName, String itemIdentifier, String itemKey, string defaultValue)
    {
      if (webConfig == null)
      { throw new ArgumentNullException("webConfig"); }
      if (String.IsNullOrEmpty(itemTypeName))
      { throw new ArgumentNullException("itemTypeName"); }
      if (String.IsNullOrEmpty(itemIdentifier))
      { throw new ArgumentNullException("itemIdentifier"); }
      if (String.IsNullOrEmpty(itemKey))
      { throw new ArgumentNullException("itemKey"); }
      var tempString = webConfig.GetConfigurationValue(itemTypeName, itemIdentifier, itemKey);
      // The default applies only when no entry exists; an existing entry's Value is returned as it
      // is, even when null or empty.
      if (tempString == null) { return defaultValue; }
      return tempString.Value;
    }

    /// <summary>
    /// Per-identity string reader that follows the same missing-entry rule.
    /// </summary>
    public static string GetConfigurationValueForIdentity(this IWebConfigurationProvider webConfig, string forIdentity, String itemTypeName, String itemIdentifier, String itemKey, string defaultValue)
    {
      if (webConfig == null)
      { throw new ArgumentNullException("webConfig"); }
      if (String.IsNullOrEmpty(forIdentity))
      { throw new ArgumentNullException("forIdentity"); }
      if (String.IsNullOrEmpty(itemTypeName))
      { throw new ArgumentNullException("itemTypeName"); }
      if (String.IsNullOrEmpty(itemIdentifier))
      { throw new ArgumentNullException("itemIdentifier"); }
      if (String.IsNullOrEmpty(itemKey))
      { throw new ArgumentNullException("itemKey"); }
      var tempString = webConfig.GetConfigurationValueForIdentity(forIdentity, itemTypeName, itemIdentifier, itemKey);
      if (tempString == null) { return defaultValue; }
      return tempString.Value;
    }
  }
}
