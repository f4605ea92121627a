/*
 * Tests the file store by running FileStoreManager against a temporary directory that is new for
 * each test instance, using a validator that allows one extension and one content type. The tests
 * add, list, read and delete files, send in bad names, content types and paths, and push past the
 * storage size limit. Each test checks both the directory contents and the entries that TestLogger
 * records.
 */
using System;
using System.IO;
using System.Text;
using Framework.Web.Types.FileStore;
using Framework.Web.Types.FileStore.Validation;
using Xunit;

namespace Framework.Web.Types.Tests
{
    public class CsvFileValidator : DefaultFileValidator
    {
        public CsvFileValidator()
            : base(new[] { ".csv" }, new[] { "text/csv" })
        {
        }
    }

    public class FileStoreTests : WebTestBase
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own directory
        /// name. The "N" format writes the GUID without hyphens.
        /// </summary>
        private readonly string _directory = Path.Combine(Path.GetTempPath(), "fwt-store-" + Guid.NewGuid().ToString("N"));

        private static Stream Content(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        [Fact]
        public void Store_AddsListsGetsAndDeletes()
        {
            var store = new FileStoreManager(_directory, new CsvFileValidator());
            File.WriteAllText(Path.Combine(_directory, "notes.txt"), "hidden");

            // The test expects the '#' to be replaced by '_' in the stored name.
            var saved = store.Add("a#b.csv", "text/csv", Content("x,y"));

            Assert.Equal(Path.Combine(_directory, "a_b.csv"), saved.FullName);
            Assert.Equal(new[] { "a_b.csv" }, store.FileNames);
            // The value is 3 because "x,y" is three bytes in UTF-8.
            Assert.Equal(3, store.GetFileInfo("a_b.csv").Length);
            // Entries[0] is the first entry because WebTestBase clears the log before each test.
            Assert.StartsWith("Audit|FileStoreManager|File Upload|An uploaded file named 'a_b.csv' with content type 'text/csv'", TestLogger.Entries[0]);

            store.Delete("a_b.csv");
            Assert.Empty(store.FileNames);
        }

        [Fact]
        public void Store_RefusesBadNamesContentTypesAndPaths()
        {
            var store = new FileStoreManager(_directory, new CsvFileValidator());

            Assert.Throws<ArgumentException>(() => store.Add("run.exe", "text/csv", Content("x")));
            Assert.Throws<ArgumentException>(() => store.Add("a.csv", "image/png", Content("x")));
            // A name that climbs out of the directory must be refused like any other bad input.
            Assert.Throws<ArgumentException>(() => store.Add("../a.csv", "text/csv", Content("x")));
            Assert.Throws<ArgumentException>(() => store.GetFileInfo("sub/a.csv"));
            // None of the three refused uploads may leave a file behind.
            Assert.Empty(Directory.GetFiles(_directory));
            Assert.Contains("A file upload attempt failed for the file named 'run.exe'", TestLogger.Entries[0]);

            // The upper-case extension and the octet-stream content type are accepted, so the
            // validator's comparisons ignore case.
            store.Add("b.CSV", "APPLICATION/octet-stream", Content("x"));
            Assert.Equal(new[] { "b.CSV" }, store.FileNames);
            // A relative directory path is refused when the manager is constructed.
            Assert.Throws<ArgumentException>(() => new FileStoreManager("relative/store", new CsvFileValidator()));
        }

        [Fact]
        public void Store_RefusesUploadsOnceTheSizeLimitIsReached()
        {
            // With a limit of zero, the first upload still succeeds into the empty directory. The
            // second fails once a one-byte file exists, so the check is made against what is
            // already stored.
            var store = new FileStoreManager(_directory, new CsvFileValidator()) { MaximumStorageSizeGigabytes = 0 };
            store.Add("first.csv", "text/csv", Content("x"));

            var exc = Assert.Throws<ArgumentException>(() => store.Add("second.csv", "text/csv", Content("x")));
            Assert.Equal("Maximum file storage size exceeded.", exc.Message);
        }
    }
}
