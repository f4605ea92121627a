using System.Diagnostics.CodeAnalysis;

namespace Framework.Web.Types.Configuration
{
    /// <summary>
    /// A collection of all possible configuration fields
    /// </summary>
    public static class ConfigurationKeys
    {
        /// <summary>
        /// The configuration Owner identifier for user level configurations
        /// </summary>
        public const string User_GlobalSetting = "GlobalSetting";

        #region Item Types

        /// <summary> Item type name for Client Configurations </summary>
        public const string ItemType_WebFramework = "Web Framework";

        /// <summary> Item type name for Web Application Configurations </summary>
        public const string ItemType_WebApplication = "Web Application";

        /// <summary> Item type name for Application Framework Configurations </summary>
        public const string ItemType_ApplicationFramework = "ApplicationFramework";

        /// <summary> Item type name for Settings Framework Configurations </summary>
        public const string ItemType_SettingsFramework = "Settings Framework";

        /// <summary> Item type name for Windows Application Configurations </summary>
        public const string ItemType_WindowsApplication = "Windows Application";

        /// <summary> Item type name for Internationalization Settings Configurations </summary>
        public const string ItemType_InternationalizationSettings = "InternationalizationSettings";

        #endregion

        #region Item Identifiers

        /// <summary> Item identifier for General settings configuration. </summary>
        public const string ItemIdentifier_General = "General";

        /// <summary> Item identifier for Server settings configuration </summary>
        public const string ItemIdentifier_Server = "Server";

        /// <summary> Item identifier for web service urls </summary>
        public const string ItemIdentifier_Url = "URL";

        /// <summary> Item identifier for colors palette </summary>
        public const string ItemIdentifier_ColorPalette = "ColorPalette";

        /// <summary> Item identifier for Shared Settings settings configuration. </summary>
        public const string ItemIdentifier_SharedSettings = "Shared Settings";

        /// <summary> Item identifier for Hide Feature settings configuration </summary>
        public const string ItemIdentifier_HideFeature = "Hide Feature";

        #endregion

        #region Item Keys

        #region URL

        /// <summary> Item key for root url. </summary>
        public const string ItemKey_Url_RootService = "RootService";

        /// <summary> Item key for logout url. </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Logout")]
        public const string ItemKey_Url_Logout = "Logout";

        /// <summary> Item key for Web Help </summary>
        public const string ItemKey_Url_WebHelp = "Help";

        /// <summary> Item key for Settings Help </summary>
        public const string ItemKey_Url_SettingsHelp = "SettingsHelp";

        /// <summary> Item key for root url. </summary>
        public const string ItemKey_Url_RootSystemService = "RootService";

        /// <summary> Item key for ImageManager url. </summary>
        public const string ItemKey_Url_ImageManager = "ImageManager";

        /// <summary> Item key for the default website url. </summary>
        public const string ItemKey_Url_DefaultWebsiteUrl = "DefaultWebsiteUrl";

        #endregion

        #region Values

        /// <summary> Represents true. </summary>
        public const string ItemValue_True = "true";

        /// <summary> Represents false. </summary>
        public const string ItemValue_False = "false";

        #endregion//Values

        #region Color Palette

        /// <summary> Item key to indicate if use custom theme. </summary>
        public const string ItemKey_Palette_ThemeCustom = "ThemeCustom";

        /// <summary> Item key to data series colors for Steel's PerformanceGraph control.  </summary>
        public const string ItemKey_Palette_DataSeries = "DataSeries";

        /// <summary> Item key to indicate the item priority colors. </summary>
        public const string ItemKey_Palette_ItemPriorityColors = "ItemPriorityColors";

        /// <summary> Item key to indicate the voltage series colors. </summary>
        public const string ItemKey_Palette_VoltageSeriesColors = "VoltageSeriesColors";

        /// <summary> Item key to indicate the current series colors. </summary>
        public const string ItemKey_Palette_CurrentSeriesColors = "CurrentSeriesColors";

        /// <summary> Item key to indicate the power series colors. </summary>
        public const string ItemKey_Palette_PowerSeriesColors = "PowerSeriesColors";

        /// <summary> Item key to indicate the Frequency color </summary>
        public const string ItemKey_Palette_QuantitySeriesColor_Frequency = "QuantitySeriesColor_Frequency";

        #endregion //Color Palette

        #region Theme

        /// <summary> The configuration key location the currently selected theme color headers. </summary>
        public const string ItemKey_Theme_SelectedColor = "SelectedColor";

        /// <summary> The user category item key for SelectedColor. </summary>
        public const string ItemKey_Theme_SelectedColorSystemDefault = "SelectedColor_SystemDefault";

        /// <summary> The user category item key for HighContrast. </summary>
        public const string ItemKey_Theme_HighContrastSystemDefault = "HighContrast_SystemDefault";

        /// <summary> The colors category item key for HeaderMobileOnly attribute. </summary>
        public const string ItemKey_Theme_HeaderMobileOnly = "HeaderMobileOnly";

