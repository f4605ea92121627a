/*
 * Plain data holder for product branding plus customer and provider contact details; every member
 * is a settable string with no validation or defaults.
 */
namespace Framework.Web.Types.Configuration
{
  public class ProductInformation
  {
    public string ProductDisplayName { get; set; }
    public string ProductCopyrightInformation { get; set; }

    /// <summary>
    /// Customer fields: two free-form information lines followed by the company, location parts and
    /// email.
    /// </summary>
    public string CustomerInformationLine1 { get; set; }
    public string CustomerInformationLine2 { get; set; }
    public string CustomerCompany { get; set; }
    public string CustomerCity { get; set; }
    public string CustomerSite { get; set; }
    public string CustomerRegion { get; set; }
    public string CustomerCountry { get; set; }
    public string CustomerPostalCode { get; set; }
    public string CustomerEmail { get; set; }

    /// <summary>
    /// Provider contact fields, kept separate from the customer fields.
    /// </summary>
    public string ProviderCompany { get; set; }
    public string ProviderTelephone { get; set; }
    public string ProviderEmail { get; set; }
    public string ProviderWebsite { get; set; }
  }
}
