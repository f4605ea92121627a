using System.Collections.Generic;
using System.IO;

namespace Framework.Web.Types.FileStore.Validation
{
    /// <summary>
    /// Defines an object that validates a file.
    /// </summary>
    public interface IFileValidator
    {
        /// <summary>
        /// Gets the supported extensions.
        /// </summary>
        /// <value>The supported extensions.</value>
        ICollection<string> Extensions { get; }

        /// <summary>
        /// Gets the supported content-types.
        /// </summary>
        /// <value>The supported content-types.</value>
        ICollection<string> ContentTypes { get; }

        /// <summary>
        /// Determines whether the specified filename is supported.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns><c>true</c> if the specified filename is supported; otherwise, <c>false</c>.</returns>
        bool IsSupportedName(string fileName);

        /// <summary>
        /// Determines whether the specified content type is supported.
        /// </summary>
        /// <param name="contentType">Type of the content.</param>
        /// <returns><c>true</c> if the specified content type is supported; otherwise, <c>false</c>.</returns>
        bool IsSupportedContent(string contentType);

        /// <summary>
        /// Validates the file received based upon the object's implementation.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="contentType">Type of the content.</param>
        /// <param name="fileStream">The file stream.</param>
        void Validate(string fileName, string contentType, Stream fileStream);
    }
}
