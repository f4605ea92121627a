namespace Framework.Web.Types.Authorization
{

    /// <summary>
    /// Defines privileges that must match with permissions in the database.
    /// </summary>
    public static class PrivilegeKeys
    {
        /// <summary>
        /// User has the privilege equivalent to role System Theme
        /// </summary>
        public const string Configure_SystemTheme = "Configuration.Theme";

        /// <summary>
        /// User has the privilege equivalent to role System
        /// </summary>
        public const string Configure_SystemInternationalization = "Configuration.Localization";

        /// <summary>
        /// User has the privilege equivalent to role Personal Preferences
        /// </summary>
        public const string Configure_PersonalPreferences = "Configuration.MyPreferences";

        /// <summary>
        /// User has the privilege equivalent to role Configuration->Security
        /// </summary>
        public const string Configure_Security_General = "Configuration.Security";

        /// <summary>
        /// User has the privilege to generate multi use tokens
        /// </summary>
        public const string Security_CanGenerateMultiuseToken = "Security.CanGenerateMultiuseToken";

        /// <summary>
        /// User has the privilege to use multi use tokens
        /// </summary>
        public const string Security_CanUseMultiuseToken = "Security.CanUseMultiuseToken";
    }
}
