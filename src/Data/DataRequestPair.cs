namespace Framework.Web.Types.Data
{
    using System;

    /// <summary>
    /// The data request pair class.
    /// </summary>
    public class DataRequestPair
    {
        /// <summary>
        /// Gets or sets the source name.
        /// </summary>
        public string Source { get; set; }
        
        /// <summary>
        /// Gets or sets the measurement name.
        /// </summary>
        public string Topic { get; set; }
        
        /// <summary>
        /// Gets or sets the timestamp to request from. Use a value of null for latest data.
        /// </summary>
        public DateTime? LastDataTimestamp { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this pair is hierarchy-backed.
        /// </summary>
        public bool IsHierarchyPair { get; set; }

        /// <summary>
        /// Gets or sets the unique ID for this particular request.
        /// This is not part of the API contract and should not be required outside the web framework. 
        /// This is a returned value from the service API.
        /// </summary>
        public string UniqueId { get; set; }
    }
}
