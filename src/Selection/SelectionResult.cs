using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Framework.Web.Types.Selection
{
    /// <summary>
    /// Object returned from selection services to contain all selection information for 
    /// a specific application id.
    /// </summary>
    public class SelectionResult
    {
        /// <summary>
        /// Gets or sets the device types.
        /// </summary>
        /// <value>The device types.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IEnumerable<KeyValuePair<string, string>> DeviceTypes { get; set; }

        /// <summary>
        /// Gets or sets the utilities.
        /// </summary>
        /// <value>The utilities.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IEnumerable<KeyValuePair<string, string>> Utilities { get; set; }

        /// <summary>
        /// Gets or sets the occurrences.
        /// </summary>
        /// <value>The occurrences.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IEnumerable<KeyValuePair<string, string>> Occurrences { get; set; }

        /// <summary>
        /// Gets or sets the applications.
        /// </summary>
        /// <value>The applications.</value>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public IEnumerable<KeyValuePair<string, string>> Applications { get; set; }

        /// <summary>
        /// Gets or sets the sorted device groups.
        /// </summary>
        /// <value>The sorted device groups.</value>
        public IEnumerable<SelectionDeviceGroup> SortedDeviceGroups { get; set; }

        /// <summary>
        /// Gets or sets the sorted topic groups.
        /// </summary>
        /// <value>The sorted topic groups.</value>
        public IEnumerable<SelectionTopicGroup> SortedTopicGroups { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SelectionResult()
        {
            // Every collection starts empty rather than null, so consumers can enumerate a new
            // instance directly. The setters can still assign null.
            DeviceTypes = new List<KeyValuePair<string, string>>();
            Utilities = new List<KeyValuePair<string, string>>();
            Occurrences = new List<KeyValuePair<string, string>>();
            Applications = new List<KeyValuePair<string, string>>();
            SortedDeviceGroups = new List<SelectionDeviceGroup>();
            SortedTopicGroups = new List<SelectionTopicGroup>();
        }
    }
}
