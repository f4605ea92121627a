namespace Framework.Web.Types.Data
{
    using System;

    /// <summary>
    /// The data response data point.
    /// </summary>
    public class DataResponseDataPoint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataResponseDataPoint"/> class.
        /// </summary>
        public DataResponseDataPoint()
        {
        }

        /// <summary>
        /// Gets or sets the UTC time.
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// Gets or sets the measurement value. Can be a string, boolean, double, or an array of double.
        /// Always verify the type before using on the client.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the age of the measurement in milliseconds.
        /// </summary>
        public int AgeMS { get; set; }

        /// <summary>
        /// Gets or sets the UTC time corresponding to when the quality property was last set.
        /// </summary>
        public DateTime StatusTimeUtc { get; set; }

        /// <summary>
        /// Gets or sets the quality, either 'Good' or 'Questionable'.
        /// While this is typically reported by a data quality service,
        /// it may be a passthrough property from the input source.
        /// In either case, must convert to serializable types.
        /// </summary>
        public DataResponseQuality Quality { get; set; }

        /// <summary>
        /// Gets or sets the response status for this particular data point. This is mostly for monitoring purposes.
        /// </summary>
        public DataResponseStatus ResponseStatus { get; set; }
    }
}
