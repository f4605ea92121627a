namespace Framework.Web.Types.Export
{
    using System;

    /// <summary>
    /// The csv series data point class.
    /// </summary>
    public class CsvSeriesDataPoint
    {
        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>
        ///     The time.
        /// </value>
        public DateTime Time { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public double? Value { get; set; }
    }
}
