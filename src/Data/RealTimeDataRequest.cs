namespace Framework.Web.Types.Data
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The real time data request class.
    /// </summary>
    public class RealTimeDataRequest
    {
        /// <summary>
        /// Gets or sets the client id.
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// Gets or sets the suggested refresh interval in milliseconds for clients.
        /// </summary>
        public int RefreshInterval { get; set; }

        /// <summary>
        /// Gets or sets the source measurement pairs.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Value is serialized in the controller as a parameter and must have a setter.")]
        public IList<DataRequestPair> SourceMeasurementPairs { get; set; }
    }
}
