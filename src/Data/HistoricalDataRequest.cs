namespace Framework.Web.Types.Data
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The historical data request class.
    /// </summary>
    public class HistoricalDataRequest
    {
        /// <summary>
        /// Gets or sets the source measurement pairs.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Value is serialized in the controller as a parameter and must have a setter.")]
        public IList<DataRequestPair> SourceMeasurementPairs { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        public DateTime EndTime { get; set; }
    }
}
