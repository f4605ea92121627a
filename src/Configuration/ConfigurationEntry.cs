namespace Framework.Web.Types.Configuration
{
    using Framework.Web.Types.Logging;

    /// <summary>
    /// A simple configuration entry class. This is not related to ClientSettings anymore,
    /// but is basically the same thing.
    /// </summary>
    public class ConfigurationEntry
    {
        /// <summary>
        /// Gets or sets the item type.
        /// </summary>
        public string ItemType { get; set; }

        /// <summary>
        /// Gets or sets the item hierarchy location identifier string.
        /// </summary>
        public string ItemIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the item key within the hierarchy object location.
        /// </summary>
        public string ItemKey { get; set; }

        /// <summary>
        /// Gets or sets the automatically-generated identity ID of the owner of this client configuration.
        /// </summary>
        public string OwnerIdentityId { get; set; }

        /// <summary>
        /// Gets or sets the value. You may employ custom coding (e.g., JSON, XML) for storing values. For IIS database this can be up to 4,000 characters.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Copies a configuration entry and stores in memory for tracking.
        /// </summary>
        /// <returns>The copied configuration entry.</returns>
        public ConfigurationEntry Copy()
        {
            // A shallow field-by-field copy; all members are strings, so changing the copy's
            // properties never changes the original.
            return new ConfigurationEntry()
            {
                ItemType = this.ItemType,
                ItemIdentifier = this.ItemIdentifier,
                ItemKey = this.ItemKey,
                OwnerIdentityId = this.OwnerIdentityId,
                Value = this.Value
            };
        }
    }
}
