/*
 * Adds configuration-page data to the application record: a setting-component flag, a content URI
 * kept as a string, and folder keys with a folder resource set.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Web.UI;

namespace Framework.Web.Types.Applications
{
  public class FrameworkConfigurationApplication : FrameworkApplication
  {
    public bool IsSettingComponent { get; set; }

    [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings")]
    public string ContentUri { get; set; }

    public string FolderKey { get; set; }
    public string FolderResourceSet { get; set; }
    public string ParentFolderKey { get; set; }
  }
}
