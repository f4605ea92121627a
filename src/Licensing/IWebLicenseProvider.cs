using System.Collections.Generic;
using Framework.Dependencies;

namespace Framework.Web.Types.Licensing
{
    /// <summary>
    /// Defines objects able to provide license.
    /// </summary>
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface IWebLicenseProvider
    {
        /// <summary>
        /// Queries the license features.
        /// </summary>
        /// <param name="featureKeys">the list of feature keys to query</param>
        /// <returns>A list that matches the requested list that shows what feature keys are active and which feature keys aren't.</returns>
        IList<bool> AreFeaturesActive(IList<string> featureKeys);

        /// <summary>
        /// Queries the license features.
        /// </summary>
        /// <param name="featureKeys">the list of feature keys to query</param>
        /// <param name="useCache">If <c>true</c>, gets value from the cache.</param>
        /// <returns></returns>
        IList<bool> AreFeaturesActive(IList<string> featureKeys, bool useCache);

        /// <summary>
        /// Queries the license for a particular feature key
        /// </summary>
        /// <param name="featureKey">The feature key.</param>
        /// <returns></returns>
        bool IsFeatureActive(string featureKey);

        /// <summary>
        /// Queries the license for a particular feature key
        /// </summary>
        /// <param name="featureKey">The feature key.</param>
        /// <param name="useCache">If <c>true</c>, gets value from the cache.</param>
        /// <returns></returns>
        bool IsFeatureActive(string featureKey, bool useCache);
    }
}
