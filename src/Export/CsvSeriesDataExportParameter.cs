namespace Framework.Web.Types.Export
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The csv series data export parameter class.
    /// </summary>
    public class CsvSeriesDataExportParameter
    {
        /// <summary>
        /// Gets or sets the file name, without its extension.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the download time stamp is appended to the file name.
        /// </summary>
        public bool AppendFileNameDownloadTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the column titles, one for each series.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public string[] ColumnTitles { get; set; }

        /// <summary>
        /// Gets or sets the series, one column each.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Value is serialized in the controller as a parameter and must have a setter.")]
        public IList<CsvSeriesDataSeries> Data { get; set; }
    }
}
