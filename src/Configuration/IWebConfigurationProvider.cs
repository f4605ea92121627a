using System.Collections.Generic;
using Framework.Dependencies;

namespace Framework.Web.Types.Configuration
{
    /// <summary>
    /// Defines a provider for web configurations
    /// </summary>
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface IWebConfigurationProvider
    {
        /// <summary>
        /// Gets the system data service address for this Web Service.
        /// </summary>
        /// <returns></returns>
        string GetLocalSystemDataServiceAddress(string relativeAddress);

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <param name="itemTypeName">Name of the item type.</param>
        /// <param name="itemIdentifier">The item identifier.</param>
        /// <param name="itemKey">The item key.</param>
        /// <returns></returns>
        ConfigurationEntry GetConfigurationValue(string itemTypeName, string itemIdentifier, string itemKey);

        /// <summary>
        /// Gets the global value setting.
        /// </summary>
        /// <param name="forIdentityId">for identifier.</param>
        /// <param name="itemTypeName">Name of the item type.</param>
        /// <param name="itemIdentifier">The item identifier.</param>
        /// <param name="itemKey">The item key.</param>
        /// <returns></returns>
        ConfigurationEntry GetConfigurationValueForIdentity(string forIdentityId, string itemTypeName, string itemIdentifier, string itemKey);

        /// <summary>
        /// Gets the configuration values.
        /// </summary>
        /// <param name="itemTypeName">Name of the item type.</param>
        /// <returns>An enumeration of all configuration information for the specified item type.</returns>
        IReadOnlyCollection<ConfigurationEntry> GetConfigurationValues(string itemTypeName);

        /// <summary>
        /// Gets the user configuration values.
        /// </summary>
        /// <param name="forIdentityId">for identifier.</param>
        /// <param name="itemTypeName">Name of the item type.</param>
        /// <returns>An enumeration of all configuration information for the specified item type.</returns>
        IReadOnlyCollection<ConfigurationEntry> GetConfigurationValuesForIdentity(string forIdentityId, string itemTypeName);

        /// <summary>
        /// Gets the configuration values.
        /// </summary>
        /// <param name="itemTypeName">Name of the item type.</param>
        /// <param name="itemIdentifier">The item identifier.</param>
        /// <returns></returns>
        IReadOnlyCollection<ConfigurationEntry> GetConfigurationValues(string itemTypeName, string itemIdentifier);

        /// <summary>
        /// Gets the configuration values.
        /// </summary>
        /// <param name="forIdentityId">for identifier.</param>
        /// <param name="itemTypeName">Name of the item type.</param>
        /// <param name="itemIdentifier">The item identifier.</param>
        /// <returns></returns>
        IReadOnlyCollection<ConfigurationEntry> GetConfigurationValuesForIdentity(string forIdentityId, string itemTypeName, string itemIdentifier);

        /// <summary>
        /// Removes the configuration values for the specified item type.
        /// Only removes those owned by the backend, NOT by a specific identity.
        /// </summary>
        /// <param name="itemTypeName">Name of the item type.</param>
        void RemoveConfigurationValues(string itemTypeName);

        /// <summary>
        /// Removes the configuration values for the specified item type and identifier.
        /// Only removes those owned by the backend, NOT by a specific identity.
        /// </summary>
        /// <param name="itemTypeName">Name of the item type.</param>
        /// <param name="itemIdentifier">The item identifier.</param>
        void RemoveConfigurationValues(string itemTypeName, string itemIdentifier);

        /// <summary>
        /// Removes the configuration values for the specified item type, identifier and key.
        /// Only removes those owned by the backend, NOT by a specific identity.
        /// </summary>
        /// <param name="itemTypeName">Name of the item type.</param>
        /// <param name="itemIdentifier">The item identifier.</param>
        /// <param name="itemKey">The item key.</param>
        void RemoveConfigurationValue(string itemTypeName, string itemIdentifier, string itemKey);
        
        /// <summary>
        /// Removes the configuration values for the specified owner, item type, identifier and key.
        /// If the owner id is the backend owner id, that data is removed but does not affect the other owner's data.
        /// </summary>
        /// <param name="ownerIdentityId">The identifier.</param>
        /// <param name="itemTypeName">Name of the item type.</param>
        /// <param name="itemIdentifier">The item identifier.</param>
        /// <param name="itemKey">The item key.</param>
        void RemoveConfigurationValue(string ownerIdentityId, string itemTypeName, string itemIdentifier, string itemKey);

        /// <summary>
        /// Saves the configuration values.
        /// </summary>
        /// <param name="ownerIdentityId">The identifier.</param>
        /// <param name="itemTypeName">Name of the item type.</param>
        /// <param name="itemIdentifier">The item identifier.</param>
        /// <param name="itemKey">The item key.</param>
        /// <param name="value">The value.</param>
        void SaveConfigurationValue(string ownerIdentityId, string itemTypeName, string itemIdentifier, string itemKey, string value);

        /// <summary>
        /// Saves a configuration value.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        void SaveConfigurationValue(ConfigurationEntry configuration);

        /// <summary>
        /// Saves an IEnumerable of Web Configurations
        /// </summary>
        /// <param name="configurations">The list of Configurations to save</param>
        void SaveConfigurationValues(IEnumerable<ConfigurationEntry> configurations);

        /// <summary>
        /// Retrieves the required privilege to save the specified global configuration via the web.  
        /// If this returns null, the configuration may not be updated via the web.
        /// </summary>
        /// <param name="itemTypeName">Name of the item type.</param>
        /// <param name="itemIdentifier">The item identifier.</param>
        /// <param name="itemKey">The item key.</param>
        /// <returns></returns>
        string GetRequiredPrivilegeToSaveGlobalConfigurationViaWeb(string itemTypeName, string itemIdentifier, string itemKey);
    }
}
