using System.Collections.Generic;

using Framework.Dependencies;

namespace Framework.Web.Types.Applications
{
  /// <summary>
  /// This is the container for services to get information about the modules under the applications tab.
  /// </summary>
  [FactoryInterface(AllowMultipleTargets=false)]
  public interface IWebApplicationProvider
  {
    /// <summary>
    /// Callers reach this through FrameworkApplicationSupport.FrameworkApplicationProvider, which
    /// resolves it once and caches it.
    /// </summary>
    IEnumerable<FrameworkApplication> GetAllApplications();
    IEnumerable<FrameworkApplication> GetApplications(string identityId);
    IEnumerable<FrameworkConfigurationApplication> GetConfigurationApplications(string identityId);
  }
}
