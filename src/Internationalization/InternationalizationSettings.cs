/*
 * Holds a user's or the system's locale choices; SetThreadCulture uses Language for the UI culture
 * and Region for the formatting culture.
 */
namespace Framework.Web.Types.Internationalization
{
    public class InternationalizationSettings
    {
        public string Language { get; set; }

        public string Region { get; set; }

        public string CurrencyCode { get; set; }

        public string PreferredCurrencySymbol { get; set; }

        public bool DisplayCurrencyCodeWithMonetaryValue { get; set; }
    }
}
