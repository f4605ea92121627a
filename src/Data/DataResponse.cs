namespace Framework.Web.Types.Data
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The data response class, answering one data request pair.
    /// </summary>
    public class DataResponse
    {
        /// <summary>
        /// Gets or sets the source name of the pair answered.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets the measurement name of the pair answered.
        /// </summary>
        public string Topic { get; set; }

        /// <summary>
        /// Gets or sets the unique ID of the pair answered.
        /// </summary>
        public string UniqueId { get; set; }

        /// <summary>
        /// Gets or sets the data points.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Value is serialized in the controller as a parameter and must have a setter.")]
        public IList<DataResponseDataPoint> DataPoints { get; set; }
    }
}
