namespace Framework.Web.Types.Licensing
{
    /// <summary>
    /// Defines keys possible for licensing.
    /// </summary>
    public static class LicensingKeys
    {
        /// <summary>
        /// Indicates whether the web banner features are to be enabled or disabled.
        /// </summary>
        public const string LicenseKey_WebBannerEnabled = "IE7_Override_Bannerless_Apps";

        /// <summary>
        /// Indicates whether the web settings features are to be enabled or disabled.
        /// </summary>
        public const string LicenseKey_WebSettingsEnabled = "IE7_Bannerless_Web_Apps";
    }
}
