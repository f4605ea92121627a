namespace Framework.Web.Types.Export
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The csv series data series class.
    /// </summary>
    public class CsvSeriesDataSeries
    {
        /// <summary>
        /// Gets or sets the data points, sorted by time.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Value is serialized in the controller as a parameter and must have a setter.")]
        public IList<CsvSeriesDataPoint> DataPoints { get; set; }
    }
}
