namespace Framework.Web.Types.Export
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The csv data export parameter class.
    /// </summary>
    public class CsvDataExportParameter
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
        /// Gets or sets the rows, one line of the file each.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Value is serialized in the controller as a parameter and must have a setter.")]
        public IList<object[]> RowData { get; set; }
    }
}
