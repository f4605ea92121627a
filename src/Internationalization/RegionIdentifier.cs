/*
 * Pairs a region specifier and display name with its default currency.
 */
namespace Framework.Web.Types.Internationalization
{
    public class RegionIdentifier
    {
        public string RegionSpecifier { get; set; }

        public string RegionDisplayName { get; set; }

        public CurrencyIdentifier DefaultCurrency { get; set; }
    }
}
