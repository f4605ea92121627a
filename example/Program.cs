/*
 * Runs one CSV export end to end from the command line: the fixed rows are turned into a CSV
 * stream, stored with FileStoreManager under the export's output file name, and the store's file
 * names are printed as JSON. The arguments give the store directory and the file name without its
 * extension. CsvFileValidator restricts what the store is given to the .csv extension and the
 * text/csv type, and ConsoleLogger is a console implementation of IWebLogger. Exit code 2 means
 * bad usage, 1 means an ArgumentException was raised, and 0 means success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Framework.Web.Types;
using Framework.Web.Types.Export;
using Framework.Web.Types.FileStore;
using Framework.Web.Types.FileStore.Validation;
using Framework.Web.Types.Logging;

namespace Example
{
    /// <summary>
    /// Exports a few rows to CSV, stores the file and lists the store, as a web application would.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exactly two arguments are needed. Any other count exits with 2 so that a usage error
            // is told apart from the failure code 1.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Example.exe STORE_DIR NAME");
                return 2;
            }

            try
            {
                // The rows mix a header, numbers, a text starting with '=', embedded double quotes
                // and a null cell, which are the cases CsvData's escaping treats differently.
                var export = new CsvData(new CsvDataExportParameter
                {
                    FileName = args[1],
                    RowData = new List<object[]>
                    {
                        new object[] { "Meter", "Energy (kWh)", "Note" },
                        new object[] { "Main", 1250.5, "=checked" },
                        new object[] { "Feeder \"B\"", 310, null }
                    }
                });
                // The store is given a CsvFileValidator, which hands only the .csv extension and
                // text/csv type to DefaultFileValidator.
                var store = new FileStoreManager(args[0], new CsvFileValidator());
                // FillWithCsvResults returns the stream it filled, which ExportTests expects to be
                // rewound to position 0, so Add reads the file from its start. The using disposes
                // it once Add has returned.
                using (var stream = export.FillWithCsvResults(new MemoryStream()))
                {
                    // OutputFileName is used rather than args[1] because it carries the .csv
                    // extension the validator lists. ExportTests shows "Daily Report" becoming
                    // "Daily_Report.csv".
                    store.Add(export.OutputFileName, "text/csv", stream);
                }

                Console.WriteLine(JsonSerializer.Serialize(store.FileNames));
                return 0;
            }
            catch (ArgumentException exc)
            {
                // ArgumentException, including ArgumentNullException, from any step is reported by
                // its message only and exits with 1. Other exceptions are not caught here.
                Console.Error.WriteLine(exc.Message);
                return 1;
            }
        }
    }

    /// <summary>
    /// The web application's logger, found by the library through ObjectFactory.
    /// </summary>
    public class ConsoleLogger : IWebLogger
    {
        /// <summary>
        /// The implicit public parameterless constructor lets ObjectFactory.Resolve create this
        /// class. The location stays null until SetLocation is called, and a null prints as empty
        /// brackets.
        /// </summary>
        private string _location;

        public void SetLocation(string location) => _location = location;

        /// <summary>
        /// Every overload funnels into Write with its level tag. Extended information is joined to
        /// the details with one space, an exception adds only its Message, and a null exception
        /// leaves a trailing space.
        /// </summary>
        public void LogAudit(string category, string details) => Write("AUDIT", category, details);
        public void LogAudit(string category, string details, string extendedInformation) => Write("AUDIT", category, details + " " + extendedInformation);
        public void LogDebug(string category, string details) => Write("DEBUG", category, details);
        public void LogDebug(string category, string details, string extendedInformation) => Write("DEBUG", category, details + " " + extendedInformation);
        public void LogDebug(string category, string details, Exception exception) => Write("DEBUG", category, details + " " + exception?.Message);
        public void LogInformation(string category, string details) => Write("INFO", category, details);
        public void LogInformation(string category, string details, string extendedInformation) => Write("INFO", category, details + " " + extendedInformation);
        public void LogInformation(string category, string details, Exception exception) => Write("INFO", category, details + " " + exception?.Message);
        public void LogWarning(string category, string details) => Write("WARN", category, details);
        public void LogWarning(string category, string details, string extendedInformation) => Write("WARN", category, details + " " + extendedInformation);
        public void LogWarning(string category, string details, Exception exception) => Write("WARN", category, details + " " + exception?.Message);
        public void LogError(string category, string details) => Write("ERROR", category, details);
        public void LogError(string category, string details, string extendedInformation) => Write("ERROR", category, details + " " + extendedInformation);
        public void LogError(string category, string details, Exception exception) => Write("ERROR", category, details + " " + exception?.Message);

        /// <summary>
        /// Example: Write("WARN", "Export", "disk full") after SetLocation("Csv") prints "WARN
        /// [Csv] Export: disk full".
        /// </summary>
        private void Write(string level, string category, string details)
        {
            Console.WriteLine($"{level} [{_location}] {category}: {details}");
        }
    }

    /// <summary>
    /// Accepts CSV files only.
    /// </summary>
    public class CsvFileValidator : DefaultFileValidator
    {
        /// <summary>
        /// The single extension and single content type are passed to the base constructor as
        /// one-element arrays.
        /// </summary>
        public CsvFileValidator()
            : base(new[] { ".csv" }, new[] { "text/csv" })
        {
        }
    }
}