        /// <summary> The configuration key location for the selected theme type (<see cref="WebUIThemeType"/>). </summary>
        public const string ItemKey_Theme_ThemeType = "ThemeType";

        /// <summary> Determines if the vendor logo is shown on the header. </summary>
        public const string ItemKey_Theme_ShowVendorLogo = "ShowVendorLogo";

        /// <summary> Determines if the high contrast should be toggle. </summary>
        public const string ItemKey_Theme_HighContrast = "HighContrast";

        /// <summary> The configuration key location to toggle the visibility of the high contrast. </summary>
        public const string ItemKey_Theme_HighContrastToggleVisible = "HighContrastToggleVisible";

        /// <summary> The configuration key used to store the default web system to use the next time the system is cleared. </summary>
        public const string ItemKey_Theme_DefaultColor = "DefaultColor";

        /// <summary> The configuration key used to store the default voltage series colors to use the next time the system is cleared. </summary>
        public const string ItemKey_Theme_DefaultVoltageSeriesColors = "DefaultVoltageSeriesColors";

        /// <summary> The configuration key used to store the default current series colors to use the next time the system is cleared. </summary>
        public const string ItemKey_Theme_DefaultCurrentSeriesColors = "DefaultCurrentSeriesColors";

        /// <summary> The configuration key used to store the default power series colors to use the next time the system is cleared. </summary>
        public const string ItemKey_Theme_DefaultPowerSeriesColors = "DefaultPowerSeriesColors";

        /// <summary> The configuration key used to store the default frequency color to use the next time the system is cleared. </summary>
        public const string ItemKey_Theme_DefaultQuantitySeriesColor_Frequency = "DefaultQuantitySeriesColor_Frequency";

        #endregion//Theme

        #region Security

        /// <summary> The configuration key location to determine the IdleTimeoutInMinutes of the session. </summary>
        public const string ItemKey_Security_IdleTimeoutInMinutes = "IdleTimeoutInMinutes";

        /// <summary> The configuration key location to determine if secure connection is required. </summary>
        public const string ItemKey_Security_IsSecureConnectionRequired = "IsSecureConnectionRequired";

        /// <summary> Specifies if anti forgery token is required for POST request. </summary>
        public const string ItemKey_Security_AntiForgeryTokenEnabled = "AntiForgeryTokenEnabled";

        /// <summary> The configuration key location to determine if multi-use tokens are active. </summary>
        public const string ItemKey_Security_MultiuseTokenEnabled = "MultiUseTokenEnabled";

        /// <summary>Specifies the URL that can frame the content.</summary>
        public const string ItemKey_Security_UrlThatCanFrameContent = "UrlThatCanFrameContent";

        /// <summary>Specifies if server headers shall be included or not.</summary>
        public const string ItemKey_Security_ShowServerHeader = "ShowServerHeader";

        /// <summary>The configuration key location for content security policy.</summary>
        public const string ItemKey_Security_BaseContentSecurityPolicy = "BaseContentSecurityPolicy";

        /// <summary>The configuration key location for referrer policy.</summary>
        public const string ItemKey_Security_ReferrerPolicy = "Referrer-Policy";

        ///<summary>Same-Site Cookies Allow servers to assert that a cookie ought not to be sent along with cross-site requests. This assertion allows developers to defend against some cross-site request forgery attacks.</summary>
        public const string ItemKey_Security_SameSiteValue = "SameSiteValue";

        /// <summary>Specifies the max age header.</summary>
        public const string ItemKey_Security_HeaderMaxAge = "HstsHeaderMaxAge";

        /// <summary>Specifies the other security HTTP headers to add.</summary>
        public const string ItemKey_Security_HttpHeadersToAlwaysAdd = "HttpHeadersToAlwaysAdd";

        /// <summary>Specifies the other security HTTP headers to remove.</summary>
        public const string ItemKey_Security_HttpHeadersToAlwaysRemove = "HttpHeadersToAlwaysRemove";

        /// <summary>Specifies the X-Permitted-Cross-Domain-Policies header value.</summary>
        public const string ItemKey_Security_PermittedCrossDomainPolicies = "X-Permitted-Cross-Domain-Policies";

        /// <summary>Specifies the X-Content-Type-Options header value.</summary>
        public const string ItemKey_Security_ContentTypeOptions = "X-Content-Type-Options";

        /// <summary>Specifies the X-XSS-Protection header value.</summary>
        public const string ItemKey_Security_XssProtection = "X-XSS-Protection";

        /// <summary> The configuration key location for urls that can be redirected to. </summary>
        public const string ItemKey_Security_HostsThatCanBeRedirectedTo = "HostsThatCanBeRedirectedTo";

        #endregion //Security

        #region Export
        /// <summary> Whether or not to re-map input data in order to escape formula characters when 
        /// exporting to Excel. </summary>
        public const string ItemKey_EscapeSpecialExcelCharacters = "EscapeSpecialExcelCharacters";
        #endregion //Export
        #endregion
    }
}
