namespace Framework.Web.Types.Export
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;
    using Framework.Web.Types.Configuration;

    /// <summary>
    /// The CSV data class.
    /// </summary>
    public class CsvData
    {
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
        /// The cell format string - quoted.
        /// </summary>
        private const string CellFormatStringQuoted = @"""{0}""";

        /// <summary>
        /// The cell format string - unquoted.
        /// </summary>
        private const string CellFormatStringUnquoted = @"{0}";

        /// <summary>
        /// The special excel characters.
        /// </summary>
        private static readonly List<char> SpecialExcelCharacters = new List<char>() { '@', '+', '-', '=' };

        /// <summary>
        /// Flag to determine whether to escape the output CSV to account for excel special characters.
        /// </summary>
        private readonly bool _escapeSpecialExcelCharacters;

        /// <summary>
        /// The input data.
        /// </summary>
        private readonly CsvDataExportParameter _inputData;

        /// <summary>
        /// Gets the output file name.
        /// </summary>
        public string OutputFileName
        {
            // The timestamp uses local time and second precision, e.g. "Daily Report" gives
            // "Daily_Report_2020-01-02-03-04-05.csv"; two calls in different seconds give
            // different names.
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
                    // With no file name the result is just ".csv".
                    result = string.IsNullOrEmpty(this._inputData.FileName) ? string.Empty : this._inputData.FileName.Replace(' ', '_');
                    result += ".csv";
                }

                return result;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvData"/> class.
        /// </summary>
        /// <param name="inputData">
        /// The input data.
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We never want to fail, so will take a default instead.")]
        public CsvData(CsvDataExportParameter inputData)
        {
            bool configEscapeSpecialExcelCharacters;

            try
            {
                // Escaping defaults to on both when the setting is absent and when reading
                // configuration throws, so export never fails on configuration.
                configEscapeSpecialExcelCharacters = ConfigurationSupport.GetConfigurationValue(ConfigurationSupport.ConfigurationProvider, "Web Framework", "Server", "EscapeSpecialExcelCharacters", true);
            }
            catch
            {
                configEscapeSpecialExcelCharacters = true;
            }

            this._inputData = inputData;
            this._escapeSpecialExcelCharacters = configEscapeSpecialExcelCharacters;
        }

        /// <summary>
        /// Writes the results to the stream.
        /// </summary>
        /// <param name="csvStream">
        /// The stream.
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
            // The writer is left undisposed on purpose, since disposing it would close csvStream
            // before the caller reads it.
            StreamWriter writer = new StreamWriter(csvStream);

            UTF8Encoding encoding = new UTF8Encoding(true);

            // Write the preamble then the actual data as a UTF8 array, but not two.
            writer.Write(Encoding.UTF8.GetChars(encoding.GetPreamble()));
            // The byte-order mark is written first so spreadsheet programs read the file as UTF-8;
            // the output string is written once after it.
            writer.Write(Encoding.UTF8.GetChars(encoding.GetBytes(output)));
            writer.Flush();

            // Set the stream position to zero.
            csvStream.Position = 0;

            // The stream must be seekable, because its position is reset to zero for the caller to
            // read from the start.
            return csvStream;
        }

        /// <summary>
        /// The build csv.
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public string BuildCsvString()
        {
            if (this._inputData == null)
            {
                // A null parameter yields an empty file rather than an exception.
                return string.Empty;
            }

            StringBuilder output = new StringBuilder();

            try
            {
                string separator = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator;
                string decimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                if (separator.Equals(decimalSeparator, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Cultures whose list separator equals their decimal separator, e.g. both ",",
                    // would split numbers across cells, so ";" is used instead.
                    separator = ";";
                }

                // For each row, add one line.
                for (int i = 0; i < this._inputData.RowData.Count; i++)
                {
                    // For each value in the row, add to the array and seperate with commas.
                    object[] row = this._inputData.RowData[i];
                    for (int j = 0; j < row.Length; j++)
                    {
                        // Determine the type of object we're dealing with.
                        object value = row[j];
                        string cellText;
                        string cellFormatString = CellFormatStringQuoted;

                        if (value == null)
                        {
                            // A null cell still produces an empty quoted field, keeping later
                            // columns aligned.
                            cellText = string.Empty;
                        }
                        else if (value is DateTime)
                        {
                            // Values are converted to local time before formatting, so UTC and
                            // unspecified kinds may shift by the server offset.
                            cellText = ((DateTime)value).ToLocalTime().ToString(DateTimeOutputFullFormatString);
                        }
                        else if (IsNumber(value))
                        {
                            cellText = value is long || value is ulong || value is decimal
                                ? Convert.ToString(value, CultureInfo.CurrentCulture)
                                : Convert.ToDouble(value).ToString(CultureInfo.CurrentCulture);
                            // Numbers are left unquoted so spreadsheets treat them as numbers;
                            // they use the current culture's decimal separator, matching the
                            // chosen list separator.
                            cellFormatString = CellFormatStringUnquoted;
                        }
                        else
                        {
                            // Only plain text goes through escaping; numbers, dates and nulls
                            // never do.
                            cellText = this.CleanOutputValue(value.ToString());
                        }

                        output.AppendFormat(cellFormatString, cellText);

                        // Add the separator.
                        if (j != row.Length - 1)
                        {
                            output.Append(separator);
                        }
                    }

                    output.AppendLine();
                }
            }
            catch (Exception ex)
            {
                // Clearly something has gone horribly wrong.
                output.AppendLine();
                // On any failure the rows written so far are kept and the error message is
                // appended, so the caller always gets a file instead of an exception.
                output.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!");
                output.Append(ex.Message);
                output.AppendLine();
                output.AppendLine("!!!!!!!!!!!!!!!!!!!!!!!");
            }

            return output.ToString();
        }

        /// <summary>
        /// Escapes out the string value for special Excel characters and quote elements.
        /// </summary>
        /// <param name="value">
        /// The value to escape.
        /// </param>
        /// <returns>
        /// The escaped string value.
        /// </returns>
        private string CleanOutputValue(string value)
        {
            if (!this._escapeSpecialExcelCharacters || string.IsNullOrWhiteSpace(value))
            {
                // With escaping off, embedded quotes are not doubled either.
                return value;
            }

            if (SpecialExcelCharacters.Contains(value[0]))
            {
                // A leading '@', '+', '-' or '=' would make a spreadsheet treat the cell as a
                // formula; the apostrophe forces text, e.g. "=SUM(A1)" becomes "'=SUM(A1)".
                value = "'" + value;
            }

            // Doubling quotes keeps a value like say "hi" inside its quoted field.
            return value.Replace("\"", "\"\"");
        }

        /// <summary>
        /// Determines if an object is a number.
        /// </summary>
        /// <param name="value">
        /// The value to check.
        /// </param>
        /// <returns>
        /// Flag indicating whether the value is a number.
        /// </returns>
        private static bool IsNumber(object value)
        {
            return value is float ||
                   value is double ||
                   value is decimal ||
                   value is int ||
                   value is sbyte ||
                   value is byte ||
                   value is short ||
                   value is ushort ||
                   value is uint ||
                   value is long ||
                   value is ulong ||
                   value is bool;
        }
    }
}
