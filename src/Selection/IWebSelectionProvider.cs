using Framework.Dependencies;

namespace Framework.Web.Types.Selection
{
    /// <summary>
    /// Defines objects capable of providing a device and topic tree.
    /// </summary>
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface IWebSelectionProvider
    {
        /// <summary>
        /// Gets the devices and topics.
        /// </summary>
        /// <param name="culture">The culture.</param>
        /// <param name="useCache">if set to <c>true</c> the device and topic tree is fetched from cache if available.</param>
        /// <returns>An object representing the devices and topics available.</returns>
        SelectionResult GetDevicesAndTopics(string culture, bool useCache);
    }
}
