using System.Collections.Generic;

namespace Framework.Web.Types.Selection
{
    /// <summary>
    /// Object representing a grouping of devices for user selection
    /// </summary>
    public class SelectionDeviceGroup
    {
        
        /// <summary>
        /// Gets or sets the device group key.
        /// </summary>
        /// <value>The device group key.</value>
        public string DeviceGroupKey { get; set; }

        /// <summary>
        /// Gets or sets the name of the device group.
        /// </summary>
        /// <value>The name of the device group.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the devices in this group.
        /// </summary>
        /// <value>The devices in this group.</value>
        public IEnumerable<SelectionDevice> Devices { get; set; }

        /// <summary>
        /// Gets or sets the device sub groups.
        /// </summary>
        /// <value>The device sub groups.</value>
        public IEnumerable<SelectionDeviceGroup> Groups { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SelectionDeviceGroup()
        {
            // Groups nests further SelectionDeviceGroup instances, and an empty Groups list ends
            // the nesting. Both lists start empty so a recursive walk needs no null checks.
            Name = string.Empty;
            DeviceGroupKey = string.Empty;
            Devices = new List<SelectionDevice>();
            Groups = new List<SelectionDeviceGroup>();
        }
    }
}
