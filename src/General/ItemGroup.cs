/*
 * Names a group of item types, keyed and displayed, with its member ItemType entries.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
namespace Framework.Web.Types.General
{
    public class ItemGroup
    {
        public string DisplayName { get; set; }

        public string Key { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public List<ItemType> Types { get; set; }

        /// <summary>
        /// Types starts as an empty list, so it is never null unless reassigned.
        /// </summary>
        public ItemGroup()
        {
            this.Types = new List<ItemType>();
        }
    }
}
