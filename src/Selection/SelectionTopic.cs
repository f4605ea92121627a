using System.Collections.Generic;

namespace Framework.Web.Types.Selection
{
    /// <summary>
    /// Object representing a topic for user selection
    /// </summary>
    public class SelectionTopic
    {
        /// <summary>
        /// Gets or sets the topic id.
        /// </summary>
        /// <value>The topic id.</value>
        public string TopicId { get; set; }

        /// <summary>
        /// Gets or sets the name of the topic.
        /// </summary>
        /// <value>The name of the topic.</value>
        public string TopicName { get; set; }

        /// <summary>
        /// Gets or sets the name of the system used in inter system communications.
        /// </summary>
        /// <value>The name of the system.</value>
        public string SystemName { get; set; }

        /// <summary>
        /// Gets or sets the name of the unit.
        /// </summary>
        /// <value>The name of the unit.</value>
        public string UnitName { get; set; }

        /// <summary>
        /// Gets or sets the symbol of the unit.
        /// </summary>
        /// <value>The symbol of the unit.</value>
        public string UnitSymbol { get; set; }

        /// <summary>
        /// Gets or sets the name of the utility.
        /// </summary>
        /// <value>The name of the utility.</value>
        public string UtilityName { get; set; }

        /// <summary>
        /// Gets or sets the topic application.
        /// </summary>
        /// <value>The topic application.</value>
        public string TopicApplication { get; set; }

        /// <summary>
        /// Gets or sets the topic occurrence.
        /// </summary>
        /// <value>The topic occurrence.</value>
        public string TopicOccurrence { get; set; }

        /// <summary>
        /// Gets or sets the measured property.
        /// </summary>
        /// <value>The measured property.</value>
        public string MeasuredProperty { get; set; }

        /// <summary>
        /// Gets or sets the topic group key.
        /// </summary>
        /// <value>The topic group key.</value>
        public string TopicGroupKey { get; set; }

        /// <summary>
        /// Gets or sets the devices that publish this topic.
        /// </summary>
        /// <value>The devices that publish this topic.</value>
        public IEnumerable<string> Devices { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SelectionTopic()
        {
            // "-1" marks a topic whose id has not been set, distinct from an empty string. Devices
            // is not assigned here and stays null until set.
            TopicId = "-1";
            TopicName = string.Empty;
            SystemName = string.Empty;
            UnitName = string.Empty;
            UnitSymbol = string.Empty;
            UtilityName = string.Empty;
            TopicApplication = string.Empty;
            TopicOccurrence = string.Empty;
            MeasuredProperty = string.Empty;
            // Every string property starts empty rather than null.
            TopicGroupKey = string.Empty;
        }
    }
}
