/*
 * Carries an IANA time zone name with its standard, daylight and generic names.
 */
namespace Framework.Web.Types.Internationalization
{
    public class IanaTimeZone
    {
        public string IanaTimeZoneName { get; set; }
        public string StandardName { get; set; }
        public string DaylightName { get; set; }
        public string GenericName { get; set; }
    }
}
