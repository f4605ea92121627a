using System;
using System.Collections.Generic;

namespace Framework.Web.Types.Selection
{
    /// <summary>
    /// Object representing a device for user selection
    /// </summary>
    public class SelectionDevice
    {
        /// <summary>
        /// Gets or sets the device id.
        /// </summary>
        /// <value>The device id.</value>
        public string DeviceId { get; set; }

        /// <summary>
        /// Gets or sets the name of the device.
        /// </summary>
        /// <value>The name of the device.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the name of the system used in inter system communications.
        /// </summary>
        /// <value>The name of the system.</value>
        public string SystemName { get; set; }

        /// <summary>
        /// Gets or sets the device type.
        /// </summary>
        /// <value>The device type.</value>
        public string DeviceType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is real time measurement source.
        /// </summary>
        /// <value><c>true</c> if this instance is real time measurement source; otherwise, <c>false</c>.</value>
        public bool IsRealTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is historical measurement source.
        /// </summary>
        /// <value><c>true</c> if this instance is historical measurement source; otherwise, <c>false</c>.</value>
        public bool IsHistorical { get; set; }


        /// <summary>
        /// Gets or sets the time zone identifier.
        /// </summary>
        /// <value>The time zone identifier.</value>
        public string TimeZoneId { get; set; }

        /// <summary>
        /// Gets the topics that are published by this device.
        /// </summary>
        /// <value>The topics.</value>
        public IEnumerable<string> Topics { get; set; }

        /// <summary>
        /// Gets or sets the team ids associated with this device.
        /// </summary>
        /// <value>The team ids associated with this device.</value>
        public IEnumerable<Guid> TeamIds { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has associated diagram.
        /// </summary>
        /// <value><c>true</c> if this instance has associated diagram; otherwise, <c>false</c>.</value>
        public bool HasAssociatedDiagram { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SelectionDevice()
        {
            // HasAssociatedDiagram is not set here and keeps the bool default of false.
            DeviceId = string.Empty;
            Name = string.Empty;
            SystemName = string.Empty;
            DeviceType = string.Empty;
            IsRealTime = false;
            IsHistorical = false;
            TimeZoneId = string.Empty;
            // Topics and TeamIds start as empty lists so new devices enumerate without null
            // checks.
            Topics = new List<string>();
            TeamIds = new List<Guid>();
        }
    }
}
