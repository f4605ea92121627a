using System.Collections.Generic;
using Framework.Dependencies;

namespace Framework.Web.Types.Internationalization
{
    /// <summary>
    /// Defines objects able to provide access and modify internationalization settings.
    /// </summary>
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface IWebInternationalizationProvider
    {
        /// <summary>
        /// Gets a list of all available languages configurable from the database.
        /// </summary>
        LanguageIdentifier[] GetAvailableLanguages();

        /// <summary>
        /// Gets a list of all available regions configurable from the database.
        /// </summary>
        RegionIdentifier[] GetAvailableRegions();

        /// <summary>
        /// Gets the user settings for the specified user.
        /// </summary>
        /// <param name="identityId">The identity identifier.</param>
        /// <returns>A configured <see cref="InternationalizationSettings"/> which includes the user's language.</returns>
        InternationalizationSettings GetUserSettings(string identityId);

        /// <summary>
        /// Gets the system settings.
        /// </summary>
        /// <returns>A configured <see cref="InternationalizationSettings"/> which includes the system's language.</returns>
        InternationalizationSettings GetSystemSettings();

        /// <summary>
        /// Saves the users language settings.
        /// </summary>
        /// <param name="identityId">The identity identifier.</param>
        /// <param name="language">The language.</param>
        /// <returns>The language which was set or <c>null</c> if the language could not be set.</returns>
        LanguageIdentifier SaveUserLanguageSettings(string identityId, string language);

        /// <summary>
        /// Sets the system language.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns>The language which was set or <c>null</c> if the language could not be set.</returns>
        LanguageIdentifier SaveSystemLanguageSettings(string language);

        /// <summary>
        /// Saves the user regional settings.
        /// </summary>
        /// <param name="identityId">The identity identifier.</param>
        /// <param name="region">The region.</param>
        /// <returns>The members of <see cref="RegionIdentifier"/> with Language available.</returns>
        RegionIdentifier SaveUserRegionalSettings(string identityId, string region);

        /// <summary>
        /// Sets the system regional settings.
        /// </summary>
        /// <param name="region">The region.</param>
        /// <param name="currencySymbol">The currency symbol</param>
        /// <returns>The region which was set or <c>null</c> if the region could not be set.</returns>
        RegionIdentifier SaveSystemRegionalSettings(string region, string currencySymbol);

        /// <summary>
        /// Gets the resource strings for the specified resource set and locale.
        /// </summary>
        /// <param name="resourceSet">If null, returns all resource sets for the specified locale.</param>
        /// <param name="localeName">The name of the locale (e.g. en-US)</param>
        /// <remarks>If localeName is null or unknown, return the resources using the default locale.</remarks>
        /// <returns>Returns Resources which have strings that match the resourceSet and locale</returns>
        ResourceSet GetStringsForResourceSetAndLocale(string resourceSet, string localeName);

        /// <summary>
        /// Gets the strings for multiple resource sets and a locale
        /// </summary>
        /// <param name="resourceSets">Array of resource sets to return</param>
        /// <param name="localeName">The locale to return. If null, use default locale</param>
        /// <returns>The list of resources that match the resource set names and the locale.</returns>
        IReadOnlyCollection<ResourceSet> GetStringsForResourceSetsAndLocale(string[] resourceSets, string localeName);

        /// <summary>
        /// Gets the currency symbols.  No duplicates.
        /// </summary>
        /// <returns>An alphabetically sorted list of the currency symbols</returns>
        IEnumerable<string> GetCurrencySymbols();

        /// <summary>
        /// Gets the default currency symbol
        /// </summary>
        /// <returns>The default currency symbol, or empty if none found.  Defaults to null if not defined.</returns>
        string GetDefaultCurrencySymbol();

        /// <summary>
        /// Gets the associated default currency symbol for the supplied region
        /// </summary>
        /// <param name="region">Region to find the currency symbol for.</param>
        /// <returns>The  currency symbol for the provided <paramref name="region"/></returns>
        string GetCurrencySymbolForRegion(string region);
    }
}
