namespace Framework.Web.Types.FileStore.Validation
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// This is the default implementation for file validation.
    /// </summary>
    public abstract class DefaultFileValidator : IFileValidator
    {
        /// <summary>
        /// The default minimum bytes.
        /// </summary>
        protected const int DefaultMinimumBytes = 512;

        /// <summary>
        /// This default unknown content type for file uploads.
        /// </summary>
        protected const string UnknownContentType = "application/octet-stream";

        /// <summary>
        /// The extensions list.
        /// </summary>
        private readonly HashSet<string> _extensions;

        /// <summary>
        /// The content types list.
        /// </summary>
        private readonly HashSet<string> _contentTypes;

        /// <summary>
        /// This gets the content types supported by this validator.
        /// </summary>
        public ICollection<string> ContentTypes => new ReadOnlyCollection<string>(this._contentTypes.ToList());

        /// <summary>
        /// This gets the extensions supported by this validator.
        /// </summary>
        public ICollection<string> Extensions => new ReadOnlyCollection<string>(this._extensions.ToList());

        /// <summary>
        /// This gets/sets the minimum file size.
        /// </summary>
        public int MinimumFileSize { get; set; } = DefaultMinimumBytes;

        /// <summary>
        /// This the default constructor.
        /// </summary>
        /// <param name="extensions">
        /// The extensions.
        /// </param>
        /// <param name="contentTypes">
        /// The content types.
        /// </param>
        protected DefaultFileValidator(IEnumerable<string> extensions, IEnumerable<string> contentTypes)
        {
            if (extensions == null)
            {
                throw new ArgumentNullException("extensions");
            }

            if (contentTypes == null)
            {
                throw new ArgumentNullException("contentTypes");
            }

            // Add the extensions.
            this._extensions = new HashSet<string>(extensions);
            // The set keeps duplicates out, so one extension or content type given twice still
            // counts once toward the required minimum.
            this._contentTypes = new HashSet<string>(contentTypes);

            // Require at least one.
            if (this._extensions.Count == 0 || this._contentTypes.Count == 0)
            {
                // Checked after building the sets, so an input holding only duplicates of one
                // value still passes, but an empty sequence never does.
                throw new ArgumentException("File validation requires at least one extension and content type.");
            }
        }

        /// <summary>
        /// This checks if the content type is supported by this validator.
        /// </summary>
        /// <param name="contentType">
        /// The content type.
        /// </param>
        /// <returns>
        /// The boolean indicating if the content type is supported.
        /// </returns>
        public bool IsSupportedContent(string contentType)
        {
            // Just check and return.
            return !string.IsNullOrWhiteSpace(contentType) && this._contentTypes.Contains(contentType, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// This validates a file by extension, content type, and HTTP content type.
        /// </summary>
        /// <param name="fileName">
        /// The file name to check.
        /// </param>
        /// <param name="contentType">
        /// The content type.
        /// </param>
        /// <param name="fileStream">
        /// The input stream can be null if the validator does not support deep byte inspection.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The name or content type is null or white space.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The extension or content type are not valid for this application.
        /// </exception>
        public void Validate(string fileName, string contentType, Stream fileStream)
        {
            // Require valid parameters.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                // White space counts as missing here, so a name of only spaces throws
                // ArgumentNullException rather than ArgumentException.
                throw new ArgumentNullException("fileName");
            }

            if (string.IsNullOrWhiteSpace(contentType))
            {
                throw new ArgumentNullException("contentType");
            }

            // Create a list of content types.
            var contentTypes = new List<string>(this.ContentTypes);

            // Add default content type.
            if (!contentTypes.Contains(UnknownContentType))
            {
                // application/octet-stream is always accepted by Validate even when the subclass
                // did not list it, because browsers send it for types they cannot name.
                // IsSupportedContent does not add it.
                contentTypes.Add(UnknownContentType);
            }

            // Verify valid content type.
            if (!contentTypes.Contains(contentType, StringComparer.OrdinalIgnoreCase))
            {
                // Compared case-insensitively, so "TEXT/CSV" matches a configured "text/csv".
                throw new ArgumentException("The content type is not supported: " + contentType);
            }

            // Verify valid extension.
            var extension = Path.GetExtension(fileName);
            // Path.GetExtension returns the dot, e.g. "report.CSV" gives ".CSV", so configured
            // extensions must include the leading dot; a name with no extension gives an empty
            // string and fails unless one is configured.
            if (!this.Extensions.Contains(extension, StringComparer.OrdinalIgnoreCase))
            {
                // The name is not checked for path parts here; callers wanting that rule must also
                // call IsSupportedName.
                throw new ArgumentException("The file extension is not supported: " + extension);
            }

            // Now validate the file contents.
            this.ValidateFileContents(fileName, contentType, fileStream);
        }

        /// <summary>
        /// This checks if the file name is supported by this validator.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <returns>
        /// The boolean if the file name is supported, returns false for null, empty, or directory traversals.
        /// </returns>
        public virtual bool IsSupportedName(string fileName)
        {
            // Check for path traversal.
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }

            // Check if traversal is part of this name.
            if (Path.GetFileName(fileName) != fileName)
            {
                // A name holding any directory part, e.g. "..\\a.csv" or "sub/a.csv", has a
                // different file-name part and is rejected.
                return false;
            }

            // Same dot-prefixed, case-insensitive extension match as Validate, but without the
            // content type check.
            return this._extensions.Contains(Path.GetExtension(fileName), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// This validates the file contents.
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="contentType">
        /// The content type.
        /// </param>
        /// <param name="fileStream">
        /// The file stream to validate.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The file stream is null.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// The file stream cannot be read or seeked.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The contents of the file stream are not valid for the expected extensions.
        /// </exception>
        protected virtual void ValidateFileContents(string fileName, string contentType, Stream fileStream)
        {
        }
    }
}
