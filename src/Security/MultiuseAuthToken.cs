using System;
using System.Diagnostics.CodeAnalysis;

namespace Framework.Web.Types.Security
{
    /// <summary>
    /// Multiuse Auth Token Data
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Auth")]
    public class MultiuseAuthToken
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the generation date.
        /// </summary>
        /// <value>The generation date.</value>
        public DateTime GenerationDate { get; set; }
    }
}
