/*
 * Holds formatted number, date, time and currency samples, with date and time format patterns, for
 * one region.
 */
namespace Framework.Web.Types.Internationalization
{
    public class RegionalSample
    {
        public string NumberSample { get; set; }
        public string DateFormat { get; set; }

        public string DateSample { get; set; }

        public string TimeFormat { get; set; }
        public string TimeSample { get; set; }

        public string Region { get; set; }
        public string CurrencySample { get; set; }
    }
}
