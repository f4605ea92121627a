namespace Framework.Web.Types.Export
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Text;

    /// <summary>
    /// The csv series data class.
    /// </summary>
    public class CsvSeriesData
    {
        #region Constants

        /// <summary>
        /// The output file name format.
        /// </summary>
        private const string OutputFileNameFormat = "{0}_{1}.csv";

        /// <summary>
        /// The date time title format string.
        /// </summary>
        private const string DateTimeTitleFormatString = "yyyy'-'MM'-'dd'-'HH'-'mm'-'ss";

        /// <summary>
        /// The date time output full format string.
        /// </summary>
        private const string DateTimeOutputFullFormatString = "yyyy'-'MM'-'dd HH':'mm':'ss";

        /// <summary>
        /// Max timestamp drift we allow to merge csv files with slight timestamp drift issues.
        /// </summary>
        private const double MaximumTimestampDriftCorrectMs = 950;

        #endregion

        #region Fields

        /// <summary>
        /// The input data.
        /// </summary>
        private readonly CsvSeriesDataExportParameter _inputData;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the output file name.
        /// </summary>
        public string OutputFileName
        {
            get
            {
                string result;

                if (this._inputData.AppendFileNameDownloadTimestamp)
                {
                    result = string.Format(
                        OutputFileNameFormat,
                        string.IsNullOrEmpty(this._inputData.FileName) ? string.Empty : this._inputData.FileName.Replace(' ', '_'),
                        DateTime.Now.ToString(DateTimeTitleFormatString));
                }
                else
                {
                    result = string.IsNullOrEmpty(this._inputData.FileName) ? string.Empty : this._inputData.FileName.Replace(' ', '_');
                    result += ".csv";
                }

                return result;
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvSeriesData"/> class.
        /// </summary>
        /// <param name="inputData">
        /// The input data.
        /// </param>
        public CsvSeriesData(CsvSeriesDataExportParameter inputData)
        {
            this._inputData = inputData;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The fill with csv results.
        /// </summary>
        /// <param name="csvStream">
        /// The csv stream.
        /// </param>
        /// <returns>
        /// The <see cref="Stream"/>.
        /// </returns>
        [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Cannot dispose of writer (StreamWriter) without causing issue to csvStream (Stream).")]
        [SuppressMessage("Code Quality", "IDE0067:Dispose objects before losing scope", Justification = "Cannot dispose of writer (StreamWriter) without causing issue to csvStream (Stream).")]
        public Stream FillWithCsvResults(Stream csvStream)
        {
            if (csvStream == null)
            {
                throw new ArgumentNullException("csvStream");
            }

            // Write the output.
            string output = this.BuildCsvString();
            var writer = new System.IO.StreamWriter(csvStream);

            var encoding = new UTF8Encoding(true);

            // Write the preamble then the actual data as a UTF8 array, but not two.
            writer.Write(Encoding.UTF8.GetChars(encoding.GetPreamble()));
            writer.Write(Encoding.UTF8.GetChars(encoding.GetBytes(output)));
            writer.Flush();

            // Set the stream position to zero.
            csvStream.Position = 0;

            return csvStream;
        }

        /// <summary>
        /// The build csv string.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public string BuildCsvString()
        {
            if (this._inputData == null)
            {
                return string.Empty;
            }

            // Loop through each data series.
            var output = new StringBuilder();

            try
            {
                string separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                string decimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if (separator.Equals(decimalSeparator, System.StringComparison.CurrentCultureIgnoreCase))
                {
                    separator = ";";
                }

                // Every file starts with a "Timestamp" column ahead of the series titles.
                output.AppendFormat("\"{0}\"{1}", "Timestamp", separator);

                // Put in column titles.
                for (int i = 0; i < this._inputData.ColumnTitles.Length; i++)
                {
                    var columnTitle = this._inputData.ColumnTitles[i];
                    // Titles are only quote-escaped; they do not get the formula-character prefix
                    // that CsvData applies.
                    columnTitle = columnTitle.Replace("\"", "\"\"");

                    output.AppendFormat("\"{0}\"", columnTitle);

                    if (i != (this._inputData.ColumnTitles.Length - 1))
                    {
                        output.Append(separator);
                    }
                }

                output.AppendLine();

                // Create a list of indexes to track the position of each datapoint that we use.
                var indexes = new int[this._inputData.Data.Count];

                // Keep outputting until there's no more to output.
                bool itemsToOutput = this._inputData.Data.Count > 0;
                // Series are merged by repeatedly taking the earliest unread point; each series
                // must already be sorted by time or later points are emitted out of order.
                while (itemsToOutput)
                {
                    // Determine the minimum time from all datapoints we are looking at, to give an output row.
                    DateTime minDateTime = DateTime.MaxValue;
                    for (int i = 0; i < this._inputData.Data.Count; i++)
                    {
                        var series = this._inputData.Data[i].DataPoints;
                        // Exhausted series are skipped; when all are exhausted the minimum stays
                        // MaxValue and the loop ends.
                        if (indexes[i] < series.Count && series[indexes[i]].Time < minDateTime)
                        {
                            minDateTime = series[indexes[i]].Time;
                        }
                    }

                    // There's more data if we have a datetime and if there are more items in the list to process.
                    itemsToOutput = minDateTime != DateTime.MaxValue;
                    if (itemsToOutput)
                    {
                        // Put the timestamp in.
                        output.AppendFormat("\"{0}\"{1}", minDateTime.ToLocalTime().ToString(DateTimeOutputFullFormatString), separator);

                        // OK, put any value in the output column that is minimum, and increase the indexes. Also paste missing blanks for no minimum.
                        for (int i = 0; i < this._inputData.Data.Count; i++)
                        {
                            var series = this._inputData.Data[i].DataPoints;
                            // Points within 950 ms of the row time share the row, e.g.
                            // 10:00:00.000 and 10:00:00.900 merge, but 10:00:01.000 starts a new
                            // row.
                            if (indexes[i] < series.Count && CompareTimestampsWithDriftThreshold(minDateTime, series[indexes[i]].Time))
                            {
                                // A null value leaves an empty cell but still consumes the point.
                                if (series[indexes[i]].Value.HasValue)
                                {
                                    // Append the value to the output string.
                                    output.AppendFormat("{0}", series[indexes[i]].Value.Value.ToString(System.Globalization.CultureInfo.CurrentCulture));
                                }

                                // Regardless of whether the value is there, may or may not have a value to output, so still must increment the index.
                                indexes[i]++;
                            }

                            // Add the separator.
                            if (i != (this._inputData.ColumnTitles.Length - 1))
                            {
                                // Separators follow the title count, not the series count, so the
                                // two must match for rows to line up with the header.
                                output.Append(separator);
                            }
                        }

                        // Add a line and keep going.
                        output.AppendLine();
                    }
                }
            }
            catch (Exception ex)
            {
                // Clearly something has gone horribly wrong.
                output.AppendLine();
                output.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!");
                output.Append(ex.Message);
                output.AppendLine();
                output.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!");
            }

            return output.ToString();
        }

        /// <summary>
        /// Compare timestamps with drift threshold
        /// </summary>
        /// <param name="referenceTimestamp">Timestamp we're comparing against</param>
        /// <param name="testTimestamp">Timestamp we're testing</param>
        /// <returns>True if the test timestamp falls within drift, false otherwise</returns>
        private static bool CompareTimestampsWithDriftThreshold(DateTime referenceTimestamp, DateTime testTimestamp)
        {
            DateTime maxTs = testTimestamp.AddMilliseconds(MaximumTimestampDriftCorrectMs);
            DateTime minTs = testTimestamp.AddMilliseconds(-MaximumTimestampDriftCorrectMs);
            // Both bounds are inclusive, so a difference of exactly 950 ms still merges.
            return referenceTimestamp <= maxTs && referenceTimestamp >= minTs;
        }

        #endregion
    }
}
