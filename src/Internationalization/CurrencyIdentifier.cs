/*
 * Pairs a currency code with the symbol shown for it.
 */
namespace Framework.Web.Types.Internationalization
{
    public class CurrencyIdentifier
    {
        public string CurrencyCode { get; set; }

        public string CurrencySymbol { get; set; }
    }
}
