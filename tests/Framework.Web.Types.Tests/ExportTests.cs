/*
 * Checks the CSV text CsvData and CsvSeriesData produce: quoting and doubled quotes for text,
 * unquoted numbers, apostrophe-prefixed cells when the Excel-escaping setting is on, ';' as
 * separator where the decimal separator is ',', output file naming, and a single byte order mark
 * in the stream. The constructor sets the invariant culture on the thread, and xUnit builds a new
 * instance for each test, so every test starts from '.' decimals and ',' separators unless it
 * changes the culture itself. Expected lines end with Environment.NewLine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Framework.Web.Types.Export;
using Xunit;

namespace Framework.Web.Types.Tests
{
    public class ExportTests : WebTestBase
    {
        private static readonly string NL = System.Environment.NewLine;

        public ExportTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        private static CsvData Rows(params object[][] rows) =>
            new CsvData(new CsvDataExportParameter { FileName = "Daily Report", RowData = rows });

        [Fact]
        public void CsvData_EscapesTextAndLeavesNumbersUnquoted()
        {
            // Text is quoted, with "=" and a lone "-" prefixed by an apostrophe while a single
            // space is not. true is written as 1, null as an empty quoted cell, and a DateTime as
            // quoted "yyyy-MM-dd HH:mm:ss". The long, ulong and decimal values keep every digit,
            // and 9007199254740993 lies beyond the integers a double holds exactly.
            var csv = Rows(
                new object[] { "=SUM(A1)", "say \"hi\"", "-", " " },
                new object[] { 1.5, 7, true, null, new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Local) },
                new object[] { 9007199254740993L, 18446744073709551615UL, 0.1000000000000000000000000001m });

            Assert.Equal("\"'=SUM(A1)\",\"say \"\"hi\"\"\",\"'-\",\" \"" + NL + "1.5,7,1,\"\",\"2020-01-02 03:04:05\"" + NL +
                "9007199254740993,18446744073709551615,0.1000000000000000000000000001" + NL, csv.BuildCsvString());
        }

        [Fact]
        public void CsvData_EscapingFollowsTheSetting()
        {
            // With the setting off, the apostrophe prefix is gone and the embedded quotes are no
            // longer doubled.
            TestConfigurationProvider.Set("Web Framework", "Server", "EscapeSpecialExcelCharacters", "false");

            Assert.Equal("\"=SUM(A1)\",\"say \"hi\"\"" + NL, Rows(new object[] { "=SUM(A1)", "say \"hi\"" }).BuildCsvString());
        }

        [Fact]
        public void CsvData_UsesSemicolons_WhereTheDecimalSeparatorIsAComma()
        {
            var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            culture.NumberFormat.NumberDecimalSeparator = ",";
            // A ',' decimal separator switches the field separator to ';', so 1.5 is written as
            // 1,5.
            Thread.CurrentThread.CurrentCulture = culture;

            Assert.Equal("1,5;\"a\"" + NL, Rows(new object[] { 1.5, "a" }).BuildCsvString());
        }

        [Fact]
        public void CsvData_NamesTheFileAndWritesOneByteOrderMark()
        {
            var csv = Rows(new object[] { "é" });
            // A space in the name becomes an underscore and .csv is added. With the timestamp
            // option, the download time is appended as yyyy-MM-dd-HH-mm-ss.
            Assert.Equal("Daily_Report.csv", csv.OutputFileName);
            Assert.Matches(@"^Daily_Report_\d{4}-\d\d-\d\d-\d\d-\d\d-\d\d\.csv$",
                new CsvData(new CsvDataExportParameter { FileName = "Daily Report", AppendFileNameDownloadTimestamp = true }).OutputFileName);

            var stream = csv.FillWithCsvResults(new MemoryStream());

            // The returned stream is rewound, and its bytes are one UTF-8 byte order mark followed
            // by the text. A null parameter builds an empty string.
            Assert.Equal(0, stream.Position);
            Assert.Equal(new UTF8Encoding(true).GetPreamble().Concat(Encoding.UTF8.GetBytes("\"é\"" + NL)), ((MemoryStream)stream).ToArray());
            Assert.Equal(string.Empty, new CsvData(null).BuildCsvString());
        }

        [Fact]
        public void CsvSeriesData_MergesSeriesByTimeStampWithinTheDrift()
        {
            // Rows are ordered by time, with Timestamp as the first column. Voltage's point at 900
            // ms joins the 10:00:00 row, while its point at 10:00:01, one second from both
            // neighbouring Power points, gets its own row with an empty Power cell. A null value
            // and a series with no point at a time both leave an empty cell.
            DateTime t0 = new DateTime(2020, 1, 2, 10, 0, 0, DateTimeKind.Local);
            var data = new CsvSeriesData(new CsvSeriesDataExportParameter
            {
                FileName = "Trend",
                ColumnTitles = new[] { "Power \"kW\"", "Voltage" },
                Data = new List<CsvSeriesDataSeries>
                {
                    new CsvSeriesDataSeries { DataPoints = new List<CsvSeriesDataPoint> { Point(t0, 1), Point(t0.AddSeconds(2), 2), Point(t0.AddSeconds(3), null) } },
                    new CsvSeriesDataSeries { DataPoints = new List<CsvSeriesDataPoint> { Point(t0.AddMilliseconds(900), 5), Point(t0.AddSeconds(1), 6.5) } }
                }
            });

            Assert.Equal(
                "\"Timestamp\",\"Power \"\"kW\"\"\",\"Voltage\"" + NL +
                "\"2020-01-02 10:00:00\",1,5" + NL +
                "\"2020-01-02 10:00:01\",,6.5" + NL +
                "\"2020-01-02 10:00:02\",2," + NL +
                "\"2020-01-02 10:00:03\",," + NL,
                data.BuildCsvString());
            Assert.Equal("Trend.csv", data.OutputFileName);
        }

        private static CsvSeriesDataPoint Point(DateTime time, double? value) => new CsvSeriesDataPoint { Time = time, Value = value };
    }
}
