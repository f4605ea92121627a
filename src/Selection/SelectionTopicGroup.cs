using System.Collections.Generic;

namespace Framework.Web.Types.Selection
{
    /// <summary>
    /// Object representing a group of topics for a user selection.
    /// </summary>
    public class SelectionTopicGroup
    {
        /// <summary>
        /// Gets or sets the topic group key.
        /// </summary>
        /// <value>The topic group key.</value>
        public string TopicGroupKey { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the topic group.
        /// </summary>
        /// <value>The name of the topic group.</value>
        public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the topics in this group.
        /// </summary>
        /// <value>The topics in this group.</value>
        public IEnumerable<SelectionTopic> Topics { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public SelectionTopicGroup()
        {
            // Key and name start as empty strings and Topics as an empty list, so a new group
            // serializes without nulls.
            TopicGroupKey = string.Empty;
            Name = string.Empty;
            Topics = new List<SelectionTopic>();
        }
    }
}
