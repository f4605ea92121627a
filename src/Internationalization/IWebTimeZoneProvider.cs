using System.Collections.Generic;
using Framework.Dependencies;

namespace Framework.Web.Types.Internationalization
{
    /// <summary>
    /// Defines objects able to provide time zone listing.
    /// </summary>
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface IWebTimeZoneProvider
    {
        /// <summary>
        /// Gets the time zones.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns>A list of time zones for given language.</returns>
        IReadOnlyCollection<IanaTimeZone> GetTimeZones(string language);

        /// <summary>
        /// Gets the current time zone according to the source.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns>Time zone where source is running or null if nothing is set.</returns>
        IanaTimeZone GetCurrentTimeZone(string language);
    }
}
