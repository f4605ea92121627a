using Framework.Dependencies;

namespace Framework.Web.Types.Configuration
{
    /// <summary>
    /// Defines objects capable of providing the current version of the product as last built by the release engineering process.
    /// </summary>
    [FactoryInterface(AllowMultipleTargets = false)]
    public interface IWebProductInformationProvider
    {
        /// <summary>
        /// Gets the product information from using the object.
        /// </summary>
        /// <returns>Returns the version and name of the product or an empty space if the information is not available.</returns>
        ProductInformation GetProductInformation();
    }
}
