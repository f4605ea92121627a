/*
 * Groups named key-value resource strings into one set.
 */
using System.Collections.Generic;
namespace Framework.Web.Types.Internationalization
{
    public class ResourceSet
    {
        public string ResourceSetName { get; set; }

        public IReadOnlyCollection<ResourceString> Strings { get; set; }

        /// <summary>
        /// Strings starts as an empty list, never null unless reassigned.
        /// </summary>
        public ResourceSet()
        {
            this.Strings = new List<ResourceString>();
        }
    }
}
