/*
 * Describes one application module as an XML-serializable record and exposes the provider that
 * lists such records. Serialized members map to attributes in a single namespace, which is also
 * available as ConfigurationNamespace. Href, IsFactoryApplication and LicenseFeature are excluded
 * from XML, so code must set them. FrameworkApplicationSupport resolves the
 * IWebApplicationProvider implementation on first access and hands the same instance to every
 * later caller.
 */
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace Framework.Web.Types.Applications
{
  [XmlRoot("FrameworkApplication", Namespace = "uri:application-modules/power/framework/application#")]
  [XmlType("FrameworkApplication")]
  public class FrameworkApplication
  {
    [XmlAttribute("id", Namespace = "uri:application-modules/power/framework/application#")]
    public string Id { get; set; }

    [XmlAttribute("displayName", Namespace = "uri:application-modules/power/framework/application#")]
    public string DisplayName { get; set; }

    [XmlAttribute("description", Namespace = "uri:application-modules/power/framework/application#")]
    public string Description { get; set; }

    /// <summary>
    /// Initialized to true, so a serialized element with no enabled attribute deserializes as
    /// enabled.
    /// </summary>
    [XmlAttribute("enabled", Namespace = "uri:application-modules/power/framework/application#")]
    public bool Enabled { get; set; } = true;

    [XmlAttribute("resourceSet", Namespace = "uri:application-modules/power/framework/application#")]
    public string ResourceSet { get; set; }

    [XmlAttribute("target", Namespace = "uri:application-modules/power/framework/application#")]
    public string Target { get; set; }

    [XmlIgnore]
    public string Href { get; set; }

    [XmlAttribute("privilege", Namespace = "uri:application-modules/power/framework/application#")]
    public string RequiredPrivilege { get; set; }

    /// <summary>
    /// When the order attribute is absent, Order keeps its default of 0.
    /// </summary>
    [XmlAttribute("order", Namespace = "uri:application-modules/power/framework/application#")]
    public int Order { get; set; }

    [XmlIgnore]
    public bool IsFactoryApplication { get; set; }

    [XmlIgnore]
    public string LicenseFeature { get; set; }

    public const string ConfigurationNamespace = "uri:application-modules/power/framework/application#";
  }

  public static class FrameworkApplicationSupport
  {
    private static readonly object Sync = new object();
    private const string Location = "FrameworkApplicationSupport";

    private static IWebApplicationProvider _frameworkApplicationProvider;
    /// <summary>
    /// Uses double-checked locking so the implementation is resolved only once. If resolution
    /// fails, the error is logged and rethrown and the field stays null, so a later access tries
    /// again.
    /// </summary>
    public static IWebApplicationProvider FrameworkApplicationProvider
    {
      get
      {
        if (_frameworkApplicationProvider == null)
        {
          lock (Sync)
          {
            if (_frameworkApplicationProvider == null)
            {
              try
              {
                _frameworkApplicationProvider = Framework.Dependencies.ObjectFactory.Resolve<IWebApplicationProvider>();
              }
              catch (Dependencies.ResolutionFailedException exc)
              {
                Logging.Logger.LogError(Location, "IWebApplicationProvider", "Cannot resolve implementation.", exc);
                throw;
              }
            }
          }
        }
        return _frameworkApplicationProvider;
      }
    }
  }
}
