/*
 * Keeps uploaded files as flat files in one rooted directory, with every name checked by the
 * injected IFileValidator and the directory's total size capped, by default at 2 GB. Add
 * underscores a few characters in the name, checks the size, validates name and content, copies
 * the stream to disk and audits success or failure. Delete, GetFileInfo and FileNames use the same
 * name check.
 */
using Framework.Web.Types.FileStore.Validation;
using Framework.Web.Types.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace Framework.Web.Types.FileStore
{
    public class FileStoreManager
    {
        #region ----- Fields -----
        private const long DEFAULT_MAX_STORE_SIZE_GB = 2;
        /// <summary>
        /// With the default of 2, the cap is 2 × 1,073,741,824 = 2,147,483,648 bytes.
        /// </summary>
        private const long BYTES_PER_GIGABYTE = 1024 * 1024 * 1024;

        // Dependencies
        private readonly DirectoryInfo _storageDirectory;
        private readonly IFileValidator _validator;
        #endregion

        /// <summary>
        /// Read on each Add, so a change applies to the next upload; zero blocks uploads once any
        /// file exists.
        /// </summary>
        public long MaximumStorageSizeGigabytes
        {
            get; set;
        }

        public string FileStoreDirectory
        {
            get
            {
                return _storageDirectory.FullName;
            }
        }

        /// <summary>
        /// A missing directory is created; a relative path throws ArgumentException.
        /// </summary>
        public FileStoreManager(string fileStoreDirectoryPath, IFileValidator validator)
        {
            if (validator == null) { throw new ArgumentNullException(nameof(validator)); }

            if (string.IsNullOrWhiteSpace(fileStoreDirectoryPath)) { throw new ArgumentNullException(nameof(fileStoreDirectoryPath)); }
            if (!Path.IsPathRooted(fileStoreDirectoryPath)) { throw new ArgumentException("The file store directory path must be rooted."); }

            if (!Directory.Exists(fileStoreDirectoryPath)) { Directory.CreateDirectory(fileStoreDirectoryPath); }

            _storageDirectory = new DirectoryInfo(fileStoreDirectoryPath);
            _validator = validator;

            MaximumStorageSizeGigabytes = DEFAULT_MAX_STORE_SIZE_GB;
        }

        /// <summary>
        /// Only top-level files whose names pass the validator.
        /// </summary>
        public IEnumerable<string> FileNames
        {
            get
            {
                return Directory.GetFiles(FileStoreDirectory).Select(Path.GetFileName).Where(i => _validator.IsSupportedName(i));
            }
        }

        /// <summary>
        /// Unsupported names throw; a missing file is ignored.
        /// </summary>
        public void Delete(string fileName)
        {
            string fullPath = GetFullPathSafe(fileName);
            if (File.Exists(fullPath))
            {
                File.Delete(fullPath);
            }
        }

        /// <summary>
        /// Null arguments throw before the try, so they are not audited; later failures are audited
        /// and rethrown.
        /// </summary>
        public FileInfo Add(string fileName, string contentType, Stream fileStream)
        {
            if (fileStream == null) { throw new ArgumentNullException(nameof(fileStream)); }
            if (fileName == null) { throw new ArgumentNullException(nameof(fileName)); }

            try
            {
                // Make sure file storage size limit has not been exceeded.
                CheckStorageSize();

                // Done before validation, so "a#b+c.pdf" is checked, saved and logged as
                // "a_b_c.pdf".
                fileName = fileName.Replace('#', '_');
                fileName = fileName.Replace('&', '_');
                fileName = fileName.Replace('%', '_');
                fileName = fileName.Replace('+', '_');

                string fullPath = GetFullPathSafe(fileName);

                // This throws exceptions when things are not valid.
                _validator.Validate(fileName, contentType, fileStream);
                // FileMode.Create overwrites a file of the same name.
                using (FileStream writer = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
                {
                    // Rewinds so the whole stream is written wherever its position was left; a
                    // non-seekable stream throws here.
                    fileStream.Seek(0, SeekOrigin.Begin);
                    fileStream.CopyTo(writer);
                }

                Logger.LogAudit("FileStoreManager", "File Upload", $"An uploaded file named '{fileName}' with content type '{contentType}' was saved to '{fullPath}.'");

                return new FileInfo(fullPath);
            }
            catch (Exception ex)
            {
                Logger.LogAudit("FileStoreManager", "File Upload", $"A file upload attempt failed for the file named '{fileName}' with content type '{contentType}'. {ex.Message}");
                throw;
            }
        }

        public FileInfo GetFileInfo(string fileName)
        {
            return new FileInfo(GetFullPathSafe(fileName));
        }

        /// <summary>
        /// An unsupported name throws ArgumentException instead of yielding a path.
        /// </summary>
        protected string GetFullPathSafe(string fileName)
        {
            ThrowIfNameNotSupported(fileName);
            return Path.Combine(FileStoreDirectory, fileName);
        }

        protected void ThrowIfNameNotSupported(string fileName)
        {
            if (!_validator.IsSupportedName(fileName))
            {
                throw new ArgumentException("File name contains invalid characters or extension is not supported.");
            }
        }

        /// <summary>
        /// Sums only files already stored, not the incoming one, and throws once the total reaches
        /// the cap: under 2 GB, stored files of 1.5 GB and 0.5 GB make exactly 2,147,483,648 bytes
        /// and block the upload.
        /// </summary>
        private void CheckStorageSize()
        {
            var maxSizeBytes = MaximumStorageSizeGigabytes * BYTES_PER_GIGABYTE;

            var files = _storageDirectory.GetFiles();
            long currentSize = 0;

            foreach (var file in files)
            {
                currentSize += file.Length;

                if (currentSize >= maxSizeBytes)
                {
                    throw new ArgumentException("Maximum file storage size exceeded.");
                }
            }
        }
    }
}
